// Stand-in for Unity's player loop: the one place that advances the engine. Used by stubs/Player and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the engine stand-in, one fixed frame at a time (Unity's player loop).
    /// <list type="bullet">
    /// <item><c>Reset()</c>: destroys every scene object (OnDisable/OnDestroy run), forgets pending coroutines, Invokes, Destroys and
    ///   async operations, sets Time back to 0, Random to its fixed seed, clears Input, drops the PlayerPrefs and Resources caches,
    ///   re-reads GAME_DATA_DIR / GAME_RESOURCES_DIRS, clears <c>Exceptions</c>, <c>QuitRequested</c>, <c>OpenedURLs</c> and raises <c>Resetting</c>.
    ///   A fresh empty scene "Main" becomes active on first use.</item>
    /// <item><c>Frame()</c>: one frame of 1/30 s (game time scaled by Time.timeScale; unscaled and realtime advance 1/30 s exactly), in Unity's order:
    ///   Input edges (GetMouseButtonDown/Up, GetKeyDown/Up, touches) → time → finished async operations (scene loads, LoadAsync; their
    ///   <c>completed</c> fire) → Start of new behaviours → FixedUpdate (+ WaitForFixedUpdate) once per 1/30 s of game time (once a frame at
    ///   timeScale 1, none at 0) → Update → <c>Updating</c> event (engine components, tweens) → due Invokes → coroutines (yield null,
    ///   WaitForSeconds, nested, Coroutine, AsyncOperation) → LateUpdate → WaitForEndOfFrame → Destroy (queued and delayed).
    ///   <c>Frames(n)</c> runs n frames; <c>Seconds(s)</c> runs the frames that cover s seconds of unscaled time.</item>
    /// <item><c>ApplicationPause(paused)</c>: the app goes to the background or comes back (OnApplicationFocus/OnApplicationPause).</item>
    /// <item><c>RootObjects</c>: the active scene's root GameObjects in order (creation order unless sibling order was changed);
    ///   <c>AllRootObjects</c> adds the other loaded scenes and the DontDestroyOnLoad scene.</item>
    /// <item><c>Exceptions</c>: every exception thrown by game code in a lifecycle call, Invoke, coroutine or async callback since the
    ///   last Reset (each is also logged through Debug.LogException); the loop keeps running. The list may be cleared by the caller.</item>
    /// <item>Log: <c>LogEnabled</c> (default false) prints Debug output to the console ("[Log] msg", "[Error] msg"...);
    ///   <c>OnLog(type, message)</c> is raised for every Debug message whatever LogEnabled says (type: Log, Warning, Error, Assert, Exception).</item>
    /// <item>Input: <c>SetMouse(pos, held)</c> (left button), <c>SetTouches(Touch[])</c> (the player sets each touch's phase),
    ///   <c>SetKey(KeyCode, held)</c>, <c>SetAxis(name, value)</c> (e.g. "Mouse ScrollWheel"); state holds until changed; Down/Up edges
    ///   are computed at the start of the next Frame.</item>
    /// <item>Setup: <c>AddResourceRoot(dir)</c> adds a folder whose files Resources.Load reads (by default
    ///   &lt;AppContext.BaseDirectory&gt;/Resources plus every "Resources" folder under the folders in GAME_RESOURCES_DIRS).</item>
    /// <item>Records: <c>QuitRequested</c> (Application.Quit was called), <c>OpenedURLs</c> (Application.OpenURL).</item>
    /// </list>
    /// Environment: GAME_DATA_DIR (Application.persistentDataPath, default ./data), GAME_RESOURCES_DIRS, GAME_APP_VERSION
    /// (Application.version, default 1.0), GAME_LANGUAGE (Application.systemLanguage, a SystemLanguage name, default ChineseSimplified).
    /// </summary>
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;

        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool LogEnabled { get; set; }
        public static event Action<string, string> OnLog;
        /// <summary>Raised once a frame after the MonoBehaviours' Update (engine components and plug-ins step here).</summary>
        public static event Action Updating;
        /// <summary>Raised by Reset after the scene objects are destroyed (static engine state clears here).</summary>
        public static event Action Resetting;

        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> OpenedURLs = new List<string>();

        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static readonly List<AsyncOperation> s_AsyncOps = new List<AsyncOperation>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> s_DelayedDestroy = new List<KeyValuePair<Object, double>>();
        internal static bool s_InEndOfFrame;
        internal static bool s_PhaseAfterFixed;
        static bool s_InFrame;

        public static IReadOnlyList<GameObject> RootObjects
        {
            get { return SceneData.Active.roots.FindAll(g => !g.m_Destroyed); }
        }

        public static IReadOnlyList<GameObject> AllRootObjects
        {
            get
            {
                List<GameObject> l = new List<GameObject>();
                foreach (SceneData s in SceneData.AllLoaded()) foreach (GameObject g in s.roots) if (!g.m_Destroyed) l.Add(g);
                return l;
            }
        }

        public static void Reset()
        {
            SceneData.ResetAll();
            s_PendingDestroy.Clear();
            s_DelayedDestroy.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_AsyncOps.Clear();
            s_InEndOfFrame = false;
            s_PhaseAfterFixed = false;
            s_InFrame = false;
            Time.ResetState();
            Random.InitState(Random.DefaultSeed);
            Input.ResetState();
            PlayerPrefs.ResetCache();
            Application.ResetState();
            Resources.ResetState();
            Camera.ResetState();
            QuitRequested = false;
            OpenedURLs.Clear();
            if (Resetting != null)
                foreach (Action a in Resetting.GetInvocationList())
                {
                    try { a(); } catch (Exception e) { ReportException(e); }
                }
            Exceptions.Clear();
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>
        /// The app goes to the background (<c>paused</c> true) or comes back (false), between frames: every MonoBehaviour
        /// on a live object gets Unity's messages, going OnApplicationFocus(false) then OnApplicationPause(true), coming
        /// back OnApplicationPause(false) then OnApplicationFocus(true).
        /// </summary>
        public static void ApplicationPause(bool paused)
        {
            if (s_InFrame) throw new InvalidOperationException("EngineLoop.ApplicationPause called from inside a frame");
            foreach (string name in paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" })
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (!mb.m_Awoken || mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.IsLive) continue;
                    MethodInfo m = ScriptCalls.FindMethod(mb.GetType(), name, name == "OnApplicationFocus" ? !paused : paused);
                    if (m != null) ScriptCalls.Call(mb, m, m.GetParameters().Length == 0 ? new object[0] : new object[] { name == "OnApplicationFocus" ? !paused : paused });
                }
        }

        public static void Seconds(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1E-4);
            Frames(Math.Max(0, n));
        }

        public static void Frame()
        {
            if (s_InFrame) throw new InvalidOperationException("EngineLoop.Frame called from inside a frame");
            s_InFrame = true;
            try
            {
                Input.BeginFrame();
                Time.BeginFrame();
                s_PhaseAfterFixed = false;

                // finished async operations
                if (s_AsyncOps.Count > 0)
                {
                    AsyncOperation[] ops = s_AsyncOps.ToArray();
                    foreach (AsyncOperation op in ops)
                        if (op.m_DueFrame <= Time.frameCount) { s_AsyncOps.Remove(op); op.Complete(); }
                }

                RunStarts();

                // fixed steps
                while (Time.NextFixedStep())
                {
                    Time.s_InFixed = true;
                    try
                    {
                        foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                            if (Runs(mb)) ScriptCalls.Call(mb, ScriptCalls.Of(mb).FixedUpdate);
                    }
                    finally { Time.s_InFixed = false; }
                    CoroutineRunner.Resume(Coroutine.WaitKind.FixedUpdate);
                }
                s_PhaseAfterFixed = true;

                RunStarts();
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (Runs(mb)) ScriptCalls.Call(mb, ScriptCalls.Of(mb).Update);

                if (Updating != null)
                    foreach (Action a in Updating.GetInvocationList())
                    {
                        try { a(); } catch (Exception e) { ReportException(e); }
                    }

                RunInvokes();
                CoroutineRunner.Resume(Coroutine.WaitKind.NextFrame);

                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (Runs(mb)) ScriptCalls.Call(mb, ScriptCalls.Of(mb).LateUpdate);

                s_InEndOfFrame = true;
                CoroutineRunner.Resume(Coroutine.WaitKind.EndOfFrame);
                s_InEndOfFrame = false;

                ProcessDestroys();
                try { PlayerPrefs.Flush(); } catch (Exception e) { ReportException(e); }
                s_Behaviours.RemoveAll(mb => mb.m_Destroyed || mb.m_GameObject == null);
            }
            finally
            {
                s_InFrame = false;
                s_InEndOfFrame = false;
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject != null && mb.m_GameObject.IsLive;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !mb.m_Awoken || !mb.m_OnEnableCalled || mb.m_Destroyed || !mb.m_Enabled) continue;
                if (mb.m_GameObject == null || !mb.m_GameObject.IsLive) continue;
                mb.m_Started = true;
                ScriptCalls.Call(mb, ScriptCalls.Of(mb).Start);
            }
        }

        static void RunInvokes()
        {
            if (s_Invokes.Count == 0) return;
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.cancelled || e.owner.m_Destroyed) { e.cancelled = true; continue; }
                if (Time.s_Time + 1E-7 < e.due) continue;
                if (e.repeat > 0f) e.due += Math.Max(e.repeat, 1E-05f);
                else
                {
                    e.cancelled = true;
                    if (e.owner.m_Invokes != null) e.owner.m_Invokes.Remove(e);
                }
                if (!ScriptCalls.CallByName(e.owner, e.method, null))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f) s_DelayedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
            else if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            for (int i = s_DelayedDestroy.Count - 1; i >= 0; i--)
            {
                if (s_DelayedDestroy[i].Value <= Time.s_Time + 1E-7)
                {
                    Object o = s_DelayedDestroy[i].Key;
                    s_DelayedDestroy.RemoveAt(i);
                    if (!s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o);
                }
            }
            int guard = 0;
            while (s_PendingDestroy.Count > 0 && guard++ < 100)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    try { Object.DestroyNow(o); } catch (Exception e) { ReportException(e); }
                }
            }
        }

        internal static void RegisterBehaviour(MonoBehaviour mb) { s_Behaviours.Add(mb); }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Emit(string type, string message)
        {
            if (LogEnabled) Console.WriteLine("[" + type + "] " + message);
            Action<string, string> h = OnLog;
            if (h != null) h(type, message);
        }

        // ---- input, set by the player; edges are computed at the start of the next frame ----

        public static void SetMouse(Vector3 pos, bool held) { Input.s_MousePosition = pos; Input.s_MouseHeld[0] = held; }
        public static void SetMouseButton(int button, bool held) { Input.s_MouseHeld[button] = held; }
        public static void SetTouches(Touch[] touches) { Input.s_Touches = touches != null ? (Touch[])touches.Clone() : new Touch[0]; }
        public static void SetKey(KeyCode key, bool held) { if (held) Input.s_KeysHeld.Add(key); else Input.s_KeysHeld.Remove(key); }
        public static void SetAxis(string axisName, float value) { Input.s_Axes[axisName] = value; }

        public static void AddResourceRoot(string dir) { Resources.AddRoot(dir); }
    }
}
