// Stand-in for the Unity engine: objects, components, behaviours, coroutines and the frame loop
// (World) that calls Awake, OnEnable, Start, Update and the messages the host sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Destruction happens at once in this stub: the object reads as null and its components
        /// are gone before the call returns, whereas Unity delays the actual destruction until the
        /// end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject) World.DestroyObject((GameObject)obj);
            else if (obj is Component) World.DestroyComponent((Component)obj);
            else if (!ReferenceEquals(obj, null)) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Given a child object or a child's component, this stub keeps that object's root,
            // whereas Unity acts only on root objects and warns for any other.
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here: a Component original throws
            // InvalidCastException, whereas Unity clones the component's whole object and returns
            // the copied component.
            return World.Clone((GameObject)original, position, rotation);
        }

        public static Object FindObjectOfType(Type type)
        {
            return World.components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy);
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.owner = this;
            components.Add(transform);
            World.objects.Add(this);
        }

        public GameObject() : this("New Game Object") { }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) World.ActivationChanged(this, activeInHierarchy);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            World.components.Add(c);
            if (activeInHierarchy && !World.loading) World.Wake(c);
            return c;
        }

        /// <summary>Active objects only, as in Unity.</summary>
        public static GameObject Find(string name)
        {
            // The name must match exactly in this stub, whereas Unity also accepts a path with '/'
            // separators to find a child.
            return World.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>Calls the method on every script of the object that has it, private ones too;
        /// a method returning IEnumerator starts as a coroutine.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                received |= World.Message(script, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public override string ToString() { return name + " (UnityEngine.GameObject)"; }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }

        /// <summary>The copy Instantiate puts on a clone; components with inner state copy it.</summary>
        internal virtual Component CloneFor(GameObject target)
        {
            // MemberwiseClone copies every field shallowly, private and non-serialized ones
            // included, so a list or array field is shared by the original and the clone; Unity
            // gives the clone its own copies of serialized collections and leaves non-serialized
            // fields at their initial values.
            Component copy = (Component)MemberwiseClone();
            copy.owner = target;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) World.Message(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal override Component CloneFor(GameObject target)
        {
            Behaviour copy = (Behaviour)base.CloneFor(target);
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = World.FindMethod(GetType(), methodName);
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
            return World.StartCoroutine(this, (IEnumerator)World.Call(this, method, args, false), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in World.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            World.invokes.Add(new World.Pending { owner = this, methodName = methodName, at = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            World.invokes.RemoveAll(p => p.owner == this && p.methodName == methodName);
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object current;
        internal float waitUntil;
        internal int steppedFrame = -1;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 seconds in this stub, so after frame n Time.time is 0.02 × n, e.g. 1.0
        /// after frame 50; Unity's deltaTime varies with the real frame time.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>The engine's runtime: the objects, the scene loads and one frame at a time.</summary>
    internal static class World
    {
        internal class Pending { public MonoBehaviour owner; public string methodName; public float at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool loading;
        internal static string pendingScene;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Runs a script's method; an exception is printed as Unity's console does and the
        /// game goes on.</summary>
        internal static object Call(Component target, MethodInfo method, object[] args, bool catchAll = true)
        {
            try
            {
                if (args != null) args[0] = Convert(args[0], method.GetParameters()[0].ParameterType);
                return method.Invoke(method.IsStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e) when (catchAll)
            {
                Report(e);
                return null;
            }
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static void Report(Exception e)
        {
            string where = e.TargetSite != null ? " in " + e.TargetSite.DeclaringType?.Name + "." + e.TargetSite.Name : string.Empty;
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + where);
        }

        /// <summary>Calls the method if the component has it; false when it has none.</summary>
        internal static bool Message(Component target, string name, object arg = null)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null) return false;
            object result = Call(target, method, method.GetParameters().Length == 0 ? null : new object[] { arg });
            if (result is IEnumerator) ((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
            return true;
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (loading) return;
            foreach (GameObject g in Hierarchy(go).Where(g => nowActive ? g.activeInHierarchy : g.activeSelf).ToList())
            {
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (nowActive) Wake(b);
                    else
                    {
                        if (b.awoken && b.enabled) Message(b, "OnDisable");
                        foreach (Coroutine c in coroutines.Where(c => c.owner == b)) c.done = true;
                    }
                }
            }
        }

        internal static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            // Only OnDisable is sent here; this stub sends no OnDestroy message, which Unity sends
            // to destroyed scripts that have awoken.
            if (b != null && b.awoken && b.enabled && b.gameObject.activeInHierarchy) Message(b, "OnDisable");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            components.Remove(c);
            coroutines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(p => p.owner == c);
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (GameObject g in Hierarchy(go).Reverse().ToList())
            {
                foreach (Component c in g.components.ToList()) DestroyComponent(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            loading = wasLoading;
            foreach (Component c in map.Values.OfType<MonoBehaviour>())
            {
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Object value = f.GetValue(c) as Object;
                    if (value != null && map.ContainsKey(value)) f.SetValue(c, map[value]);
                }
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (!loading && clone.activeInHierarchy) ActivationChanged(clone, true);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.layer = original.layer;
            copy.tag = original.tag;
            copy.active = original.active;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component cc = c.CloneFor(copy);
                copy.components.Add(cc);
                components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                c.done = true;
                return;
            }
            c.current = c.routine.Current;
            if (c.current is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)c.current).seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !c.owner.gameObject.activeInHierarchy) continue;
                if ((c.current is WaitForEndOfFrame) != endOfFrame) continue;
                if (c.current is WaitForSeconds && Time.time < c.waitUntil - 1e-4f) continue;
                if (c.current is Coroutine && !((Coroutine)c.current).done) continue;
                if (c.current == null && c.steppedFrame == Time.frameCount) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static IEnumerable<Behaviour> Running()
        {
            return components.OfType<Behaviour>().Where(b => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy).ToList();
        }

        /// <summary>
        /// A frame here runs Start, Update, due Invoke calls, coroutines, animations and
        /// end-of-frame coroutines, in that order; no FixedUpdate, LateUpdate or OnGUI messages are
        /// sent, unlike Unity's loop.
        /// </summary>
        internal static void Frame()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * Time.deltaTime;
            foreach (Behaviour b in Running().Where(b => !b.started))
            {
                b.started = true;
                Message(b, "Start");
            }
            foreach (Behaviour b in Running().Where(b => b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)) Message(b, "Update");
            foreach (Pending p in invokes.Where(p => p.at <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(p);
                if (!p.owner.destroyed) Message(p.owner, p.methodName);
            }
            RunCoroutines(false);
            foreach (Behaviour b in Running().Where(b => b is Animation || b is Animator)) ((IAnimated)b).Advance(Time.deltaTime);
            RunCoroutines(true);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) DestroyObject(root);
            int first = objects.Count;
            loading = true;
            scenes[name]();
            loading = false;
            Application.loadedLevelName = name;
            foreach (GameObject go in objects.Skip(first).ToList())
                foreach (Component c in go.components.ToList())
                    if (go.activeInHierarchy) Wake(c);
            UnityEngine.SceneManagement.SceneManager.Loaded(name);
        }
    }
}
