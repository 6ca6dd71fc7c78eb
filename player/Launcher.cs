// Does Unity's part for the game: starts the server stand-in unless one runs, boots the engine stand-in with
// Assembly-CSharp and the scene list, loads a scene, runs frames, and stands in for the touch screen and the
// display. The tests go through this same joining.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using EngineStandIn;
using UnityEngine;

namespace Player
{
    public static class Launcher
    {
        static Server.StubServer server;

        public static int DefaultPort
        {
            get
            {
                int port;
                return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port) ? port : 8642;
            }
        }

        // Starts the server stand-in on the port, unless something already answers there; points the game's hosts
        // at it (GAME_SERVER_URL) unless that setting is given. Returns the server's address.
        public static string StartServer(int port)
        {
            var url = "http://127.0.0.1:" + port + "/";
            if (!Answers(url))
            {
                server?.Dispose();
                server = Server.StubServer.Start(port);
            }
            if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null || server != null)
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
            return url;
        }

        public static void StopServer()
        {
            server?.Dispose();
            server = null;
        }

        static bool Answers(string url)
        {
            try
            {
                using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(1) })
                    http.GetAsync(url).Wait();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static Assembly Game { get { return Assembly.Load("Assembly-CSharp"); } }

        // A fresh engine with the game's scene list, then the scene loaded and its first second run.
        public static void Boot(string scene)
        {
            Host.Boot(Game, SceneList.Scenes(), SceneList.Prefabs(), SceneList.Order());
            Placeholders.Lengths.Clear();
            foreach (var pair in SceneList.Lengths()) Placeholders.Lengths[pair.Key] = pair.Value;
            Host.LoadScene(scene);
            Host.RunSeconds(1f);
        }

        public static void Wait(float seconds) { Host.RunSeconds(seconds); }

        public static string SceneName { get { return Host.ActiveScene.name; } }

        static IEnumerable<GameObject> Active()
        {
            return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);
        }

        static Component Find(string objectName, string componentType)
        {
            return Active().Where(g => g.name == objectName)
                .SelectMany(g => g.GetComponents<Component>())
                .FirstOrDefault(c => c.GetType().Name == componentType);
        }

        // Taps the active button of that name; says whether there was one.
        public static bool Tap(string name)
        {
            var button = Find(name, "Button");
            if (button == null) return false;
            var onClick = button.GetType().GetProperty("onClick").GetValue(button);
            onClick.GetType().GetMethod("Invoke", Type.EmptyTypes).Invoke(onClick, null);
            Host.RunSeconds(0.5f);
            return true;
        }

        // Types into the active input field of that name and ends the edit; says whether there was one.
        public static bool TypeInto(string name, string text)
        {
            var field = Find(name, "InputField");
            if (field == null) return false;
            field.GetType().GetProperty("text").SetValue(field, text);
            var onEndEdit = field.GetType().GetProperty("onEndEdit").GetValue(field);
            onEndEdit.GetType().GetMethod("Invoke", new[] { typeof(string) }).Invoke(onEndEdit, new object[] { text });
            Host.RunSeconds(0.5f);
            return true;
        }

        // What the screen shows now: the scene, the active texts and the active buttons.
        public static string Look()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene: " + SceneName);
            foreach (var go in Active())
            {
                foreach (var c in go.GetComponents<Component>())
                {
                    var type = c.GetType().Name;
                    if (type == "Text")
                    {
                        var text = c.GetType().GetProperty("text").GetValue(c) as string;
                        if (!string.IsNullOrEmpty(text)) sb.AppendLine("text " + go.name + ": " + text.Replace("\n", " "));
                    }
                    else if (type == "Button") sb.AppendLine("button " + go.name);
                }
            }
            return sb.ToString();
        }
    }
}
