// Stand-in for the Unity player loop: the host's scenes, frames on simulated time, Awake/Start/Update,
// coroutines, cloning of object trees and deferred destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances simulated time by this fixed 0.02 seconds, whereas Unity's frame
        /// time varies with the real frame rate.
        /// </summary>
        public const float Step = 0.02f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> waiting = new List<Coroutine>();
        static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static string pendingScene;
        internal static double time;
        internal static int frame;

        public static string SceneName { get; private set; }

        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static bool HasScene(string name) => scenes.ContainsKey(name);

        public static IEnumerable<string> SceneNames => scenes.Keys;

        /// <summary>Roots of the live objects, in creation order.</summary>
        public static IEnumerable<GameObject> Roots => Objects.Where(go => go.transform.parent == null).ToList();

        public static bool IsKept(GameObject go) => go.dontDestroy;

        /// <summary>The first active object of that name, in creation order.</summary>
        public static GameObject Find(string name) => Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        /// <summary>Fresh state, as when the program starts.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToList())
            {
                Kill(go);
            }
            waiting.Clear();
            endOfFrame.Clear();
            toDestroy.Clear();
            pendingScene = null;
            SceneName = null;
            time = 0;
            frame = 0;
            Input.Set(null, false);
            Application.Reset();
        }

        /// <summary>Destroys what is not kept, builds the scene, then wakes what it built, in build order.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in Roots.Where(go => !go.dontDestroy))
            {
                Kill(root);
            }
            SceneName = name;
            int first = behaviours.Count;
            building++;
            try
            {
                scenes[name]();
            }
            finally
            {
                building--;
            }
            foreach (MonoBehaviour behaviour in behaviours.Skip(first).ToList())
            {
                if (!behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    CallAwake(behaviour);
                }
            }
        }

        internal static void RequestScene(string name)
        {
            if (HasScene(name))
            {
                pendingScene = name;
            }
            else
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            }
        }

        /// <summary>A prefab: kept aside, never found, woken or updated; only its clones run.</summary>
        public static void MakeTemplate(GameObject go)
        {
            foreach (Transform t in go.transform.Tree())
            {
                t.gameObject.template = true;
                Objects.Remove(t.gameObject);
                behaviours.RemoveAll(b => b.gameObject == t.gameObject);
            }
        }

        /// <summary>One frame: starts, the click, updates, coroutines, destruction, then a requested scene.</summary>
        public static void Frame(KeyCode? key = null, Action click = null)
        {
            frame++;
            time += Step;
            Input.Set(key, click != null);
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour behaviour in behaviours.ToList())
                {
                    if (behaviour.awoken && !behaviour.started && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                        any = true;
                    }
                }
            }
            if (click != null)
            {
                Guard(click);
            }
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (behaviour.started && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine c in waiting.ToList())
            {
                if (c.frame < frame && time >= c.resumeAt - 1e-6)
                {
                    waiting.Remove(c);
                    Resume(c);
                }
            }
            foreach (Coroutine c in endOfFrame.ToList())
            {
                endOfFrame.Remove(c);
                Resume(c);
            }
            Flush();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
                Flush();
            }
            Input.Set(null, false);
        }

        /// <summary>Runs an action, printing what it throws instead of stopping.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                string where = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
                Console.WriteLine($"{e.GetType().Name}: {e.Message}" + (where == null ? "" : $" ({where})"));
            }
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static Component Attach(GameObject go, Component component)
        {
            component.gameObject = go;
            go.components.Add(component);
            if (component is MonoBehaviour behaviour && !go.template)
            {
                behaviours.Add(behaviour);
                if (building == 0 && go.activeInHierarchy)
                {
                    CallAwake(behaviour);
                }
            }
            return component;
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building > 0 || go.template || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Transform t in go.transform.Tree().Where(t => t.gameObject.activeInHierarchy))
            {
                foreach (MonoBehaviour behaviour in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.awoken && !behaviour.destroyed)
                    {
                        CallAwake(behaviour);
                    }
                }
            }
        }

        static void CallAwake(MonoBehaviour behaviour)
        {
            behaviour.awoken = true;
            // Only Awake, Start and Update are ever called by this stub. Unity also calls
            // OnEnable, OnDisable, OnDestroy, FixedUpdate and LateUpdate, which never run here.
            Call(behaviour, "Awake");
        }

        static void Call(MonoBehaviour behaviour, string name)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            if (method != null)
            {
                // A Start declared to return IEnumerator is only invoked here and its result
                // dropped, so its body never runs. Unity runs such a Start as a coroutine.
                Guard(() => method.Invoke(behaviour, null));
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                return;
            }
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                return;
            }
            c.frame = frame;
            if (c.routine.Current is WaitForEndOfFrame)
            {
                endOfFrame.Add(c);
            }
            else
            {
                // Any yield other than WaitForEndOfFrame or WaitForSeconds, such as a nested
                // coroutine or a WaitUntil, just waits for the next frame here. Unity waits for
                // that coroutine to finish or that condition to hold.
                c.resumeAt = time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
                waiting.Add(c);
            }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            GameObject go = obj as GameObject;
            if (immediate)
            {
                Kill(go);
            }
            else
            {
                toDestroy.Add(go);
            }
        }

        static void Flush()
        {
            foreach (GameObject go in toDestroy.ToList())
            {
                Kill(go);
            }
            toDestroy.Clear();
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            go.transform.SetParent(null, false);
            foreach (Transform t in go.transform.Tree())
            {
                t.gameObject.destroyed = true;
                Objects.Remove(t.gameObject);
                foreach (Component component in t.gameObject.components)
                {
                    component.destroyed = true;
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Remove(behaviour);
                    }
                }
            }
        }

        /// <summary>Copies the whole tree with its components; fields that point inside it point at the copies.</summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject root;
            try
            {
                root = CopyTree(source.transform, parent, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component).ToList())
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            finally
            {
                building--;
            }
            AwakeTree(root);
            return (T)map[original];
        }

        static GameObject CopyTree(Transform source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.gameObject.name) { active = source.gameObject.activeSelf };
            map[source.gameObject] = go;
            map[source] = go.transform;
            foreach (Component component in source.gameObject.components.Where(c => !(c is Transform)))
            {
                map[component] = Attach(go, (Component)Activator.CreateInstance(component.GetType()));
            }
            go.transform.SetParent(parent, false);
            foreach (Transform child in source.children)
            {
                CopyTree(child, go.transform, map);
            }
            return go;
        }

        // As Unity's serializer: public and [SerializeField] fields, arrays and lists, [Serializable] classes.
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields marked [NonSerialized] are copied too, whereas Unity's
                    // serializer leaves them at their default in the clone.
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out object copy) ? copy : obj;
                case string _:
                    return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list:
                    IList newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object newValue = Activator.CreateInstance(type);
                CopyFields(value, newValue, map);
                return newValue;
            }
            return value;
        }
    }
}
