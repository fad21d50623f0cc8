// Stand-in for the Unity engine's objects, components and life cycle: plain own code written from the
// game's callers, so that the scripts run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, position, rotation); }

        /// <summary>
        /// Copies the whole tree as a new root; public fields are copied, and references into the tree
        /// (also inside arrays and lists) point at the copies.
        /// </summary>
        static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            // An array or list field gets a fresh copy, but a plain serializable class held in a
            // field stays shared with the original here, while Unity gives the clone its own copy.
            // Only public fields are copied, whereas Unity also copies private fields marked for
            // serialization.
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation;
            }
            root.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.active = parent != null && source.activeSelf;
            copy.transform.parent = parent;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !c.destroyed && !(c is Transform)).ToList())
            {
                map[component] = copy.Add(component.GetType());
            }
            foreach (var child in source.transform.children.ToList())
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object copy;
            if (value is Object && map.TryGetValue((Object)value, out copy))
                return copy;
            var array = value as Array;
            if (array != null)
            {
                var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(Remap(array.GetValue(i), map), i);
                return result;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    result.Add(Remap(item, map));
                return result;
            }
            return value;
        }

        /// <summary>
        /// OnDisable and OnDestroy, then the object equals null; a GameObject takes its children along.
        /// </summary>
        public static void Destroy(Object o)
        {
            // Destruction takes effect at once here. Unity waits until after the current frame's
            // update, so there the object still works for the rest of that frame.
            if (o == null)
                return;
            var gameObject = o as GameObject;
            var components = gameObject != null ? gameObject.Tree() : new List<Component> { (Component)o };
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b.enabledCalled))
            {
                behaviour.enabledCalled = false;
                Engine.Call(behaviour, "OnDisable");
            }
            foreach (var component in components)
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.awoken)
                    Engine.Call(behaviour, "OnDestroy");
                component.destroyed = true;
            }
            if (gameObject != null)
            {
                foreach (var member in gameObject.Family())
                    member.destroyed = true;
                gameObject.transform.parent = null;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var gameObject in Engine.objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    var found = gameObject.GetComponent<T>();
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Empty here, since there are no scene loads; Unity keeps such an object alive across
        /// them.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }
    }

    public sealed class GameObject : Object
    {
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when assigning a tag the
        /// project does not define.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)Add(typeof(Transform));
            foreach (var type in components)
                AddComponent(type);
        }

        internal Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            components.Add(component);
            if (component is MonoBehaviour)
                Engine.behaviours.Add((MonoBehaviour)component);
            return component;
        }

        public Component AddComponent(Type type)
        {
            var component = Add(type);
            Engine.Enable(new List<Component> { component });
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Awake (the first time) and OnEnable when the tree becomes active, OnDisable when it stops.
        /// </summary>
        public void SetActive(bool value)
        {
            if (destroyed || active == value)
                return;
            active = value;
            if (value)
                Engine.Enable(Tree());
            else
                Engine.Disable(Tree());
        }

        internal IEnumerable<GameObject> Family()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var member in child.gameObject.Family())
                    yield return member;
        }

        internal List<Component> Tree()
        {
            return Family().SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Family().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        /// <summary>
        /// Calls the method on every script of this object, active or not, as a scene's button does. A
        /// text value is converted to the parameter's type.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList())
            {
                // A method that is not found is skipped silently, where Unity by default logs that
                // the message had no receiver. A string argument is converted to the parameter's
                // type here, whereas Unity passes the value as it is.
                var method = Engine.Method(behaviour.GetType(), methodName, value == null ? 0 : 1);
                if (method == null)
                    continue;
                var type = value == null ? null : method.GetParameters()[0].ParameterType;
                var argument = value is string && type != typeof(string) ? Convert.ChangeType(value, type, CultureInfo.InvariantCulture) : value;
                Engine.Call(behaviour, method, value == null ? null : new[] { argument });
            }
        }

        /// <summary>
        /// "Player/Health" style paths from a root object.
        /// </summary>
        public static GameObject Find(string path)
        {
            // The first name must match a root object, and inactive objects are found too. In
            // Unity, Find returns only active objects, and a name without a slash matches at any
            // depth.
            var names = path.Split('/');
            var found = Engine.objects.FirstOrDefault(g => !g.destroyed && g.transform.parent == null && g.name == names[0]);
            for (int i = 1; i < names.Length && found != null; i++)
                found = found.transform.children.Select(t => t.gameObject).FirstOrDefault(g => !g.destroyed && g.name == names[i]);
            return found;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal int order = ++Engine.made;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
            return new Coroutine();
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Reparents; positions stay world positions, and a child does not follow its parent.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }

        public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }

        public void LookAt(Vector3 target, Vector3 up) { rotation = Quaternion.LookRotation(target - position, up); }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The engine's frame loop, driven by the host: Start once before a script's first Update, then
    /// Update, then the coroutines, in the order the objects were made.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Each frame lasts exactly 0.02 s, so deltaTime is 0.02 times timeScale and Run(1) is 50
        /// frames, whereas Unity's deltaTime varies with the frame rate.
        /// </summary>
        public const float Step = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int frame;
        internal static int made;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public double until = -1;
        }

        /// <summary>
        /// Clears the whole world and the clocks, with no messages to the scripts.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in objects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            frame = 0;
            Time.now = Time.real = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.axes.Clear();
            Random.generator = new System.Random(1);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
                Frame();
        }

        static void Frame()
        {
            frame++;
            Time.deltaTime = Step * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.real += Step;
            foreach (var behaviour in behaviours.ToList())
            {
                if (!behaviour.started && Live(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in behaviours.ToList())
            {
                if (behaviour.started && Live(behaviour))
                    Call(behaviour, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (!Live(routine.owner))
                    routines.Remove(routine);
                else if ((routine.until >= 0 ? Time.now >= routine.until - 1e-4 : frame >= routine.frame) && !Advance(routine))
                    routines.Remove(routine);
            }
        }

        static bool Live(MonoBehaviour behaviour) { return !behaviour.destroyed && behaviour.gameObject.activeInHierarchy; }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Advance(routine))
                routines.Add(routine);
        }

        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.Log("Exception: " + e);
                return false;
            }
            // Only WaitForSeconds is understood. A yielded Coroutine or enumerator waits just one
            // frame here, while Unity waits for it to finish.
            var wait = routine.steps.Current as WaitForSeconds;
            routine.until = wait != null ? Time.now + wait.seconds : -1;
            routine.frame = frame + 1;
            return true;
        }

        internal static void Enable(List<Component> components)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().OrderBy(b => b.order))
            {
                if (behaviour.destroyed || behaviour.enabledCalled || !behaviour.gameObject.activeInHierarchy)
                    continue;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                    if (!Live(behaviour))
                        continue;
                }
                behaviour.enabledCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        internal static void Disable(List<Component> components)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>())
            {
                if (behaviour.enabledCalled && !behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.enabledCalled = false;
                    Call(behaviour, "OnDisable");
                }
            }
        }

        /// <summary>
        /// The method of that name on the most derived type that declares one, public or not.
        /// </summary>
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            var key = type.FullName + "." + name + "/" + parameters;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = found;
            }
            return found;
        }

        internal static void Call(MonoBehaviour behaviour, string name)
        {
            var method = Method(behaviour.GetType(), name, 0);
            if (method != null)
                Call(behaviour, method, null);
        }

        internal static void Call(MonoBehaviour behaviour, MethodInfo method, object[] arguments)
        {
            try
            {
                method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("Exception: " + e.InnerException);
            }
        }
    }
}
