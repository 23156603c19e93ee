// Stand-in for the Unity engine's player loop: messages, activation, Instantiate, Destroy, Invoke,
// coroutines and scene loading, as src relies on them. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Timed
        {
            public MonoBehaviour owner;
            public double due;
            public string method;
            public IEnumerator routine;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timed> timed = new List<Timed>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool loading;

        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static List<GameObject> Active()
        {
            return objects.Where(o => o.InScene && o.activeInHierarchy).ToList();
        }

        // A script's exception is written out with its stack and the frame goes on, as in Unity
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        // Messages are found by name through the class chain, private ones included
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method != null && !behaviour.destroyed)
            {
                Run(() => method.Invoke(behaviour, null));
            }
        }

        internal static void SendAll(List<GameObject> gameObjects, string message)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(behaviour, message);
                }
            }
        }

        // The object and its children (only those shown, if asked), parents first
        internal static List<GameObject> Tree(GameObject root, bool shownOnly = true)
        {
            List<GameObject> tree = new List<GameObject> { root };
            for (int i = 0; i < root.transform.childCount; i++)
            {
                GameObject child = root.transform.GetChild(i).gameObject;
                if (child.activeSelf || !shownOnly)
                {
                    tree.AddRange(Tree(child, shownOnly));
                }
            }
            return tree;
        }

        // Awake (once) for every object shown, then OnEnable
        internal static void Activate(List<GameObject> shown)
        {
            foreach (GameObject gameObject in shown)
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Send(behaviour, "Awake");
                    }
                }
            }
            foreach (GameObject gameObject in shown.Where(o => !o.destroyed))
            {
                foreach (Component component in gameObject.components.ToList())
                {
                    component.OnShow();
                }
            }
            SendAll(shown, "OnEnable");
        }

        internal static GameObject Clone(GameObject original, Transform parent, Vector3 localPosition)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, parent, copies);
            clone.name = original.name + "(Clone)";
            clone.transform.localPosition = localPosition;
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                // Fields are copied; references into the copied hierarchy point at the copies
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    // All instance fields except delegates are copied, private and non-serialized
                    // ones included. Unity's Instantiate copies serialized fields only, so there a
                    // plain private field keeps its initial value.
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!typeof(Delegate).IsAssignableFrom(field.FieldType))
                        {
                            field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
                        }
                    }
                }
            }
            if (clone.InScene && clone.activeInHierarchy)
            {
                Activate(Tree(clone));
            }
            return clone;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                Component added = (Component)Activator.CreateInstance(component.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                copies[component] = added;
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Copy(original.transform.GetChild(i).gameObject, copy.transform, copies);
            }
            return copy;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj && copies.TryGetValue(obj, out Object copy))
            {
                return copy;
            }
            if (value is Array array)
            {
                Array copied = (Array)array.Clone();
                for (int i = 0; i < copied.Length; i++)
                {
                    copied.SetValue(CopyValue(copied.GetValue(i), copies), i);
                }
                return copied;
            }
            return value;
        }

        // Destroy takes the object out of its parent at once
        internal static void Destroy(GameObject gameObject)
        {
            // In Unity, Destroy delays the actual destruction until after the current Update loop.
            // In this stub, OnDisable, OnDestroy and the null comparison all take effect during
            // the call.
            List<GameObject> shown = gameObject.InScene && gameObject.activeInHierarchy ? Tree(gameObject) : new List<GameObject>();
            List<GameObject> tree = Tree(gameObject, false);
            gameObject.transform.SetParent(null);
            SendAll(shown, "OnDisable");
            foreach (GameObject destroyed in tree)
            {
                foreach (MonoBehaviour behaviour in destroyed.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                {
                    Send(behaviour, "OnDestroy");
                }
                destroyed.destroyed = true;
                destroyed.components.ForEach(c => c.destroyed = true);
                objects.Remove(destroyed);
            }
        }

        // Runs a coroutine to its next yield
        internal static void Resume(Timed routine)
        {
            bool more = false;
            Run(() => more = routine.routine.MoveNext());
            if (more)
            {
                WaitForSeconds wait = routine.routine.Current as WaitForSeconds;
                // Anything yielded other than WaitForSeconds, null included, makes the routine due
                // at the current time, so a routine started during Start, input or Update resumes
                // later in the same frame. Unity resumes a routine that yields null on the next
                // frame.
                routine.due = Time.time + (wait == null ? 0 : wait.seconds);
                timed.Add(routine);
            }
        }

        // Every root object goes, or all but those under DontDestroyOnLoad
        internal static void DestroyRoots(bool kept)
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && (kept || !o.keep)).ToList())
            {
                Destroy(root);
            }
        }

        // The loaded scene is replaced; objects under DontDestroyOnLoad stay
        internal static void Load(int index)
        {
            DestroyRoots(false);
            int first = objects.Count;
            Player.scene = index;
            loading = true;
            scenes[index]();
            loading = false;
            Activate(objects.Skip(first).Where(o => o.InScene && o.activeInHierarchy).ToList());
        }

        // One frame; the player's input is handled after Start, before Update, as the event system does
        internal static void Step(float seconds, Action input)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<GameObject> active = Active();
            List<MonoBehaviour> behaviours = active.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (input != null)
            {
                Run(input);
            }
            // Only Start and Update reach scripts each frame here. Unity also sends FixedUpdate
            // and LateUpdate, which this stub never calls.
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                Send(behaviour, "Update");
            }
            foreach (Timed due in timed.Where(t => t.due <= Time.time).ToList())
            {
                timed.Remove(due);
                if (due.owner.destroyed)
                {
                    continue;
                }
                if (due.method != null)
                {
                    Send(due.owner, due.method);
                }
                else
                {
                    Resume(due);
                }
            }
            foreach (Component component in active.Where(o => !o.destroyed).SelectMany(o => o.components).ToList())
            {
                Run(component.OnFrame);
            }
        }
    }

    // What the Unity player does, for the program that stands in for it (example/): scenes, frames,
    // the mouse, and what the game asked of the engine
    public static class Player
    {
        public static readonly List<AudioClip> sounds = new List<AudioClip>();
        public static bool quit { get; internal set; }
        public static int scene { get; internal set; }

        public static void Reset()
        {
            Engine.DestroyRoots(true);
            Engine.timed.Clear();
            Engine.scenes.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Screen.SetResolution(1920, 1080, true);
            sounds.Clear();
            quit = false;
        }

        public static void AddScene(int index, Action build)
        {
            Engine.scenes[index] = build;
        }

        // A prefab: never awakened, updated or found
        public static GameObject Asset(GameObject gameObject)
        {
            gameObject.asset = true;
            return gameObject;
        }

        public static void SetMouse(Vector3 position, bool pressed)
        {
            Input.mousePosition = position;
            Input.pressed = pressed;
        }

        public static void Step(float seconds, Action input = null)
        {
            Engine.Step(seconds, input);
        }
    }
}
