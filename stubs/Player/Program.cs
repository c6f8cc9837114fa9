// Stand-in for Unity's player: starts the game server stand-in on loopback (unless GAME_SERVER_URL names a
// running one), makes the first scene (one GameObject holding the game's boot class Main) and runs frames
// of 1/30 s, reading commands typed or from a file (--script F), one a line:
//   tick N | wait S | tree [PATH] | click PATH | type PATH TEXT | pointer down|move|up X Y | pause S | log on|off | quit
// (type "PATH" TEXT: a path that holds spaces is written in double quotes)
// (pause S: the app goes to the background for S seconds of wall time, no frames run, then comes back)
// Settings: GAME_SERVER_URL (the game server), GAME_DATA_DIR (PlayerPrefs and saves; default ./data), GAME_TEST=1 (test panel).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamePlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--script" && i + 1 < args.Length) script = args[++i];
            }
            GameServer.StandInServer server = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
            {
                server = GameServer.StandInServer.Start();
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
            }
            try
            {
                var host = new PlayerHost(Console.Out);
                host.Boot();
                TextReader input = script != null ? new StreamReader(script) : Console.In;
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    if (!host.Execute(line)) break;
                }
                return 0;
            }
            finally
            {
                server?.Stop();
            }
        }
    }

    /// <summary>Runs the first scene and carries out the player's commands.</summary>
    public class PlayerHost
    {
        public const int FramesPerSecond = 30;
        private readonly TextWriter output;

        public PlayerHost(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Unity's first scene: one GameObject that holds the boot class.</summary>
        public void Boot()
        {
            EngineLoop.Reset();
            EngineLoop.AddResourceRoot(Path.Combine(AppContext.BaseDirectory, "Resources"));
            EngineLoop.LogEnabled = false;
            new GameObject("Main").AddComponent<global::Main>();
        }

        /// <summary>Carries out one command line; false on quit.</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            string[] parts = line.Split(' ', 2);
            string cmd = parts[0];
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (cmd)
                {
                    case "tick": Frames(int.Parse(rest)); break;
                    case "wait": Frames((int)Math.Round(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) * FramesPerSecond)); break;
                    case "tree": output.Write(Tree(rest)); break;
                    case "click": Click(rest); break;
                    case "type":
                        {
                            string[] p = rest.StartsWith("\"") ? rest.Substring(1).Split('"', 2) : rest.Split(' ', 2);
                            Type(p[0], p.Length > 1 ? p[1].TrimStart() : "");
                            break;
                        }
                    case "pointer":
                        {
                            string[] p = rest.Split(' ');
                            Pointer(p[0], float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture));
                            break;
                        }
                    case "pause":
                        EngineLoop.ApplicationPause(true);
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)));
                        EngineLoop.ApplicationPause(false);
                        break;
                    case "log": EngineLoop.LogEnabled = rest == "on"; break;
                    case "quit": return false;
                    default: output.WriteLine("unknown command: " + cmd); break;
                }
            }
            catch (Exception e)
            {
                output.WriteLine("error: " + e.Message);
            }
            output.Flush();
            // Application.Quit ends the program, as on a device
            if (EngineLoop.QuitRequested) { output.WriteLine("application quit"); output.Flush(); return false; }
            return true;
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n && !EngineLoop.QuitRequested; i++) EngineLoop.Frame();
        }

        /// <summary>Finds an object by a hierarchy path from a root object, as Transform.Find takes it.</summary>
        public static GameObject FindPath(string path)
        {
            string[] p = path.Split('/', 2);
            foreach (GameObject root in EngineLoop.AllRootObjects)
            {
                if (root == null || root.name != p[0]) continue;
                if (p.Length == 1) return root;
                Transform t = root.transform.Find(p[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public void Click(string path)
        {
            GameObject go = FindPath(path);
            if (go == null) { output.WriteLine("no object: " + path); return; }
            if (!go.activeInHierarchy) { output.WriteLine("inactive: " + path); return; }
            var data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
            EngineLoop.Frame();
        }

        public void Type(string path, string text)
        {
            GameObject go = FindPath(path);
            InputField field = go != null ? go.GetComponent<InputField>() : null;
            if (field == null) { output.WriteLine("no input field: " + path); return; }
            field.text = text;
            field.onEndEdit?.Invoke(text);
            EngineLoop.Frame();
        }

        public void Pointer(string phase, float x, float y)
        {
            bool held = phase != "up";
            EngineLoop.SetMouse(new Vector3(x, y, 0), held);
            TouchPhase tp = phase == "down" ? TouchPhase.Began : phase == "move" ? TouchPhase.Moved : TouchPhase.Ended;
            EngineLoop.SetTouches(new[] { new Touch { fingerId = 0, position = new Vector2(x, y), phase = tp } });
            EngineLoop.Frame();
            if (!held) EngineLoop.SetTouches(new Touch[0]);
        }

        /// <summary>The active hierarchy, one object a line, with its text, button, sprite and values.</summary>
        public string Tree(string path)
        {
            var sb = new StringBuilder();
            if (string.IsNullOrEmpty(path))
            {
                foreach (GameObject root in EngineLoop.AllRootObjects.ToList())
                    if (root != null && root.activeSelf) Write(sb, root.transform, 0);
            }
            else
            {
                GameObject go = FindPath(path);
                if (go == null) sb.AppendLine("no object: " + path);
                else Write(sb, go.transform, 0);
            }
            return sb.ToString();
        }

        private static void Write(StringBuilder sb, Transform t, int depth)
        {
            sb.Append(' ', depth * 2).Append(t.name).Append(Describe(t.gameObject)).Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.gameObject.activeSelf) Write(sb, c, depth + 1);
            }
        }

        private static string Describe(GameObject go)
        {
            var sb = new StringBuilder();
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Button b: sb.Append(b.interactable ? " [button]" : " [button disabled]"); break;
                    case Image i when i.sprite != null: sb.Append(" [sprite=").Append(i.sprite.name).Append(']'); break;
                    case Slider s: sb.Append(" [slider=").Append(s.value.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(']'); break;
                    case Toggle tg: sb.Append(" [toggle=").Append(tg.isOn ? "on" : "off").Append(']'); break;
                    case InputField f: sb.Append(" [input=\"").Append(f.text).Append("\"]"); break;
                    default:
                        var prop = c?.GetType().GetProperty("text", typeof(string));
                        if (prop != null && !(c is InputField))
                        {
                            string text = prop.GetValue(c) as string;
                            if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
                        }
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
