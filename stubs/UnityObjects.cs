// Stand-in for Unity's object model (Object, GameObject, Component, MonoBehaviour, Transform, RectTransform)
// and for the player loop that a Unity build runs: Engine is what the host calls to step frames and build scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other is Object o && this == o);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        // takes effect at the end of the current frame
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static GameObject Instantiate(GameObject original, Transform parent, bool instantiateInWorldSpace)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = cloneTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from) copyFields(from, (Component)pair.Value, map);
            }
            if (parent) copy.transform.SetParent(parent, instantiateInWorldSpace);
            copy.awakeTree();
            return copy;
        }

        static GameObject cloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            map[original] = copy;
            Transform to = copy.transform;
            map[original.transform] = to;
            foreach (var component in original.components)
            {
                if (component is Transform) continue;
                var made = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.attach(made);
                map[component] = made;
            }
            foreach (var child in original.transform.children)
            {
                var childCopy = cloneTree(child.gameObject, map);
                childCopy.transform.SetParent(to, false);
            }
            return copy;
        }

        // serialized fields: public or [SerializeField], of the kinds Unity serializes
        static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!serializable(field.FieldType)) continue;
                    field.SetValue(to, copyValue(field.GetValue(from), map));
                }
            }
        }

        static bool serializable(Type t)
        {
            if (t.IsArray) return serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return serializable(t.GetGenericArguments()[0]);
            // Unlike Unity, fields whose type is a custom [Serializable] class or struct are not
            // copied by Instantiate, so in the clone they keep what the constructor gave them.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Color) || t == typeof(Vector2) || t == typeof(Vector3)
                || t == typeof(Quaternion) || t == typeof(Rect) || typeof(Object).IsAssignableFrom(t);
        }

        static object copyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(copyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(copyValue(item, map));
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity's new GameObject gets a plain
            // Transform.
            attach(new RectTransform());
            Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void attach(Component component)
        {
            component.gameObjectField = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            attach(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour) behaviour.awake();
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var component in components)
            {
                if (type.IsInstanceOfType(component) && component) return component;
            }
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy) awakeTree();
        }

        internal void awakeTree()
        {
            if (!activeInHierarchy) return;
            foreach (var component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour) behaviour.awake();
            }
            foreach (var child in transform.children.ToArray()) child.gameObject.awakeTree();
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;
        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField.transform;
        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class Coroutine { }
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void awake()
        {
            if (awoken) return;
            awoken = true;
            Engine.call(this, "Awake");
        }

        // runs to the first yield at once, then one step a frame
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Whatever is yielded, WaitForEndOfFrame or a nested routine included, counts as one
            // frame() step; Unity would resume after WaitForEndOfFrame later in the same frame and
            // would wait for a nested routine to finish.
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
            return new Coroutine();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentField; set => SetParent(value); }
        public Transform root => parentField == null ? this : parentField.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// position can only be read here, while Unity also lets it be set.
        /// </summary>
        public Vector3 position { get => parentField == null ? localPosition : parentField.TransformPoint(localPosition); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            float worldAngle = angle();
            Vector3 worldScale = scale();
            if (parentField != null) parentField.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                localPosition = newParent == null ? world : newParent.InverseTransformPoint(world);
                localRotation = Quaternion.Euler(0, 0, worldAngle - (newParent == null ? 0 : newParent.angle()));
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.scale();
                localScale = new Vector3(divide(worldScale.x, parentScale.x), divide(worldScale.y, parentScale.y), divide(worldScale.z, parentScale.z));
            }
        }

        public void SetAsLastSibling()
        {
            // A root keeps its place among the roots, so unlike Unity it is not moved to be drawn
            // last.
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Add(this);
        }

        float angle() => localRotation.eulerAngles.z + (parentField == null ? 0 : parentField.angle());
        Vector3 scale()
        {
            Vector3 up = parentField == null ? Vector3.one : parentField.scale();
            return new Vector3(localScale.x * up.x, localScale.y * up.y, localScale.z * up.z);
        }
        static float divide(float a, float b) => b == 0 ? 0 : a / b;

        // from this transform's space to world space: scale, turn about z, move, then the parent's turn
        public Vector3 TransformPoint(Vector3 point)
        {
            var scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            double radians = localRotation.eulerAngles.z * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            var local = new Vector3(scaled.x * cos - scaled.y * sin, scaled.x * sin + scaled.y * cos, scaled.z) + localPosition;
            return parentField == null ? local : parentField.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = (parentField == null ? point : parentField.InverseTransformPoint(point)) - localPosition;
            double radians = -localRotation.eulerAngles.z * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Vector3((inParent.x * cos - inParent.y * sin) / localScale.x, (inParent.x * sin + inParent.y * cos) / localScale.y, inParent.z / localScale.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// The size is sizeDelta alone: the anchors that Unity adds to it do not exist here.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
            => rect.rect.Contains(rect.InverseTransformPoint(screenPoint));
    }

    // The player loop: what a Unity build does between frames, stepped by the host.
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        // scene name → what builds it, registered by the host
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Start for new active behaviours, Update for each active one, coroutines step, then this frame's Destroys
        public static void frame()
        {
            // Only Awake, Start and Update are ever called, never OnEnable, OnDisable, OnDestroy,
            // LateUpdate or FixedUpdate as in Unity.
            foreach (var behaviour in behaviours())
            {
                if (behaviour.started || !behaviour.gameObject.activeInHierarchy || !behaviour) continue;
                behaviour.started = true;
                call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours())
            {
                if (behaviour.started && behaviour && behaviour.gameObject.activeInHierarchy) call(behaviour, "Update");
            }
            foreach (var running in coroutines.ToArray())
            {
                if (!running.owner) { coroutines.Remove(running); continue; }
                // A coroutine of an inactive object is only paused and goes on once the object is
                // active again, whereas Unity stops it for good when the object is deactivated.
                if (!running.owner.gameObject.activeInHierarchy) continue;
                if (!running.routine.MoveNext()) coroutines.Remove(running);
            }
            while (destroyQueue.Count > 0)
            {
                var pending = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in pending) destroyNow(obj);
            }
        }

        public static void loadScene(string name)
        {
            foreach (var root in roots.ToArray())
            {
                if (!root.keptOnLoad) destroyNow(root);
            }
            scenes[name]();
        }

        // everything goes, the kept objects too: a fresh player
        public static void reset()
        {
            foreach (var root in roots.ToArray()) destroyNow(root);
            destroyQueue.Clear();
            coroutines.Clear();
        }

        // the active objects of the scene, in drawing order (a later one is drawn over an earlier one)
        public static List<GameObject> objects()
        {
            var all = new List<GameObject>();
            foreach (var root in roots.ToArray()) collect(root.transform, all);
            return all;
        }

        static void collect(Transform t, List<GameObject> all)
        {
            if (!t.gameObject.activeSelf) return;
            all.Add(t.gameObject);
            foreach (var child in t.children) collect(child, all);
        }

        static List<MonoBehaviour> behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects())
            {
                foreach (var component in go.components)
                {
                    if (component is MonoBehaviour behaviour) list.Add(behaviour);
                }
            }
            return list;
        }

        /// <summary>
        /// Destroying a Transform on its own does nothing, where Unity refuses it with an error.
        /// </summary>
        static void destroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) destroyNow(child.gameObject);
                var parent = go.transform.parentField;
                if (parent != null) parent.children.Remove(go.transform);
                else roots.Remove(go);
                foreach (var component in go.components) component.destroyed = true;
                go.destroyed = true;
            }
            else if (obj is Component component && !(obj is Transform))
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        internal static void call(MonoBehaviour behaviour, string method)
        {
            var key = (behaviour.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                for (var type = key.Item1; info == null && type != null; type = type.BaseType)
                {
                    info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = info;
            }
            if (info != null) invoke(info, behaviour, null);
        }

        // as a call from the engine: the script's own exception, not reflection's wrapper
        public static object invoke(MethodInfo info, object target, object[] arguments)
        {
            try { return info.Invoke(target, arguments); }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
