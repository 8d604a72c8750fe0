// Stand-in for the engine's core (UnityEngine): objects, components and their hierarchy, Instantiate and Destroy, the MonoBehaviour messages, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None, InstanceID }
    public enum FindObjectsInactive { Exclude, Include }

    public class Object
    {
        static int nextId = 1;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] readonly int instanceId = nextId++;
        string objectName = "";

        /// <summary>
        /// The name stays readable after Destroy in this stub, unlike Unity, which throws
        /// MissingReferenceException when the name of a destroyed object is read.
        /// </summary>
        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => name;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, !worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Cloner.Clone(original, null, false);
            Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = (T)Cloner.Clone(original, parent, false);
            Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0f) EngineLoop.delayedDestroys.Add((obj, Time.time + t));
            else if (!EngineLoop.destroyQueue.Contains(obj)) EngineLoop.destroyQueue.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Transform root = go.transform;
            while (root.parent != null) root = root.parent;
            root.gameObject.sceneHandle = Scene.DontDestroyHandle;
        }

        public static T FindFirstObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => FindFirstObjectByType<T>();
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => FindObjectsByType<T>(FindObjectsInactive.Exclude, sortMode);
        /// <summary>
        /// sortMode is ignored here, so results come in the order AllGameObjects yields them; Unity
        /// sorts them by instance ID when FindObjectsSortMode.InstanceID is passed.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsInactive inactive, FindObjectsSortMode sortMode) where T : Object
        {
            var found = new List<T>();
            foreach (var go in EngineLoop.AllGameObjects())
            {
                if (inactive == FindObjectsInactive.Exclude && !go.activeInHierarchy) continue;
                if (go is T tg) found.Add(tg);
                foreach (var c in go.components) if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal int sceneHandle;
        [NonSerialized] Transform cachedTransform;
        bool active = true;
        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws when a tag is set that
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneHandle = SceneManager.activeHandle;
            bool rect = components != null && components.Contains(typeof(RectTransform));
            var t = rect ? new RectTransform() : new Transform();
            Attach(t);
            EngineLoop.AddRoot(this);
            if (components != null)
                foreach (var type in components)
                    if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }
        internal GameObject(bool clone) { }
        internal void SetActiveSilently(bool value) => active = value;

        internal void Attach(Component c)
        {
            c.owner = this;
            if (c is Transform t) { cachedTransform = t; components.Insert(0, t); }
            else components.Add(c);
        }

        public GameObject gameObject => this;
        public Transform transform => cachedTransform;
        public Scene scene => new Scene(sceneHandle);
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) EngineLoop.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(cachedTransform is RectTransform))
            {
                var rt = new RectTransform();
                rt.CopyFrom(cachedTransform);
                components.Remove(cachedTransform);
                Attach(rt);
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Serialization.FillEmpty(c);
            Attach(c);
            if (activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        public override string name { get => owner?.name; set { if (owner != null) owner.name = value; } }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.tag == t;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => owner.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => owner.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => owner.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && owner != null && owner.activeInHierarchy && mb.awoken)
                    EngineLoop.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy;
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string methodName;
        internal object waitingFor;
        internal float resumeAt;
        internal int lastFrame;
        internal bool finished;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnableSent;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<(string method, float at)> invokes = new List<(string, float)>();

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started on {GetType().Name}"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (var c in coroutines.Where(c => c.methodName == methodName)) c.finished = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.finished = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.Where(c => c.stack.Contains(routine))) c.finished = true; }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.finished = true; }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking(string methodName) => invokes.Any(i => i.method == methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            Serialization.FillEmpty(so);
            EngineLoop.Send(so, "Awake");
            EngineLoop.Send(so, "OnEnable");
            return so;
        }
    }

    public class YieldInstruction { }
    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting => false;
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }

    public static class Debug
    {
        /// <summary>
        /// These print to the standard output and error streams and take no context object, while
        /// Unity sends them to its console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    // The engine's serialization rules, as the loader applies them to components and assets.
    static class Serialization
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (f.DeclaringType.Assembly == engine) return true;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        // A null serialized field of a List, an array or a [Serializable] class gets an empty instance.
        internal static void FillEmpty(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == engine || !IsSerialized(f)) continue;
                var t = f.FieldType;
                var current = f.GetValue(target);
                if (current != null)
                {
                    if (!t.IsValueType && !t.IsArray && !t.IsGenericType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)) FillEmpty(current, depth + 1);
                    continue;
                }
                if (t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                object value;
                if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) continue;
                else
                {
                    value = Activator.CreateInstance(t, true);
                    if (!t.IsGenericType) FillEmpty(value, depth + 1);
                }
                f.SetValue(target, value);
            }
        }
    }

    // Object.Instantiate: clones a GameObject tree with its components; references inside the tree point at the clones.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool keepLocal)
        {
            if (original is ScriptableObject so)
            {
                var map0 = new Dictionary<object, object>();
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                map0[so] = copy;
                CopyFields(so, copy, map0);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneObject(source, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.name = source.name + "(Clone)";
            EngineLoop.RemoveRoot(root);
            EngineLoop.AddRoot(root);
            if (parent != null)
            {
                var lp = source.transform.localPosition; var lr = source.transform.localRotation; var ls = source.transform.localScale;
                if (keepLocal)
                {
                    root.transform.SetParent(parent, false);
                    root.transform.localPosition = lp; root.transform.localRotation = lr; root.transform.localScale = ls;
                }
                else
                {
                    var wp = source.transform.position;
                    root.transform.SetParent(parent, false);
                    root.transform.position = wp;
                }
            }
            else root.transform.position = source.transform.position;
            if (root.activeInHierarchy) EngineLoop.AwakenTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(true) { name = source.name, tag = source.tag, layer = source.layer };
            go.sceneHandle = SceneManager.activeHandle;
            map[source] = go;
            foreach (var c in source.components)
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            if (!source.activeSelf) go.SetActiveSilently(false);
            foreach (var child in source.transform.children.ToList())
            {
                var childCopy = CloneObject(child.gameObject, map, pairs);
                childCopy.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Serialization.Fields(from.GetType()))
            {
                if (!Serialization.IsSerialized(f)) continue;
                f.SetValue(to, Copy(f.GetValue(from), map));
            }
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Object) return value;
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (var one in d.GetInvocationList())
                {
                    var target = one.Target is Object o && map.TryGetValue(o, out var nt) ? nt : one.Target;
                    var rebound = ReferenceEquals(target, one.Target) || one.Method.IsStatic ? one : Delegate.CreateDelegate(one.GetType(), target, one.Method);
                    result = Delegate.Combine(result, rebound);
                }
                return result;
            }
            if (t.IsValueType) return value;
            if (value is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[value] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (var item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return value;
            var obj = Activator.CreateInstance(t, true);
            // The map gives two fields that share one plain serializable object a single shared
            // copy in the clone. Unity copies such objects by value, so without SerializeReference
            // each field would get its own copy.
            map[value] = obj;
            CopyFields(value, obj, map);
            return obj;
        }
    }
}
