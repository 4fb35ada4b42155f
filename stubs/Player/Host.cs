// The host's part of the Unity player (stand-in): starts the game server stand-in on a free loopback port, points
// the game at it, loads level 0 and runs the frame loop on the commands click, type, wait, dump and quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Player
{
    public class Host : IDisposable
    {
        public readonly GameServer.Server server;

        /// <summary>The checkout: the folder that holds Game.sln.</summary>
        public static string Root
        {
            get
            {
                string dir = AppContext.BaseDirectory;
                while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public Host(int seed = 1, string worldFile = null)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            server = new GameServer.Server(worldFile ?? GameServer.Server.DefaultWorld, seed);
            server.Start(0);
            DateTime started = DateTime.Now; int frame = Engine.frameCount;
            GameServer.Server.Clock = () => started.AddSeconds((Engine.frameCount - frame) * (double)Engine.FrameTime);
            UnityEngine.Random.seed = seed;
            // Unity's Application.streamingAssetsPath and persistentDataPath are read-only. The
            // host sets them here to the checkout's StreamingAssets folder and a fresh temporary
            // folder.
            Application.streamingAssetsPath = Path.Combine(Root, "src", "Assets", "StreamingAssets");
            Application.persistentDataPath = Directory.CreateTempSubdirectory("player").FullName;
            Globe.serverIP = server.Url;
            PlayerPrefs.Reload();
            Engine.levels.Clear();
            Engine.levels.Add(Path.Combine(Root, "src", "Assets", "Scenes", "Level0.prefab"));
        }

        /// <summary>Loads level 0 and runs its first frame.</summary>
        public void Start()
        {
            Engine.LoadLevelNow(0);
            Engine.Frame();
        }

        public void Stop() { server.Stop(); }
        public void Dispose() { Stop(); }

        /// <summary>Runs one command line and returns what it prints.</summary>
        public string Execute(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "click": return Click(rest);
                case "type":
                    int gap = rest.IndexOf(' ');
                    return Type(gap < 0 ? rest : rest.Substring(0, gap), gap < 0 ? "" : rest.Substring(gap + 1));
                case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); return "";
                case "dump": return Dump(rest);
                case "quit": Engine.quitRequested = true; return "";
                case "": return "";
                default: return "unknown command: " + verb + "\n";
            }
        }

        /// <summary>Runs frames for the given virtual seconds.</summary>
        public void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
            for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Frame();
        }

        /// <summary>The object at a path from its root, as dump prints it (an active one before an inactive one of the same name).</summary>
        public GameObject Find(string path)
        {
            GameObject found = null;
            foreach (GameObject root in Engine.Roots) found = Better(found, Find(root, path.Split('/'), 0));
            return found;
        }

        static GameObject Find(GameObject go, string[] names, int i)
        {
            if (go.name != names[i]) return null;
            if (i == names.Length - 1) return go;
            GameObject found = null;
            foreach (Transform child in go.transform) found = Better(found, Find(child.gameObject, names, i + 1));
            return found;
        }

        static GameObject Better(GameObject a, GameObject b)
        {
            return a == null || (b != null && b.activeInHierarchy && !a.activeInHierarchy) ? b : a;
        }

        /// <summary>NGUI's click: a disabled button takes none; otherwise OnClick goes to the object's components.</summary>
        public string Click(string path)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy) return "no active object " + path + "\n";
            UIButton button = go.GetComponent<UIButton>();
            if (button != null && !button.isEnabled) return "";
            // Unlike NGUI's UICamera, which delivers OnClick only to an object whose collider is
            // hit by a raycast, this sends it to any active object found by path, with or without
            // a collider. It then runs one frame so the effects show.
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Engine.Frame();
            return "";
        }

        /// <summary>An input's text, or a popup list's choice.</summary>
        public string Type(string path, string text)
        {
            GameObject go = Find(path);
            UIInput input = go == null ? null : go.GetComponent<UIInput>();
            UIPopupList popup = go == null ? null : go.GetComponent<UIPopupList>();
            if (input != null) input.value = text;
            else if (popup != null) popup.value = text;
            else return "no input " + path + "\n";
            Engine.Frame();
            return "";
        }

        /// <summary>Every active object with its label text, sprite name, toggle, slider or input value, and disabled buttons.</summary>
        public string Dump(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path.Length > 0)
            {
                GameObject go = Find(path);
                if (go == null) return "no object " + path + "\n";
                int slash = path.LastIndexOf('/');
                Print(go, slash < 0 ? "" : path.Substring(0, slash + 1), sb);
            }
            else
                foreach (GameObject root in Engine.Roots) Print(root, "", sb);
            return sb.ToString();
        }

        static void Print(GameObject go, string prefix, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            string path = prefix + go.name;
            sb.Append(path);
            UILabel label = go.GetComponent<UILabel>();
            if (label != null) sb.Append(" text=\"").Append(label.text.Replace("\n", "\\n")).Append('"');
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null) sb.Append(" sprite=").Append(sprite.spriteName);
            UIToggle toggle = go.GetComponent<UIToggle>();
            if (toggle != null) sb.Append(" toggle=").Append(toggle.value ? "on" : "off");
            UIProgressBar bar = go.GetComponent<UIProgressBar>();
            if (bar != null) sb.Append(" value=").Append(bar.value.ToString("0.##", CultureInfo.InvariantCulture));
            UIInput input = go.GetComponent<UIInput>();
            if (input != null) sb.Append(" input=\"").Append(input.value).Append('"');
            UIPopupList popup = go.GetComponent<UIPopupList>();
            if (popup != null) sb.Append(" popup=\"").Append(popup.value).Append('"');
            UIButton button = go.GetComponent<UIButton>();
            if (button != null && !button.isEnabled) sb.Append(" disabled");
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null)
                sb.Append(" audio=").Append(audio.clip != null ? audio.clip.name : "none").Append(audio.isPlaying ? " playing" : "")
                  .Append(" volume=").Append(audio.volume.ToString("0.##", CultureInfo.InvariantCulture));
            sb.Append('\n');
            foreach (Transform child in go.transform) Print(child.gameObject, path + "/", sb);
        }
    }

    public static class Program
    {
        /// <summary>The optional arguments are the account the AnySDK stand-in signs in with and a world file for the server stand-in.</summary>
        public static void Main(string[] args)
        {
            if (args.Length > 0) anysdk.AnySDKUser.accountId = args[0];
            Host host = new Host(1, args.Length > 1 ? args[1] : null);
            host.Start();
            string line;
            while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
                Console.Write(host.Execute(line));
            host.Stop();
        }
    }
}
