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
using UnityEngine.EventSystems;
using UnityEngine.UI;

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

        // The server stand-in that this start runs (null if another one answers): its player state, for the tests.
        public static Server.StubServer RunningServer { get { return server; } }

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
            Placeholders.Wiring.Clear();
            foreach (var pair in SceneList.Wiring()) Placeholders.Wiring[pair.Key] = pair.Value;
            Host.LoadScene(scene);
            Host.RunSeconds(1f);
        }

        public static void Wait(float seconds) { Host.RunSeconds(seconds); }

        public static string SceneName { get { return Host.ActiveScene.name; } }

        // The active objects on the screen: one scaled to nothing (a closed window) is neither seen nor touched.
        static IEnumerable<GameObject> Active()
        {
            return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.lossyScale.x != 0f && t.lossyScale.y != 0f).Select(t => t.gameObject);
        }

        // The active, enabled component T of the object of that name (GetComponents: a lookup adds nothing).
        static T Find<T>(string objectName) where T : Behaviour
        {
            return Active().Where(g => Named(g, objectName))
                .SelectMany(g => g.GetComponents<T>())
                .FirstOrDefault(c => c.isActiveAndEnabled);
        }

        // A touch handler's exception is logged, not thrown, as Unity's event system does.
        static void Touch(Action touch)
        {
            try
            {
                touch();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Whether the object is named so: NAME, or PARENT/NAME for the one under that parent.
        static bool Named(GameObject g, string name)
        {
            var slash = name.LastIndexOf('/');
            if (slash < 0) return g.name == name;
            var parent = g.transform.parent;
            return g.name == name.Substring(slash + 1) && parent != null && Named(parent.gameObject, name.Substring(0, slash));
        }

        // A finger down and up on the screen where no button is, over two frames.
        public static void TapScreen()
        {
            Input.Inject(new Touch { phase = TouchPhase.Began });
            Host.Frame();
            Input.Inject(new Touch { phase = TouchPhase.Ended });
            Host.RunSeconds(0.5f);
        }

        // Taps the active button (or toggle, or object that takes touches) of that name (or PARENT/NAME), as a finger
        // would: press, release, then the click. A button or toggle that is not interactable (itself or by its canvas
        // groups) ignores the click, as on a phone. Says whether there was such an object.
        public static bool Tap(string name)
        {
            // "NAME#n": the n-th (from 0, in the order that look shows) of the objects of that name.
            int nth = 0, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
            var target = Active().Where(g => Named(g, name) && g.GetComponents<Behaviour>().Any(c => c.isActiveAndEnabled
                && (c is Button || c is Toggle || c is IPointerDownHandler || c is IPointerUpHandler))).Skip(nth).FirstOrDefault();
            if (target == null) return false;
            // Under a canvas group that blocks no touches, nothing is hit; under one that is not interactable,
            // nothing is clickable.
            var groups = target.GetComponentsInParent<CanvasGroup>().Where(g => g.enabled).ToArray();
            if (groups.Any(g => !g.blocksRaycasts))
            {
                Host.RunSeconds(0.5f);
                return true;
            }
            bool clickable = groups.All(g => g.interactable);
            var pointer = new PointerEventData { position = target.transform.position };
            foreach (var h in target.GetComponents<IPointerDownHandler>()) Touch(() => h.OnPointerDown(pointer));
            foreach (var h in target.GetComponents<IPointerUpHandler>()) Touch(() => h.OnPointerUp(pointer));
            var button = target.GetComponents<Button>().FirstOrDefault(b => b.isActiveAndEnabled);
            if (button != null && button.interactable && clickable) Touch(() => button.onClick.Invoke());
            var toggle = target.GetComponents<Toggle>().FirstOrDefault(t => t.isActiveAndEnabled);
            if (toggle != null && toggle.interactable && clickable && (toggle.group == null || !toggle.isOn)) Touch(() => toggle.isOn = !toggle.isOn);
            Host.RunSeconds(0.5f);
            return true;
        }

        // Types into the active input field of that name and ends the edit; says whether there was one.
        public static bool TypeInto(string name, string text)
        {
            var field = Find<InputField>(name);
            if (field == null) return false;
            if (field.interactable && field.GetComponentsInParent<CanvasGroup>().All(g => !g.enabled || (g.interactable && g.blocksRaycasts)))
            {
                field.text = text;
                Touch(() => field.onEndEdit.Invoke(field.text));
            }
            Host.RunSeconds(0.5f);
            return true;
        }

        // What the screen shows now: the scene, the active texts, buttons, toggles and input fields.
        public static string Look()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene: " + SceneName);
            foreach (var go in Active())
            {
                foreach (var c in go.GetComponents<Behaviour>().Where(c => c.isActiveAndEnabled))
                {
                    if (c is Text text)
                    {
                        if (text.text.Length > 0) sb.AppendLine("text " + go.name + ": " + text.text.Replace("\n", " "));
                    }
                    else if (c is Button button) sb.AppendLine("button " + go.name + (button.interactable ? "" : " (not interactable)"));
                    else if (c is Toggle toggle) sb.AppendLine("toggle " + go.name + ": " + (toggle.isOn ? "on" : "off"));
                    else if (c is InputField field) sb.AppendLine("field " + go.name + ": " + field.text);
                }
            }
            return sb.ToString();
        }
    }
}
