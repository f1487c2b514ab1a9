/*
 * Drives a scripted play session. The constructor resets the engine, points persistent data at the
 * save directory, centres the mouse, builds the scene, starts the engine and runs one frame. Run
 * parses each command line and simulates the matching input: it sets Input and EventSystem state,
 * sends handler calls up the hierarchy and advances fixed frames through Frame. The focused input
 * field is shared state. Any pointer action on another object, a drag or the end of typing ends
 * that field's edit first. Once the engine requests quit, or a quit command arrives, ended is set
 * and no further frames run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Unity's part: builds the scene, runs the player loop and turns typed commands into the clicks,
    /// keys, drags and waits that Unity would deliver.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Every Frame advances the engine by exactly this step, so all timing happens in steps of
        /// about 33 ms and Wait(1) runs 30 frames.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public Scene scene;
        public TextWriter output;
        /// <summary>
        /// Set once the engine has quit. After that Frame does nothing and Run returns false.
        /// </summary>
        public bool ended;

        public Game(string saveDir, TextWriter output)
        {
            this.output = output;
            // The reset comes before anything is created, so this Game starts from empty engine
            // state.
            Engine.Reset();
            // This is assigned before the scene is built, so components created during Build
            // already see saveDir.
            Application.persistentDataPath = saveDir;
            Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            scene = Scene.Build(Path.Combine(AppContext.BaseDirectory, "Data"));
            // The engine begins only after the whole scene exists. The first frame then runs
            // start-up code before any command is read.
            Engine.Begin();
            Frame();
        }

        public void Frame()
        {
            if (ended) return;
            Engine.Frame(FrameTime);
            // Checked after every frame, so a quit requested from game code, such as a quit
            // button, also ends the session.
            if (Engine.quitRequested)
            {
                Engine.Quit();
                ended = true;
            }
        }

        public void Wait(float seconds)
        {
            // The 0.0001 margin absorbs float drift in t. After 30 steps of 1/30, t may land just
            // under 1, and without the margin Wait(1) could run a 31st frame. Wait(0) runs no
            // frames, and the loop stops early once the game ends.
            for (float t = 0; t < seconds - 0.0001f && !ended; t += FrameTime) Frame();
        }

        /// <summary>Runs one command line; returns false once the game has ended.</summary>
        public bool Run(string line)
        {
            // Empty entries are removed, so repeated spaces never yield empty arguments. Text
            // arguments are rejoined with single spaces, so "type X a  b" types "a b".
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # do nothing and run no frame.
            if (a.Length == 0 || a[0].StartsWith("#")) return !ended;
            switch (a[0])
            {
                // A missing argument throws IndexOutOfRangeException and a bad number throws
                // FormatException, both before any frame runs. The caller reports these.
                case "wait": Wait(Num(a[1])); break;
                // Key names are matched ignoring case, for example "key escape".
                case "key": Input.PressKey(Enum.Parse<KeyCode>(a[1], true)); Frame(); break;
                case "click": Click(Find(a[1])); break;
                case "press": Press(Find(a[1]), Num(a[2])); break;
                case "drag": Drag(Find(a[1]), Find(a[2])); break;
                case "type": Type(Find(a[1]), string.Join(" ", a.Skip(2))); break;
                case "clickat": ClickAt(Find(a[1])); break;
                // Only moves the pointer. No frame runs until the next command.
                case "mouse": Input.mousePosition = new Vector3(Num(a[1]), Num(a[2]), 0); break;
                case "rdrag": RightDrag(Num(a[1]), Num(a[2])); break;
                case "set": Set(Find(a[1]), a[2], string.Join(" ", a.Skip(3))); break;
                case "show": output.Write(Show(Find(a[1]))); break;
                // Quits at most once, so a second quit does nothing.
                case "quit": if (!ended) { Engine.Quit(); ended = true; } break;
                default: throw new ArgumentException("unknown command: " + a[0]);
            }
            return !ended;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same under every system locale.
        /// </summary>
        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>An object by its scene name, or name/i/j for the i-th child's j-th child.</summary>
        public GameObject Find(string path)
        {
            // The first segment is searched depth-first through Engine.Roots in order, and the
            // first match wins when names repeat. Each later segment is a child index: "Shop/2" is
            // the third child of the first object named Shop. An index past the last child gives
            // null and the throw below, and a non-numeric segment throws from int.Parse.
            string[] parts = path.Split('/');
            Transform t = null;
            foreach (GameObject root in Engine.Roots)
            {
                t = FindByName(root.transform, parts[0]);
                if (t) break;
            }
            for (int i = 1; t && i < parts.Length; i++)
            {
                int index = int.Parse(parts[i]);
                t = index < t.childCount ? t.GetChild(index) : null;
            }
            if (!t) throw new ArgumentException("no object " + path);
            return t.gameObject;
        }

        static Transform FindByName(Transform t, string name)
        {
            // Pre-order search: a node is checked before its children, so a parent shadows a child
            // with the same name.
            if (t.gameObject.name == name) return t;
            foreach (Transform child in t)
            {
                Transform found = FindByName(child, name);
                if (found) return found;
            }
            return null;
        }

        bool Clickable(GameObject go)
        {
            // An inactive target is reported on standard error and the action is skipped without
            // throwing, so a script keeps running.
            if (go.activeInHierarchy) return true;
            Console.Error.WriteLine("not active: " + go.name);
            return false;
        }

        static void Dispatch<T>(GameObject go, Action<T> call) where T : class
        {
            // Like Unity's event system, the event goes to the nearest object up the hierarchy that
            // handles it.
            for (Transform t = go.transform; t; t = t.parent)
            {
                // All components of the handler type on the first object that has any receive the
                // call.
                T[] handlers = t.GetComponents<T>();
                if (handlers.Length == 0) continue;
                foreach (T h in handlers)
                {
                    try { call(h); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                // Stops at the first level with handlers, so parents further up never get the
                // event.
                return;
            }
        }

        PointerEventData Pointer(GameObject go)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            // Events report the object's transform position, the same point PointerDown puts the
            // mouse at.
            data.position = go.transform.position;
            return data;
        }

        TMP_InputField focused;

        void Unfocus(GameObject clicked)
        {
            // Nothing happens when no field is focused, or when the new click lands on the focused
            // field itself.
            if (focused && (!clicked || focused.gameObject != clicked))
            {
                TMP_InputField field = focused;
                // focused is cleared before the callbacks run, so a handler that reaches Unfocus
                // again cannot end the same edit twice.
                focused = null;
                field.DeactivateInputField();
                // Passes the field's current text, as leaving the field would.
                Invoke(() => field.onEndEdit.Invoke(field.text));
            }
        }

        static void Invoke(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        void PointerDown(GameObject go)
        {
            Unfocus(go);
            // Marks the pointer as over UI for this press, so per-frame code sees a UI click
            // rather than a world click.
            EventSystem.current.pointerOverUI = true;
            Input.mousePosition = go.transform.position;
            Input.SetMouseButton(0, true);
            PointerEventData data = Pointer(go);
            Dispatch<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            Dispatch<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            // One frame with the button held runs between down and up, so per-frame code sees the
            // press.
            Frame();
        }

        void PointerUp(GameObject go, bool click)
        {
            Input.SetMouseButton(0, false);
            PointerEventData data = Pointer(go);
            Dispatch<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            if (click)
            {
                Dispatch<IPointerClickHandler>(go, h => h.OnPointerClick(data));
                // Clicking an input field focuses it. A later click elsewhere, a drag or the end
                // of typing then ends its edit through Unfocus.
                TMP_InputField field = go.GetComponent<TMP_InputField>();
                if (field)
                {
                    field.ActivateInputField();
                    focused = field;
                }
            }
            Dispatch<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            Frame();
            // Cleared only after the frame, so that frame still sees the pointer over UI.
            EventSystem.current.pointerOverUI = false;
        }

        public void Click(GameObject go)
        {
            if (!Clickable(go)) return;
            PointerDown(go);
            PointerUp(go, true);
        }

        /// <summary>
        /// The button is held for the given seconds and no click is sent on release, so
        /// hold-to-repeat handlers see elapsed time.
        /// </summary>
        public void Press(GameObject go, float seconds)
        {
            if (!Clickable(go)) return;
            PointerDown(go);
            Wait(seconds);
            PointerUp(go, false);
        }

        /// <summary>
        /// Runs three frames: begin drag; move and enter the target; drop, end and exit. Drag
        /// events go to the source and drop and enter events go to the target. Input.mousePosition
        /// is never moved, only the event position.
        /// </summary>
        public void Drag(GameObject from, GameObject to)
        {
            if (!Clickable(from) || !Clickable(to)) return;
            Unfocus(null);
            EventSystem.current.pointerOverUI = true;
            PointerEventData data = Pointer(from);
            data.pointerDrag = from;
            Dispatch<IBeginDragHandler>(from, h => h.OnBeginDrag(data));
            Frame();
            data.position = to.transform.position;
            Dispatch<IDragHandler>(from, h => h.OnDrag(data));
            Dispatch<IPointerEnterHandler>(to, h => h.OnPointerEnter(data));
            Frame();
            Dispatch<IDropHandler>(to, h => h.OnDrop(data));
            Dispatch<IEndDragHandler>(from, h => h.OnEndDrag(data));
            Dispatch<IPointerExitHandler>(to, h => h.OnPointerExit(data));
            Frame();
            EventSystem.current.pointerOverUI = false;
        }

        public void Type(GameObject go, string text)
        {
            TMP_InputField field = go.GetComponent<TMP_InputField>();
            // Does nothing when the object has no input field, and reports inactive objects like a
            // click.
            if (!Clickable(go) || !field) return;
            field.ActivateInputField();
            focused = field;
            // The field selects all on focus, so typing replaces its text.
            field.text = "";
            foreach (char c in text)
            {
                KeyCode key;
                // Digits map onto Alpha0 through Alpha9, so '7' gives Alpha0 + 7, which is Alpha7.
                // Letters parse to their KeyCode ignoring case. Characters that parse to no key
                // name, such as a space, press no key but are still typed.
                if (char.IsDigit(c)) key = KeyCode.Alpha0 + (c - '0');
                else if (!Enum.TryParse(c.ToString(), true, out key)) key = KeyCode.None;
                field.text += c;
                // Fires once per character with the text so far, so typing "12" reports "1" and
                // then "12", with a frame after each.
                Invoke(() => field.onValueChanged.Invoke(field.text));
                if (key != KeyCode.None) Input.PressKey(key);
                Frame();
            }
            // Ends the edit once all text is in, which fires onEndEdit a single time with the full
            // text.
            Unfocus(null);
            Frame();
        }

        public void ClickAt(GameObject go)
        {
            Unfocus(null);
            // A world click: the pointer is not over UI and is placed where the camera projects
            // the object. Two frames separate the press from the release.
            EventSystem.current.pointerOverUI = false;
            Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
            Input.SetMouseButton(0, true);
            Frame();
            Input.SetMouseButton(0, false);
            Frame();
        }

        public void RightDrag(float dx, float dy)
        {
            Input.SetMouseButton(1, true);
            Frame();
            // The axes are set only for the middle frame, while the right button is held.
            Input.SetAxis("Mouse X", dx);
            Input.SetAxis("Mouse Y", dy);
            Frame();
            Input.SetMouseButton(1, false);
            Frame();
        }

        public void Set(GameObject go, string member, string value)
        {
            // member takes the form "ComponentType.field", matched to the first component whose
            // type name is equal. GetField finds only public instance fields. A missing component
            // throws from First, and an unknown field leaves f null so the next line throws.
            string[] parts = member.Split('.');
            Component c = go.GetComponents<Component>().First(x => x.GetType().Name == parts[0]);
            FieldInfo f = c.GetType().GetField(parts[1]);
            // Enum names are matched with case intact. Other values go through Convert.ChangeType
            // with the invariant culture, so "2.5" works for a float field.
            object v = f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value) : Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture);
            f.SetValue(c, v);
        }

        public string Show(GameObject go)
        {
            StringWriter w = new StringWriter();
            Show(go.transform, 0, w);
            return w.ToString();
        }

        static void Show(Transform t, int depth, StringWriter w)
        {
            GameObject go = t.gameObject;
            // Each depth adds two spaces. "[off]" reflects the object's own active flag, so
            // children of an inactive object print without it.
            w.Write(new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " [off]"));
            TMP_Text label = go.GetComponent<TMP_Text>();
            if (label) w.Write(" \"" + label.text + "\"");
            TMP_InputField field = go.GetComponent<TMP_InputField>();
            if (field) w.Write(" [" + field.text + "]");
            Image image = go.GetComponent<Image>();
            if (image && image.sprite) w.Write(" sprite=" + image.sprite.name);
            // The fill amount appears only when below 1, at two decimals, for example "
            // fill=0.40".
            if (image && image.fillAmount < 1) w.Write(" fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            // Only non-UI objects report a world position.
            if (!go.GetComponent<RectTransform>()) w.Write(" at " + t.position);
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if (sr && sr.sprite) w.Write(" sprite=" + sr.sprite.name);
            w.WriteLine();
            // Recurses into every child, inactive ones included.
            foreach (Transform child in t) Show(child, depth + 1, w);
        }
    }
}
