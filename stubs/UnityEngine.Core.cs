// Stand-in for UnityEngine core (Object, GameObject, Component, Transform, MonoBehaviour, coroutines): written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public virtual string name { get => objName; set => objName = value ?? ""; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Equals here is plain reference equality, so a destroyed object does not Equals null,
        /// unlike Unity, where Equals follows the same destroyed-or-null check as ==.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            // Destroying a Transform here later destroys its whole GameObject (Kill forwards it),
            // whereas Unity refuses to destroy a Transform component and logs an error.
            Engine.pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original is GameObject g ? g : (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // With a null map Remap returns every value unchanged, so arrays and lists in the
                // clone are the original's own instances, while Unity's cloning gives the copy its
                // own collections.
                CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, null, map);
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
            root.name = srcGo.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.localRotation = rotation;
            if (Engine.wired && root.activeInHierarchy) Engine.RunEnable(root);
            return (T)map[original];
        }

        static bool IsUnityEventT(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>)) return true;
            return false;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, parent, src.transform is RectTransform);
            go.activeSelfField = src.activeSelf;
            map[src] = go;
            var st = src.transform; var dt = go.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localRotation = st.localRotation;
            if (st is RectTransform sr) ((RectTransform)dt).sizeDelta = sr.sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in st.children) CloneTree(child.gameObject, dt, map);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static List<FieldInfo> CopyableFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var list)) return list;
            list = new List<FieldInfo>();
            for (var ty = t; ty != null && ty != typeof(object); ty = ty.BaseType)
                foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly) list.Add(f);
            fieldCache[t] = list;
            return list;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in CopyableFields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null || map == null) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            if (v is Events.UnityEvent || (v.GetType().BaseType?.IsGenericType == true && IsUnityEventT(v.GetType())))
                return Activator.CreateInstance(v.GetType(), true); // runtime listeners are not copied
            if (v is Array arr && !arr.GetType().GetElementType().IsValueType && arr.Rank == 1)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>) && !vt.GetGenericArguments()[0].IsValueType)
            {
                var src = (IList)v;
                var copy = (IList)Activator.CreateInstance(vt);
                foreach (var e in src) copy.Add(Remap(e, map));
                return copy;
            }
            // Any other reference value, such as a plain class object or a dictionary, is shared
            // with the original, while Unity's cloning gives serializable class fields their own
            // copies.
            return v;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// No Awake or OnEnable is called on the new instance, unlike Unity.
        /// </summary>
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        [NonSerialized] Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null, false) { }
        public GameObject(string name, params Type[] components) : this(name, null, Array.IndexOf(components ?? new Type[0], typeof(RectTransform)) >= 0)
        {
            if (components == null) return;
            foreach (var t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        internal GameObject(string name, Transform parent, bool rect)
        {
            this.name = name;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            components.Add(tr);
            if (parent == null) Engine.roots.Add(this);
            else { tr.parentField = parent; parent.children.Add(tr); }
        }

        public Transform transform => tr;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (tr.parentField == null || tr.parentField.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            Engine.ActiveChanged(this, before);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var ch in tr.children)
            {
                if (!includeInactive && !ch.gameObject.activeSelf) continue;
                var r = ch.gameObject.GetComponentInChildren<T>(includeInactive);
                if (r != null) return r;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(this, l, includeInactive);
            return l.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> l, bool inc)
        {
            if (!inc && !g.activeInHierarchy) return;
            l.AddRange(g.GetComponents<T>());
            foreach (var ch in g.tr.children) Collect(ch.gameObject, l, inc);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            components.Add(c);
            if (Engine.wired && activeInHierarchy && c is Behaviour b && b.enabled) Engine.Call(b, 3);
            return c;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public T GetComponent<T>() => go != null ? go.GetComponent<T>() : default;
        public T[] GetComponents<T>() => go != null ? go.GetComponents<T>() : new T[0];
        public T GetComponentInChildren<T>() => go != null ? go.GetComponentInChildren<T>() : default;
    }

    public class Behaviour : Component
    {
        bool en = true;
        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if (value && Engine.wired && go != null && go.activeInHierarchy && !destroyed) Engine.Call(this, 3);
            }
        }
        public bool isActiveAndEnabled => en && go != null && go.activeInHierarchy && !destroyed;
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float waitLeft;
        internal bool waitingTime;
        internal Coroutine waitFor;
        internal bool done;
        internal int lastFrame;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (go == null || !go.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { lastFrame = Time.frameCount };
            co.stack.Push(routine);
            coroutines.Add(co);
            Engine.Step(this, co, false);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear();
        }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] public Vector3 localPosition;
        [NonSerialized] public Vector3 localScale = Vector3.one;
        [NonSerialized] public Quaternion localRotation = Quaternion.identity;

        internal Transform() { }

        public Transform parent { get => parentField; set => SetParent(value, true); }
        public int childCount => children.Count;

        public Vector3 position
        {
            // The parent's rotation is ignored here, so a child of a rotated parent gets another
            // world position than in Unity, which rotates the scaled local offset by the parent
            // rotation.
            get => parentField == null ? localPosition : parentField.position + Vector3.Scale(parentField.lossyScale, localPosition);
            set
            {
                if (parentField == null) { localPosition = value; return; }
                localPosition = Div(value - parentField.position, parentField.lossyScale);
            }
        }
        public Vector3 lossyScale => parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale);
        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        static float SafeDiv(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(SafeDiv(a.x, b.x), SafeDiv(a.y, b.y), SafeDiv(a.z, b.z));

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var a = p; a != null; a = a.parentField)
                if (a == this) throw new UnityException("Cannot make a transform a child of itself or its descendants");
            var wp = position; var ws = lossyScale; var wr = rotation;
            bool before = go.activeInHierarchy;
            if (parentField != null) parentField.children.Remove(this); else Engine.roots.Remove(go);
            parentField = p;
            if (p != null) p.children.Add(this); else if (!go.destroyed) Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
                rotation = wr;
            }
            Engine.ActiveChanged(go, before);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public int GetSiblingIndex() => parentField != null ? parentField.children.IndexOf(this) : Engine.roots.IndexOf(go);
        public void SetSiblingIndex(int index)
        {
            if (parentField == null)
            {
                Engine.roots.Remove(go);
                Engine.roots.Insert(Math.Max(0, Math.Min(index, Engine.roots.Count)), go);
                return;
            }
            var l = parentField.children;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        [NonSerialized] public Vector2 sizeDelta = new Vector2(100, 100);
    }

    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static bool wired;
        public static bool quitRequested;
        public static List<string> errors = new List<string>();

        public static IEnumerable<GameObject> Roots
        {
            get { foreach (var g in roots.ToArray()) if (!g.destroyed) yield return g; }
        }

        /// <summary>
        /// Only these five messages are ever sent; Awake, OnDisable, OnDestroy and FixedUpdate are
        /// never called, unlike Unity.
        /// </summary>
        static readonly string[] names = { "Start", "Update", "LateUpdate", "OnEnable", "OnApplicationQuit" };
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo[] Methods(Type t)
        {
            if (cache.TryGetValue(t, out var m)) return m;
            m = new MethodInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
                for (var ty = t; ty != null && ty != typeof(MonoBehaviour) && m[i] == null; ty = ty.BaseType)
                    m[i] = ty.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            cache[t] = m;
            return m;
        }

        // 0 Start, 1 Update, 2 LateUpdate, 3 OnEnable, 4 OnApplicationQuit
        internal static void Call(Behaviour b, int which)
        {
            if (!(b is MonoBehaviour mb)) return;
            var mi = Methods(b.GetType())[which];
            if (mi == null) return;
            try
            {
                var r = mi.Invoke(b, null);
                if (r is IEnumerator e && which == 0) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        static void CollectBehaviours(GameObject g, List<Behaviour> list, bool onlyActive)
        {
            if (g.destroyed || (onlyActive && !g.activeSelf)) return;
            foreach (var c in g.components) if (c is Behaviour b && !b.destroyed) list.Add(b);
            foreach (var ch in g.transform.children) CollectBehaviours(ch.gameObject, list, onlyActive);
        }

        static List<Behaviour> AllBehaviours(bool onlyActive)
        {
            var l = new List<Behaviour>();
            foreach (var r in roots.ToArray()) CollectBehaviours(r, l, onlyActive);
            return l;
        }

        internal static void RunEnable(GameObject g)
        {
            var l = new List<Behaviour>();
            CollectBehaviours(g, l, true);
            foreach (var b in l) if (b.isActiveAndEnabled) Call(b, 3);
        }

        internal static void ActiveChanged(GameObject g, bool before)
        {
            bool after = g.activeInHierarchy;
            if (before == after || g.destroyed) return;
            if (after) { if (wired) RunEnable(g); }
            else
            {
                var l = new List<Behaviour>();
                CollectBehaviours(g, l, false);
                foreach (var b in l) if (b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        public static void Begin()
        {
            wired = true;
            foreach (var b in AllBehaviours(true)) if (b.isActiveAndEnabled) Call(b, 3);
        }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            var snap = AllBehaviours(true);
            foreach (var b in snap)
                if (b is MonoBehaviour mb && !mb.started && b.isActiveAndEnabled) { mb.started = true; Call(b, 0); }
            foreach (var b in snap)
                if (b is MonoBehaviour mb && mb.started && b.isActiveAndEnabled) Call(b, 1);
            foreach (var b in AllBehaviours(false))
            {
                if (!(b is MonoBehaviour mb) || mb.destroyed) continue;
                foreach (var co in mb.coroutines.ToArray())
                {
                    if (co.done || co.lastFrame == Time.frameCount) continue;
                    if (mb.destroyed || !mb.gameObject.activeInHierarchy) break;
                    Step(mb, co, true);
                }
            }
            foreach (var b in snap)
                if (b is MonoBehaviour mb && mb.started && b.isActiveAndEnabled) Call(b, 2);
            var pend = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in pend) Kill(o);
            Input.EndFrame();
        }

        internal static void Step(MonoBehaviour mb, Coroutine co, bool newFrame)
        {
            co.lastFrame = Time.frameCount;
            if (newFrame)
            {
                if (co.waitFor != null) { if (!co.waitFor.done) return; co.waitFor = null; }
                if (co.waitingTime)
                {
                    co.waitLeft -= Time.deltaTime;
                    if (co.waitLeft > 1e-5f) return;
                    co.waitingTime = false;
                }
            }
            try
            {
                while (co.stack.Count > 0 && !co.done)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    var y = top.Current;
                    if (y is IEnumerator e) { co.stack.Push(e); continue; }
                    if (y is Coroutine c) { if (c.done) continue; co.waitFor = c; return; }
                    if (y is WaitForSeconds w) { co.waitingTime = true; co.waitLeft = w.seconds; return; }
                    return;
                }
            }
            catch (Exception ex) { Debug.LogException(ex); }
            co.done = true;
            mb.coroutines.Remove(co);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var t = g.transform;
                if (t.parentField != null) t.parentField.children.Remove(t); else roots.Remove(g);
                MarkDestroyed(g);
            }
            else if (o is Transform tr) Kill(tr.gameObject);
            else if (o is Component c)
            {
                c.gameObject?.components.Remove(c);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components)
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.destroyed = true;
            }
            foreach (var ch in g.transform.children) MarkDestroyed(ch.gameObject);
        }

        public static void Quit()
        {
            foreach (var b in AllBehaviours(false)) Call(b, 4);
            quitRequested = true;
        }

        public static void Reset()
        {
            roots = new List<GameObject>();
            pendingDestroy = new List<Object>();
            wired = false;
            quitRequested = false;
            errors = new List<string>();
            Time.ResetClock();
            Input.ResetAll();
            Camera.main = null;
            EventSystems.EventSystem.current = new EventSystems.EventSystem();
            global::Localization.LocalizationService.Instance.ForgetLabels();
            Steamworks.SteamUserStats.ResetAllStats(true);
        }
    }
}
