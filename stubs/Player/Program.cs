// Stand-in for the Unity player: creates the start object, runs the frames and turns typed commands (from a
// script file or standard input) into mouse, keyboard and UI input. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        private static GameObject s_pressed;

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            Start();
            string line;
            while (!Application.s_quitRequested && (line = input.ReadLine()) != null)
            {
                int hash = line.IndexOf('#');
                if (hash >= 0)
                    line = line.Substring(0, hash);
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (line == "quit")
                    break;
                try
                {
                    Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Player: " + line + ": " + e.Message);
                }
            }
            return 0;
        }

        /// <summary>Creates the object the first scene holds (GameStart, when the program has one).</summary>
        private static void Start()
        {
            Type start = null;
            try
            {
                start = Assembly.Load("HouseDesign").GetType("GameStart");
            }
            catch (Exception)
            {
            }
            // Unlike the Unity player, which loads the first scene from the build, only a new
            // object named GameStart with that component is made here, and nothing at all when the
            // HouseDesign assembly or its GameStart type cannot be loaded.
            if (start != null)
                new GameObject("GameStart").AddComponent(start);
        }

        private static void Frame()
        {
            if (Application.s_quitRequested)
                return;
            UnityEngine.Scene.Frame();
        }

        private static void Frames(int n)
        {
            for (int i = 0; i < n && !Application.s_quitRequested; i++)
                Frame();
        }

        private static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static void Run(string line)
        {
            var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
            switch (parts[0])
            {
                case "frames":
                    Frames(parts.Length > 1 ? int.Parse(parts[1]) : 1);
                    break;
                case "wait":
                    var clock = Stopwatch.StartNew();
                    int idle = 0;
                    while (idle < 2 && clock.Elapsed.TotalSeconds < 10 && !Application.s_quitRequested)
                    {
                        Frame();
                        idle = WWW.OpenRequests == 0 ? idle + 1 : 0;
                        if (idle == 0)
                            System.Threading.Thread.Sleep(5);
                    }
                    break;
                case "mouse":
                    Input.SetMouse(new Vector3(F(parts[1]), F(parts[2]), 0));
                    Frame();
                    break;
                case "world":
                    var cam = Camera.main ?? throw new InvalidOperationException("no main camera");
                    var screen = cam.WorldToScreenPoint(new Vector3(F(parts[1]), 0, F(parts[2])));
                    Input.SetMouse(new Vector3(screen.x, screen.y, 0));
                    Frame();
                    break;
                case "down":
                    Input.SetButton(int.Parse(parts[1]), true);
                    Frame();
                    break;
                case "up":
                    Input.SetButton(int.Parse(parts[1]), false);
                    if (parts[1] == "0" && s_pressed != null)
                    {
                        var pressed = s_pressed;
                        s_pressed = null;
                        Handle(() => ExecuteEvents.ExecuteHierarchy(pressed, Pointer(pressed), ExecuteEvents.pointerUpHandler));
                    }
                    Frame();
                    break;
                case "click":
                    Input.SetButton(int.Parse(parts[1]), true);
                    Frame();
                    Input.SetButton(int.Parse(parts[1]), false);
                    Frame();
                    break;
                case "scroll":
                    Input.Scroll(F(parts[1]));
                    Frame();
                    break;
                case "key":
                    Input.SetKey(Key(parts[1]), true);
                    Frame();
                    Input.SetKey(Key(parts[1]), false);
                    Frame();
                    break;
                case "hold":
                    Input.SetKey(Key(parts[1]), true);
                    Frame();
                    break;
                case "release":
                    Input.SetKey(Key(parts[1]), false);
                    Frame();
                    break;
                case "ui":
                    Ui(Target(arg), true);
                    break;
                case "uidown":
                    Ui(Target(arg), false);
                    break;
                case "type":
                    int space = arg.IndexOf(' ');
                    var path = space < 0 ? arg : arg.Substring(0, space);
                    var text = space < 0 ? "" : arg.Substring(space + 1);
                    var field = Target(path).GetComponent<InputField>() ?? throw new InvalidOperationException(path + " has no InputField");
                    Handle(() =>
                    {
                        // The whole text arrives at once, so onValueChanged and onEndEdit each
                        // fire a single time with the final value, whereas a Unity InputField
                        // raises onValueChanged for every typed character and onEndEdit only when
                        // editing ends.
                        field.SetTextWithoutNotify(text);
                        field.onValueChanged.Invoke(field.text);
                        field.onEndEdit.Invoke(field.text);
                    });
                    Frame();
                    break;
                case "dump":
                    Dump(arg);
                    break;
                default:
                    throw new InvalidOperationException("unknown command");
            }
        }

        private static KeyCode Key(string name)
        {
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        private static GameObject Target(string path)
        {
            return GameObject.Find(path) ?? throw new InvalidOperationException(path + " not found");
        }

        private static PointerEventData Pointer(GameObject target)
        {
            return new PointerEventData(EventSystem.current)
            {
                position = Input.mousePosition,
                button = PointerEventData.InputButton.Left,
                pointerEnter = target,
                pointerPress = target,
                clickCount = 1,
                pointerCurrentRaycast = new RaycastResult { gameObject = target }
            };
        }

        private static void Handle(Action action)
        {
            UnityEngine.Scene.BeforeEvents();
            try
            {
                action();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }

        /// <summary>Pointer enter and down (button 0) on the target; with release, also up, click and exit.</summary>
        private static void Ui(GameObject target, bool release)
        {
            EventSystem.s_pointerTarget = target;
            for (var t = target.transform; t != null; t = t.parent)
            {
                var go = t.gameObject;
                Handle(() => ExecuteEvents.Execute(go, Pointer(target), ExecuteEvents.pointerEnterHandler));
            }
            Input.SetButton(0, true);
            GameObject pressed = null;
            // The pressed object comes from the target named by path, not from an EventSystem
            // raycast under the mouse as in Unity, so UI lying over the target or its
            // raycastTarget setting does not stop these events.
            Handle(() => pressed = ExecuteEvents.ExecuteHierarchy(target, Pointer(target), ExecuteEvents.pointerDownHandler));
            Frame();
            if (!release)
            {
                s_pressed = pressed ?? target;
                EventSystem.s_pointerTarget = null;
                return;
            }
            Input.SetButton(0, false);
            Handle(() => ExecuteEvents.ExecuteHierarchy(pressed ?? target, Pointer(target), ExecuteEvents.pointerUpHandler));
            if (target.activeInHierarchy)
                Handle(() => ExecuteEvents.ExecuteHierarchy(target, Pointer(target), ExecuteEvents.pointerClickHandler));
            for (var t = target.transform; t != null; t = t.parent)
            {
                var go = t.gameObject;
                Handle(() => ExecuteEvents.Execute(go, Pointer(target), ExecuteEvents.pointerExitHandler));
            }
            Frame();
            EventSystem.s_pointerTarget = null;
        }

        // ---------------------------------------------------------------- dump

        private static string V(Vector3 v)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.####}, {1:0.####}, {2:0.####})", R(v.x), R(v.y), R(v.z));
        }

        private static double R(float f)
        {
            return Math.Round(f, 4) + 0.0;
        }

        private static string C(Color c)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", c.r, c.g, c.b, c.a);
        }

        private static Transform Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var root in UnityEngine.Scene.Roots)
            {
                if (root.name != parts[0])
                    continue;
                var t = parts.Length == 1 ? root : root.Find(string.Join("/", parts.Skip(1)));
                if (t != null)
                    return t;
            }
            if (parts.Length == 1)
                return UnityEngine.Scene.Objects.FirstOrDefault(go => go.name == path)?.transform;
            return null;
        }

        private static void Dump(string path)
        {
            var sb = new StringBuilder();
            if (path.Length > 0)
            {
                var t = Find(path);
                if (t == null)
                    sb.AppendLine("dump: " + path + " not found");
                else
                    Dump(t, 0, sb);
            }
            else
            {
                foreach (var root in UnityEngine.Scene.Roots)
                    Dump(root, 0, sb);
            }
            sb.AppendLine("GL vertices: " + GL.LastFrameVertices);
            Console.Write(sb.ToString());
        }

        private static void Dump(Transform t, int depth, StringBuilder sb)
        {
            var go = t.gameObject;
            string indent = new string(' ', depth * 2);
            sb.Append(indent).Append(go.name)
                .Append(go.activeInHierarchy ? " active" : go.activeSelf ? " inactive(parent)" : " inactive")
                .Append(" layer=").Append(LayerMask.LayerToName(go.layer) is string ln && ln.Length > 0 ? ln : go.layer.ToString())
                .Append(" tag=").Append(go.tag)
                .Append(" pos=").Append(V(t.position));
            if (t.localScale != Vector3.one)
                sb.Append(" scale=").Append(V(t.localScale));
            if (t.localEulerAngles != Vector3.zero)
                sb.Append(" euler=").Append(V(t.eulerAngles));
            sb.AppendLine();
            foreach (var c in go.GetComponents<Component>())
            {
                var state = State(c);
                if (c is Transform && state.Length == 0)
                    continue;
                sb.Append(indent).Append("  - ").Append(c.GetType().Name);
                if (c is Behaviour b && !b.enabled || c is Renderer r && !r.enabled || c is Collider col && !col.enabled)
                    sb.Append(" (disabled)");
                if (state.Length > 0)
                    sb.Append(' ').Append(state);
                sb.AppendLine();
            }
            foreach (Transform child in t)
                Dump(child, depth + 1, sb);
        }

        private static string Material(Material m)
        {
            if (m == null)
                return "null";
            var tex = m.mainTexture;
            return m.name + " color=" + C(m.color) + (tex != null ? " texture=" + tex.width + "x" + tex.height : "");
        }

        private static string State(Component c)
        {
            switch (c)
            {
                case RectTransform rt:
                    return rt.sizeDelta == new Vector2(100, 100) ? "" : "size=" + V(rt.sizeDelta);
                case MeshFilter mf:
                    return mf.sharedMesh == null ? "mesh=null" : "vertices=" + mf.sharedMesh.vertexCount + " triangles=" + mf.sharedMesh.triangles.Length / 3;
                case SkinnedMeshRenderer smr:
                    return "materials=[" + string.Join("; ", smr.sharedMaterials.Select(Material)) + "]";
                case Renderer r:
                    return "materials=[" + string.Join("; ", r.sharedMaterials.Select(Material)) + "]";
                case BoxCollider box:
                    return "size=" + V(box.size) + " center=" + V(box.center);
                case MeshCollider mc:
                    return mc.sharedMesh == null ? "mesh=null" : "vertices=" + mc.sharedMesh.vertexCount + " triangles=" + mc.sharedMesh.triangles.Length / 3;
                case Camera cam:
                    return (cam.orthographic ? "orthographic size=" + cam.orthographicSize.ToString("0.###", CultureInfo.InvariantCulture) : "perspective fov=" + cam.fieldOfView.ToString("0.###", CultureInfo.InvariantCulture))
                        + " cullingMask=" + cam.cullingMask + " depth=" + cam.depth;
                case Text text:
                    return "text=\"" + text.text + "\"";
                case Toggle toggle:
                    return "isOn=" + toggle.isOn;
                case InputField input:
                    return "text=\"" + input.text + "\"";
                case Slider slider:
                    return "value=" + slider.value.ToString("0.###", CultureInfo.InvariantCulture);
                case RawImage raw:
                    return raw.texture == null ? "texture=null" : "texture=" + raw.texture.width + "x" + raw.texture.height;
                case Image image:
                    return "color=" + C(image.color);
                default:
                    return "";
            }
        }
    }
}
