/*
 * Reads commands one line at a time, splits each line on spaces and dispatches on the first word.
 * Each action then drives the engine: it presses a button, moves a simulated pointer, calls a
 * method or sets a field through reflection, or prints text, and runs frames through EngineLoop.
 * After each handled line it prints any exceptions EngineLoop collected since the last report, and
 * the new scene name if the active scene changed. Objects are found by name paths from root
 * objects. Four kinds of input error are printed with a leading "!" and the run goes on.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The typed commands a player gives, one a line: click PATH, drag PATH X Y, wait SECONDS,
    /// show [PATH], prefs, menu PATH METHOD, quit. A PATH is object names from a root, joined by '/'.
    /// </summary>
    public class Commands
    {
        private readonly TextWriter output;
        /// <summary>
        /// Index into EngineLoop.Exceptions of the first entry not yet printed; it only grows, so
        /// each collected exception is printed once.
        /// </summary>
        private int exceptionsSeen;
        /// <summary>
        /// Active scene name as of the last handled line, first taken when this object is
        /// constructed; a difference from it prints a "-- scene" line.
        /// </summary>
        private string scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        public Commands(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Runs every line of input; false once `quit` is read.</summary>
        public void RunAll(TextReader input)
        {
            string line;
            // Stops at the end of input (ReadLine gives null) or as soon as Run returns false.
            while ((line = input.ReadLine()) != null && Run(line)) { }
        }

        public bool Run(string line)
        {
            // Runs of spaces collapse, so a path cannot contain a space; it would be split into
            // two words.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank and "#" lines return early, skipping the exception and scene reports.
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            try
            {
                switch (words[0])
                {
                    case "quit":
                        // Returns before the reports below, so nothing more is printed for this
                        // line.
                        return false;
                    case "wait":
                        // InvariantCulture makes "0.5" parse the same under any locale; a missing
                        // number throws IndexOutOfRangeException, which is caught below.
                        EngineLoop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    case "click":
                        Click(Need(words, 1));
                        break;
                    case "drag":
                        Drag(Need(words, 1), Num(words, 2), Num(words, 3));
                        break;
                    case "show":
                        Show(words.Length > 1 ? Need(words, 1) : null);
                        break;
                    case "prefs":
                        // Ordinal ordering gives a fixed order, with uppercase keys before
                        // lowercase ones.
                        foreach (var kv in PlayerPrefs.All.OrderBy(kv => kv.Key, StringComparer.Ordinal))
                            output.WriteLine(kv.Key + " = " + kv.Value);
                        break;
                    case "menu":
                        // The remaining words are rejoined, so "menu X Speed 2" passes "Speed 2",
                        // which Menu treats as a field and a value.
                        Menu(Need(words, 1), words.Length > 2 ? string.Join(" ", words.Skip(2)) : "");
                        break;
                    default:
                        output.WriteLine("! unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is InvalidCastException)
            {
                output.WriteLine("! " + e.Message);
            }
            // Also runs after a caught error, so engine exceptions raised before the failure are
            // still shown.
            ReportExceptions();
            string now = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            if (now != scene) output.WriteLine("-- scene " + now);
            scene = now;
            return !EngineLoop.QuitRequested;
        }

        private static float Num(string[] words, int i) { return float.Parse(words[i], System.Globalization.CultureInfo.InvariantCulture); }

        private static GameObject Need(string[] words, int i)
        {
            // With no path word the message names the command, e.g. "click needs a path".
            if (words.Length <= i) throw new ArgumentException(words[0] + " needs a path");
            GameObject go = Find(words[i]);
            if (go == null) throw new ArgumentException("no object at " + words[i]);
            return go;
        }

        /// <summary>The object at a path of names from a root of the open scenes (active roots first).</summary>
        public static GameObject Find(string path)
        {
            // Outer slashes are trimmed, so "/Canvas/Top/" resolves like "Canvas/Top".
            string[] parts = path.Trim('/').Split('/');
            // Active roots are tried first, and the sort is stable; a root with the same name that
            // is inactive is used only when no active root resolves the path.
            foreach (GameObject root in EngineLoop.AllObjects().Where(g => g.transform.parent == null).OrderBy(g => g.activeSelf ? 0 : 1))
            {
                if (root.name != parts[0]) continue;
                // The rest of the path is resolved from the root: "Canvas/Top/PauseButton" finds
                // root "Canvas", then "Top/PauseButton" below it.
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static string PathOf(Transform t)
        {
            // Builds the same slash-joined form that Find accepts, working upward to the root.
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        private void Click(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button == null) throw new ArgumentException(PathOf(go.transform) + " has no button");
            // This only warns; the press below still happens.
            if (!button.isActiveAndEnabled || !button.interactable)
                output.WriteLine("! " + PathOf(go.transform) + " is not clickable now");
            button.Press();
            EngineLoop.RunFrame();
        }

        /// <summary>A finger pressed on the object (where it is on the screen), moved over a few frames to the screen point X Y, and lifted.</summary>
        private void Drag(GameObject go, float x, float y)
        {
            Camera cam = Camera.main;
            // A UI object's position is already in screen pixels (overlay canvas).
            Vector3 start = cam != null && go.GetComponent<RectTransform>() == null ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
            // Rejects start points outside the screen's pixel bounds.
            if (start.x < 0f || start.x > Screen.width || start.y < 0f || start.y > Screen.height) throw new ArgumentException(PathOf(go.transform) + " is off the screen");
            Input.SetPointer(start, true);
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) EngineLoop.Send(mb, "OnMouseDown");
            EngineLoop.RunFrame();
            const int steps = 10;
            for (int i = 1; i <= steps; i++)
            {
                // Ten equal steps. From (100,200) to (1100,200), step 1 is at (200,200) and step
                // 10 lands exactly on the target.
                Input.SetPointer(Vector3.Lerp(start, new Vector3(x, y, 0f), i / (float)steps), true);
                // The Unity object test skips the messages if the object was destroyed during the
                // drag.
                if (go) foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) EngineLoop.Send(mb, "OnMouseDrag");
                EngineLoop.RunFrame();
            }
            Input.SetPointer(new Vector3(x, y, 0f), false);
            if (go) foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) EngineLoop.Send(mb, "OnMouseUp");
            EngineLoop.RunFrame();
        }

        private void Show(GameObject under)
        {
            var roots = under != null ? new[] { under } : EngineLoop.AllObjects().Where(g => g.transform.parent == null).ToArray();
            foreach (GameObject root in roots)
            {
                // Collects every component under the root, skipping inactive children as Unity
                // does by default.
                foreach (Component c in root.GetComponentsInChildren<Component>())
                {
                    string text = c is TMP_Text tmp ? tmp.text : c is Text ui ? ui.text : null;
                    // Disabled text components are skipped; newlines become spaces so each text
                    // fits on one output line.
                    if (!string.IsNullOrEmpty(text) && ((Behaviour)c).enabled)
                        output.WriteLine(PathOf(c.transform) + ": " + text.Replace("\n", " "));
                }
            }
        }

        /// <summary>
        /// Calls a method marked [ContextMenu] or [Button] on the object, by its name or menu text;
        /// or, given "FIELD VALUE", sets that public field as the inspector does and runs its
        /// [OnValueChanged] method.
        /// </summary>
        private void Menu(GameObject go, string name)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                // Non-public methods count too; the first match found ends the search.
                foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var menu = m.GetCustomAttribute<ContextMenu>();
                    var button = m.GetCustomAttribute<NaughtyAttributes.ButtonAttribute>();
                    // Only methods without parameters that carry one of the two attributes
                    // qualify.
                    if ((menu == null && button == null) || m.GetParameters().Length != 0) continue;
                    if (m.Name != name && (menu == null || menu.menuItem != name) && (button == null || button.Text != name)) continue;
                    try
                    {
                        m.Invoke(mb, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        // An exception thrown inside the called method is stored for
                        // ReportExceptions rather than escaping; the frame below still runs.
                        EngineLoop.Exceptions.Add(e.InnerException);
                    }
                    EngineLoop.RunFrame();
                    return;
                }
            }
            // Reached only when no method matched; the text is then read as "FIELD VALUE".
            string[] edit = name.Split(' ');
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                // Exactly two words are needed, and the lookup sees public fields only.
                FieldInfo f = edit.Length == 2 ? mb.GetType().GetField(edit[0]) : null;
                if (f == null) continue;
                // Enums parse by name, colours through ColorOf, and anything else through Convert.
                // For example, "Speed 2.5" on a float field sets 2.5f.
                f.SetValue(mb, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, edit[1]) : f.FieldType == typeof(Color) ? ColorOf(edit[1]) : Convert.ChangeType(edit[1], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                var changed = f.GetCustomAttribute<NaughtyAttributes.OnValueChangedAttribute>();
                if (changed != null) mb.GetType().GetMethod(changed.CallbackName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(mb, null);
                EngineLoop.RunFrame();
                return;
            }
            // No method and no field matched on any component.
            throw new ArgumentException("no menu item " + name + " on " + PathOf(go.transform));
        }

        /// <summary>A colour written r,g,b,a (each 0 to 1), as the inspector takes one.</summary>
        private static Color ColorOf(string value)
        {
            // Fewer than four parts throws IndexOutOfRangeException, which Run catches; "1,0,0,1"
            // gives opaque red.
            float[] c = value.Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Color(c[0], c[1], c[2], c[3]);
        }

        private void ReportExceptions()
        {
            for (; exceptionsSeen < EngineLoop.Exceptions.Count; exceptionsSeen++)
            {
                Exception e = EngineLoop.Exceptions[exceptionsSeen];
                // Only the first stack-trace line is shown, trimmed; a null trace leaves just the
                // type and message.
                output.WriteLine("! " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
            }
        }
    }
}
