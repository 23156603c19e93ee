// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform,
// written from what src calls. Not Unity's code.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Clone(original, null, original.transform.localPosition);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Clone(original, parent, original.transform.localPosition);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Engine.Clone(original, null, position);
            clone.transform.rotation = rotation;
            return clone;
        }

        public static void Destroy(Object obj)
        {
            // Only a live GameObject is destroyed, and a Component passed in is left as it is.
            // Unity's Destroy removes that component from its GameObject.
            if (obj is GameObject gameObject && gameObject != null)
            {
                Engine.Destroy(gameObject);
            }
        }

        /// <summary>
        /// The argument must be a GameObject, and a Component fails the cast. Unity also accepts a
        /// component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool asset;

        public string tag = "Untagged";

        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // In the loaded scene: not destroyed, not a prefab
        internal bool InScene => !destroyed && !transform.Root().gameObject.asset;

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            List<GameObject> shown = wasActive ? Engine.Tree(this) : null;
            activeSelf = value;
            if (!InScene || Engine.loading || wasActive == activeInHierarchy)
            {
                return;
            }
            if (value)
            {
                Engine.Activate(Engine.Tree(this));
            }
            else
            {
                Engine.SendAll(shown, "OnDisable");
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The new component gets no Awake or OnEnable here, while Unity calls them during
        /// AddComponent on an active GameObject. Start still comes on the next Step if the object
        /// is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default;
        }

        /// <summary>
        /// Inactive children are searched too, while Unity's GetComponentInChildren skips inactive
        /// GameObjects unless asked to include them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T component = GetComponent<T>();
            for (int i = 0; component == null && i < transform.childCount; i++)
            {
                component = transform.GetChild(i).GetComponentInChildren<T>();
            }
            return component;
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        // Engine hooks for built-in components: when shown, and once a frame while shown
        internal virtual void OnShow()
        {
        }

        internal virtual void OnFrame()
        {
        }
    }

    /// <summary>
    /// No enabled flag exists here, so a single Behaviour cannot be switched off. In Unity a
    /// disabled script gets no Update.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.timed.Add(new Engine.Timed { owner = this, due = Time.time + time, method = methodName });
        }

        public void CancelInvoke()
        {
            Engine.timed.RemoveAll(t => t.owner == this && t.method != null);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Timed { owner = this, routine = routine });
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation;

        // Rotation and scale are not modelled: world position is the parent's plus the local one
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(c => c.name == part);
            }
            return found;
        }

        internal Transform Root()
        {
            return parent == null ? this : parent.Root();
        }
    }
}
