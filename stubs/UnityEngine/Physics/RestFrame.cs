// Stand-in for the parts of Unity's player loop that step engine components other than scripts: navmesh agents,
// Animators, PlayableDirectors, web requests and the physics trigger pass. Hooked to EngineLoop.Updating (after the
// scripts' Update, before LateUpdate, as Unity's director/animation updates) and cleared by EngineLoop.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.Playables;

namespace UnityEngine
{
    internal static class RestFrame
    {
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<UnityWebRequestAsyncOperation> s_Requests = new List<UnityWebRequestAsyncOperation>();
        private static bool s_Hooked;

        static RestFrame() { Hook(); }

        /// <summary>Makes sure the frame hook is in place (colliders call it so the trigger pass runs).</summary>
        internal static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            EngineLoop.Updating += Update;
            EngineLoop.Resetting += Reset;
        }

        internal static void Register(Component c)
        {
            Hook();
            if (!s_Components.Contains(c)) s_Components.Add(c);
        }
        internal static void Unregister(Component c) { s_Components.Remove(c); }

        internal static void Watch(UnityWebRequestAsyncOperation op)
        {
            Hook();
            lock (s_Requests) s_Requests.Add(op);
        }

        private static void Reset()
        {
            s_Components.Clear();
            lock (s_Requests) s_Requests.Clear();
            Physics.TriggerPass.Clear();
            Purchasing.CodelessIAPStoreListener.ResetState();
            Purchasing.PurchasingStandIn.ResetState();
        }

        private static void Update()
        {
            // web requests whose response has arrived complete here (their coroutines resume this frame)
            UnityWebRequestAsyncOperation[] reqs;
            lock (s_Requests) { reqs = s_Requests.ToArray(); }
            // the player waits for answers on their way (the server is on loopback), so every run repeats exactly
            var deadline = DateTime.UtcNow.AddSeconds(15);
            foreach (var op in reqs)
                while (!op.ResponseArrived && DateTime.UtcNow < deadline) System.Threading.Thread.Sleep(1);
            foreach (var op in reqs)
            {
                if (!op.ResponseArrived) continue;
                lock (s_Requests) s_Requests.Remove(op);
                op.Complete();
            }

            Physics.TriggerPass.Run();

            float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
            foreach (var c in s_Components.ToArray())
            {
                if (c == null) { s_Components.Remove(c); continue; }
                try
                {
                    var agent = c as NavMeshAgent;
                    if (agent != null) { agent.Step(dt); continue; }
                    var anim = c as Animator;
                    if (anim != null) { anim.Step(dt, udt); continue; }
                    var director = c as PlayableDirector;
                    if (director != null) { director.Step(dt, udt); continue; }
                    var canvas = c as Canvas;
                    if (canvas != null) { canvas.DriveRootRect(); continue; }
                }
                catch (Exception e) { EngineLoop.ReportException(e); }
            }
        }
    }
}
