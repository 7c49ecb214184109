// Stand-in for UnityEngine (not Unity): Host, the side that plays the Editor's part -- frames, scenes, input, screen print.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        // Destroys every object without messages and clears scenes, time, input and the pointer.
        public static void Reset()
        {
            Runtime.Reset();
            SceneManager.Reset();
            Time.Reset();
            Pointer.Reset();
            EventSystem.current = null;
            Input.mousePositionValue = Vector3.zero;
            Input.accelerationValue = Vector3.zero;
            Array.Clear(Input.held, 0, Input.held.Length);
            Array.Clear(Input.down, 0, Input.down.Length);
            Input.axes.Clear();
        }

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            SceneManager.Register(name, buildIndex, build);
        }

        public static void Build(Action build)
        {
            Runtime.BeginBuild();
            try
            {
                build();
            }
            finally
            {
                Runtime.EndBuild();
            }
        }

        public static void Frame()
        {
            Runtime.Frame();
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * 60.0 - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Runtime.Frame();
            }
        }

        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (Transform root in Runtime.roots)
            {
                if (root.m_GameObject.m_Name != first)
                {
                    continue;
                }
                Transform found = slash < 0 ? root : root.Find(path.Substring(slash + 1));
                if (found != null)
                {
                    return found.m_GameObject;
                }
            }
            return null;
        }

        public static void Tap(float x, float y)
        {
            Vector2 p = new Vector2(x, y);
            Input.mousePositionValue = new Vector3(x, y, 0f);
            Input.held[0] = true;
            Input.down[0] = true;
            Runtime.pendingInput = () =>
            {
                Pointer.Press(p);
                Pointer.Release(p);
            };
            Runtime.Frame();
            Input.held[0] = false;
        }

        public static bool Click(string path)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            Button button = go.GetComponent<Button>();
            if (button != null ? !button.enabled || !button.interactable : ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) != go)
            {
                return false;
            }
            Runtime.pendingInput = () =>
            {
                // Only OnPointerClick is sent, straight to the object, with no raycast and no
                // pointer down or up, so a button covered by another graphic is still clicked; in
                // Unity a real click goes through the input module's raycast and down and up
                // events first.
                ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = ScreenCenter(go) }, ExecuteEvents.pointerClickHandler);
            };
            Runtime.Frame();
            return true;
        }

        public static void Hold(float x, float y, int button = 0)
        {
            Vector2 p = new Vector2(x, y);
            Input.mousePositionValue = new Vector3(x, y, 0f);
            if (!Input.held[button])
            {
                Input.held[button] = true;
                Input.down[button] = true;
                // Only button 0 drives the pointer; other buttons change Input state alone,
                // whereas Unity's standalone input module also sends pointer events for right and
                // middle presses.
                if (button == 0)
                {
                    Runtime.pendingInput = () => Pointer.Press(p);
                }
            }
            else if (button == 0)
            {
                Runtime.pendingInput = () => Pointer.Move(p);
            }
            Runtime.Frame();
        }

        public static void Release()
        {
            Vector2 p = new Vector2(Input.mousePositionValue.x, Input.mousePositionValue.y);
            bool pointer = Input.held[0];
            Array.Clear(Input.held, 0, Input.held.Length);
            if (pointer)
            {
                Runtime.pendingInput = () => Pointer.Release(p);
            }
            Runtime.Frame();
        }

        public static void Type(string path, string text)
        {
            GameObject go = Find(path);
            InputField field = go != null ? go.GetComponent<InputField>() : null;
            if (field == null)
            {
                throw new ArgumentException("no input field at " + path);
            }
            // The text is set even when the field is not interactable, which a player could not do
            // in Unity.
            Runtime.pendingInput = () =>
            {
                field.text = text;
                field.onEndEdit.Invoke(field.text);
            };
            Runtime.Frame();
        }

        // One line per active object: name, screen rect [x,y,w,h] (or @x,y without a RectTransform),
        // then "text", input="...", sprite=, fill=, alpha=, value=, [disabled] where they apply.
        public static string Show(string path = null)
        {
            StringBuilder sb = new StringBuilder();
            if (path == null)
            {
                foreach (Transform root in Runtime.roots.ToArray())
                {
                    ShowNode(sb, root, 0);
                }
            }
            else
            {
                GameObject go = Find(path);
                if (go == null)
                {
                    return "(nothing at " + path + ")";
                }
                if (!go.activeInHierarchy)
                {
                    return path + " (inactive)";
                }
                ShowNode(sb, go.m_Transform, 0);
            }
            return sb.ToString().TrimEnd('\n');
        }

        private static int R(float v)
        {
            return (int)Math.Round(v);
        }

        private static string F(float v)
        {
            return v.ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static void ShowNode(StringBuilder sb, Transform t, int depth)
        {
            GameObject go = t.m_GameObject;
            if (!go.m_Active)
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.m_Name);
            if (t is RectTransform rt)
            {
                Vector3[] c = rt.WorldCorners();
                float minX = Math.Min(Math.Min(c[0].x, c[1].x), Math.Min(c[2].x, c[3].x));
                float minY = Math.Min(Math.Min(c[0].y, c[1].y), Math.Min(c[2].y, c[3].y));
                float maxX = Math.Max(Math.Max(c[0].x, c[1].x), Math.Max(c[2].x, c[3].x));
                float maxY = Math.Max(Math.Max(c[0].y, c[1].y), Math.Max(c[2].y, c[3].y));
                sb.Append(" [").Append(R(minX)).Append(',').Append(R(minY)).Append(',')
                    .Append(R(maxX - minX)).Append(',').Append(R(maxY - minY)).Append(']');
            }
            else
            {
                Vector3 p = t.position;
                sb.Append(" @").Append(R(p.x)).Append(',').Append(R(p.y));
            }
            foreach (Component comp in go.m_Components)
            {
                switch (comp)
                {
                    case Text text:
                        sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                        break;
                    case InputField input:
                        sb.Append(" input=\"").Append(input.text.Replace("\n", "\\n")).Append('"');
                        break;
                    case Image image:
                        if (image.sprite != null)
                        {
                            sb.Append(" sprite=").Append(image.sprite.name);
                        }
                        if (image.fillAmount < 1f)
                        {
                            sb.Append(" fill=").Append(F(image.fillAmount));
                        }
                        break;
                    case CanvasGroup group:
                        if (group.alpha < 1f)
                        {
                            sb.Append(" alpha=").Append(F(group.alpha));
                        }
                        break;
                    case Slider slider:
                        sb.Append(" value=").Append(F(slider.value));
                        break;
                }
                if (comp is Selectable s && !s.interactable)
                {
                    sb.Append(" [disabled]");
                }
            }
            sb.Append('\n');
            foreach (Transform child in t.m_Children)
            {
                ShowNode(sb, child, depth + 1);
            }
        }

        private static Vector2 ScreenCenter(GameObject go)
        {
            if (go.m_Transform is RectTransform rt)
            {
                Vector3[] c = rt.WorldCorners();
                return new Vector2((c[0].x + c[2].x) / 2f, (c[0].y + c[2].y) / 2f);
            }
            Vector3 p = go.m_Transform.position;
            return new Vector2(p.x, p.y);
        }

        private static string PathOf(GameObject go)
        {
            string path = go.m_Name;
            for (Transform t = go.m_Transform.m_Parent; t != null; t = t.m_Parent)
            {
                path = t.m_GameObject.m_Name + "/" + path;
            }
            return path;
        }

        private static float Num(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        // The command loop of the Player: one command a line, a short answer for each.
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string cmd = parts[0].ToLowerInvariant();
                string rest = line.Substring(parts[0].Length).Trim();
                try
                {
                    switch (cmd)
                    {
                        case "wait":
                            Wait(Num(parts[1]));
                            output.WriteLine("waited " + parts[1] + "s");
                            break;
                        case "tap":
                        {
                            float x = Num(parts[1]), y = Num(parts[2]);
                            GameObject hit = Pointer.RaycastTop(new Vector2(x, y));
                            Tap(x, y);
                            output.WriteLine("tap " + parts[1] + "," + parts[2] + " -> " + (hit != null ? PathOf(hit) : "nothing"));
                            break;
                        }
                        case "click":
                        {
                            GameObject go = Find(rest);
                            if (go == null)
                            {
                                output.WriteLine("no object at " + rest);
                            }
                            else if (go.GetComponent<Button>() == null && ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) != go)
                            {
                                output.WriteLine("no button at " + rest);
                            }
                            else
                            {
                                output.WriteLine(Click(rest) ? "clicked " + rest : "button " + rest + " is inactive or not interactable");
                            }
                            break;
                        }
                        case "hold":
                            Hold(Num(parts[1]), Num(parts[2]), parts.Length > 3 ? int.Parse(parts[3], CultureInfo.InvariantCulture) : 0);
                            output.WriteLine("holding " + parts[1] + "," + parts[2]);
                            break;
                        case "release":
                            Release();
                            output.WriteLine("released");
                            break;
                        case "type":
                        {
                            string path = parts[1];
                            string text = rest.Substring(path.Length).TrimStart();
                            GameObject go = Find(path);
                            if (go == null || go.GetComponent<InputField>() == null)
                            {
                                output.WriteLine("no input field at " + path);
                            }
                            else
                            {
                                Type(path, text);
                                output.WriteLine("typed into " + path);
                            }
                            break;
                        }
                        case "clip":
                            GUIUtility.systemCopyBuffer = rest;
                            output.WriteLine("clipboard set");
                            break;
                        case "show":
                            output.WriteLine(Show(rest.Length > 0 ? rest : null));
                            break;
                        case "quit":
                            Quit();
                            output.WriteLine("bye");
                            return;
                        default:
                            output.WriteLine("unknown command: " + cmd);
                            break;
                    }
                }
                catch (Exception e)
                {
                    if (e is IndexOutOfRangeException || e is FormatException)
                    {
                        output.WriteLine("bad arguments: " + line);
                    }
                    else
                    {
                        Runtime.LogException(e);
                    }
                }
                output.Flush();
            }
            Quit();
        }

        // As the application quits: OnApplicationQuit to every awake behaviour, prefs saved.
        private static void Quit()
        {
            // Only OnApplicationQuit goes out before the prefs are saved, whereas a quitting Unity
            // application also sends OnDisable and OnDestroy to live objects.
            Runtime.SendToAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
