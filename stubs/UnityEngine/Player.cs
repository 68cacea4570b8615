// Stand-in for the Unity engine's player loop: what the host (example/Player) and the tests drive.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    // Everything runs on the calling (main) thread, about 60 frames a second.
    public static class Player
    {
        private const double FrameSeconds = 1.0 / 60.0;

        // The scene loaded last (null before the first).
        public static string CurrentScene
        {
            get { return Engine.s_CurrentScene; }
        }

        // Raised after each scene load (after the new scene's Awake and OnEnable), with the scene's name.
        public static event Action<string> SceneLoaded;

        // Set by Application.Quit (and Quit): the loop should stop.
        public static bool QuitRequested
        {
            get { return Engine.s_QuitRequested; }
        }

        // Loads the first scene at once, as the application starts.
        public static void Start(string firstScene)
        {
            Engine.s_MainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            Time.StartClock();
            Engine.LoadSceneNow(firstScene);
        }

        // One frame: pending scene loads, Start of new behaviours, the FixedUpdate steps due, Update,
        // coroutines, LateUpdate, due destroys, then the scene loads asked during the frame.
        public static void RunFrame()
        {
            Engine.RunFrame();
        }

        // Runs frames for that long (real time), or until the application quits.
        public static void Run(float seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            long frames = 0;
            while (!QuitRequested && clock.Elapsed.TotalSeconds < seconds)
            {
                RunFrame();
                frames++;
                Pace(clock, Math.Min(frames * FrameSeconds, seconds));
            }
        }

        // Runs frames until the condition holds (checked before and after each frame); false on timeout or quit.
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            long frames = 0;
            if (condition())
            {
                return true;
            }
            while (!QuitRequested && clock.Elapsed.TotalSeconds < timeoutSeconds)
            {
                RunFrame();
                if (condition())
                {
                    return true;
                }
                frames++;
                Pace(clock, frames * FrameSeconds);
            }
            return false;
        }

        private static void Pace(Stopwatch clock, double until)
        {
            double wait = until - clock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        // One input line:
        //   OBJECT METHOD [ARG]   GameObject.Find(OBJECT).SendMessage(METHOD, ARG), OBJECT being selected first
        //                         (a button wired to the method: when OBJECT has no such method, its nearest
        //                         parent that has it receives the message)
        //   click OBJECT          the object's Button.onClick (a Toggle flips), the object being selected first
        //   OBJECT = TEXT         types TEXT into the object's InputField
        //   wait SECONDS          runs frames for that long
        //   print OBJECT          the object's tree: "-" for inactive objects, components, every Text's and TextMesh's text
        // OBJECT is a name or a path "A/B/C"; in the first and third forms it may be quoted "like this".
        // Blank lines and lines starting with # are skipped.
        public static void Execute(string line)
        {
            string text = (line ?? "").Trim();
            if (text.Length == 0 || text.StartsWith("#", StringComparison.Ordinal))
            {
                return;
            }
            string rest;
            string first = NextToken(text, out rest);
            if (rest.StartsWith("=", StringComparison.Ordinal))
            {
                string typed = rest.Substring(1);
                TypeInto(first, typed.StartsWith(" ", StringComparison.Ordinal) ? typed.Substring(1) : typed);
                return;
            }
            switch (first)
            {
                case "wait":
                    float seconds;
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Run(seconds);
                    }
                    else
                    {
                        Debug.Print("wait: '" + rest + "' is not a number of seconds.");
                    }
                    return;
                case "print":
                    Print(Unquote(rest));
                    return;
                case "click":
                    Click(Unquote(rest));
                    return;
            }
            string argument;
            string method = NextToken(rest, out argument);
            if (method.Length == 0)
            {
                Debug.Print("Cannot read the line '" + text + "': expected OBJECT METHOD [ARG], click OBJECT, OBJECT = TEXT, wait SECONDS or print OBJECT.");
                return;
            }
            GameObject go = FindObject(first);
            if (go != null)
            {
                Send(go, method, argument.Length == 0 ? null : argument);
            }
        }

        // Sends OnApplicationQuit to every live behaviour, then destroys everything (OnDisable, OnDestroy).
        public static void Quit()
        {
            Engine.Quit();
        }

        // Destroys everything and clears all engine state (scenes, prefabs, kept objects, coroutines, the
        // EventSystem, the PlayerPrefs cache, time), so that a test class starts clean.
        public static void Reset()
        {
            Engine.Reset();
        }

        internal static void RaiseSceneLoaded(string name)
        {
            Action<string> handler = SceneLoaded;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(name);
            }
            catch (Exception e)
            {
                Engine.LogException(e, "Player.SceneLoaded");
            }
        }

        private static string NextToken(string text, out string rest)
        {
            text = text.TrimStart();
            int end;
            string token;
            if (text.StartsWith("\"", StringComparison.Ordinal) && text.IndexOf('"', 1) > 0)
            {
                end = text.IndexOf('"', 1) + 1;
                token = text.Substring(1, end - 2);
            }
            else
            {
                end = 0;
                while (end < text.Length && !char.IsWhiteSpace(text[end]))
                {
                    end++;
                }
                token = text.Substring(0, end);
            }
            rest = text.Substring(end).Trim();
            return token;
        }

        private static string Unquote(string text)
        {
            if (text.Length >= 2 && text.StartsWith("\"", StringComparison.Ordinal) && text.EndsWith("\"", StringComparison.Ordinal))
            {
                return text.Substring(1, text.Length - 2);
            }
            return text;
        }

        private static GameObject FindObject(string name)
        {
            GameObject go = name.Length == 0 ? null : GameObject.Find(name);
            if (go == null)
            {
                Debug.Print("There is no active object '" + name + "'.");
            }
            return go;
        }

        // SendMessage to the object, made the current selection; when the object itself has no such method,
        // the nearest parent that has it receives the message (the controller a button is wired to).
        private static void Send(GameObject go, string method, string argument)
        {
            EventSystem.current.SetSelectedGameObject(go);
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.Deliver(method, argument))
                {
                    return;
                }
            }
            Debug.Print("SendMessage " + method + " has no receiver on '" + go.m_Name + "' or its parents!");
        }

        private static void Click(string name)
        {
            GameObject go = FindObject(name);
            if (go == null)
            {
                return;
            }
            Button button = go.GetComponent<Button>();
            Toggle toggle = go.GetComponent<Toggle>();
            Selectable selectable = (Selectable)button ?? toggle;
            if (selectable == null)
            {
                Debug.Print("click: '" + name + "' has no Button.");
                return;
            }
            if (!selectable.interactable || !selectable.enabled)
            {
                Debug.Print("click: '" + name + "' is not interactable.");
                return;
            }
            EventSystem.current.SetSelectedGameObject(go);
            try
            {
                if (button != null)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    toggle.isOn = !toggle.isOn;
                }
            }
            catch (Exception e)
            {
                Engine.LogException(e, "click " + name);
            }
        }

        private static void TypeInto(string name, string text)
        {
            GameObject go = FindObject(name);
            if (go == null)
            {
                return;
            }
            InputField field = go.GetComponent<InputField>();
            if (field == null)
            {
                Debug.Print("'" + name + "' has no InputField.");
                return;
            }
            if (!field.interactable || !field.enabled)
            {
                Debug.Print("'" + name + "' is not interactable.");
                return;
            }
            EventSystem.current.SetSelectedGameObject(go);
            field.text = text;
        }

        private static void Print(string name)
        {
            GameObject go = FindObject(name);
            if (go == null)
            {
                return;
            }
            StringBuilder tree = new StringBuilder();
            AppendTree(tree, go, 0);
            Debug.Print(tree.ToString().TrimEnd('\n'));
        }

        private static void AppendTree(StringBuilder tree, GameObject go, int depth)
        {
            tree.Append(' ', depth * 2);
            if (!go.m_ActiveSelf)
            {
                tree.Append('-');
            }
            tree.Append(go.m_Name);
            string separator = ": ";
            foreach (Component component in go.m_Components)
            {
                if (component is Transform || component.m_Destroyed)
                {
                    continue;
                }
                tree.Append(separator).Append(component.GetType().Name);
                separator = " ";
                string shown = component is Text ? ((Text)component).text : component is TextMesh ? ((TextMesh)component).text : null;
                if (shown != null)
                {
                    tree.Append(" \"").Append(shown.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"")).Append('"');
                }
            }
            tree.Append('\n');
            foreach (Transform child in go.m_Transform.m_Children)
            {
                AppendTree(tree, child.m_GameObject, depth + 1);
            }
        }
    }
}
