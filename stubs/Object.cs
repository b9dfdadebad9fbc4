// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and coroutines, written
// from the game's calls. No drawing: the engine's state is kept as plain values. See Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        /// <summary>A component's name is its object's.</summary>
        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set => objectName = value;
        }

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>Takes effect at the end of the frame. The game destroys whole objects only.</summary>
        public static void Destroy(Object obj) => Engine.toDestroy.Add((GameObject)obj);

        /// <summary>
        /// A component passed here fails the cast and throws, and a child object is marked just
        /// like a root one. Unity instead accepts a component, keeping its whole object, and
        /// applies this only to root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).persistent = true;

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var c in Engine.InPlay<T>())
                return c;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Engine.InPlay<T>()).ToArray();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Engine.Clone(original, parent);
            Engine.AwakeAll(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = Engine.Clone(original, parent);
            copy.transform.SetPositionAndRotation(position, rotation);
            Engine.AwakeAll(copy);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool persistent, asset;
        public bool activeSelf { get; internal set; } = true;

        /// <summary>With typeof(RectTransform) among the types, the object is a UI object.</summary>
        public GameObject(string name, params System.Type[] components)
        {
            this.name = name;
            transform = System.Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
            foreach (var type in components)
                if (type != typeof(RectTransform))
                    AddComponent(type);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inPlay => !destroyed && !asset;

        public Component AddComponent(System.Type type)
        {
            var c = (Component)System.Activator.CreateInstance(type);
            c.gameObject = this;
            // As in Unity, a serialized list or array field is an empty one, never null.
            foreach (var field in type.GetFields(Engine.AnyInstance))
                if (field.GetValue(c) == null && (field.FieldType.IsArray || field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    && (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(System.NonSerializedAttribute)))
                    field.SetValue(c, System.Activator.CreateInstance(field.FieldType, field.FieldType.IsArray ? new object[] { 0 } : null));
            components.Add(c);
            if (c is MonoBehaviour m && !Engine.loading && inPlay && activeInHierarchy)
                Engine.Awake(m);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            var own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && !Engine.loading && inPlay)
                Engine.AwakeAll(this);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects)
                if (go.name == name && go.inPlay && go.activeInHierarchy)
                    return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Finds the method by name, private ones too, and runs it at once up to its first yield.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, Engine.AnyInstance);
            var routine = new Coroutine { owner = this, routine = (IEnumerator)method.Invoke(this, null) };
            Engine.coroutines.Add(routine);
            routine.Step();
            return routine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool done;

        internal void Step()
        {
            done = true;
            Engine.Call(() => done = !routine.MoveNext(), owner, "coroutine");
            // WaitForEndOfFrame and null resume in the next pass, which runs once a frame.
            resumeAt = !done && routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        /// <summary>
        /// A plain field that holds whatever was set and is never combined with the parent's
        /// rotation. Unity's rotation property is instead the world rotation, derived through the
        /// parents.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // This only adds up the parents' local positions, so parent rotation and scale are
            // ignored, unlike Unity, which applies each parent's full transform. A child at local
            // (1,0,0) under a parent at (5,0,0) that is turned 90 degrees sits at (6,0,0) here.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation) => position += translation;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>Bottom left, top left, top right, bottom right, around the position.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var p = position;
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            fourCornersArray[0] = new Vector3(p.x - w, p.y - h, p.z);
            fourCornersArray[1] = new Vector3(p.x - w, p.y + h, p.z);
            fourCornersArray[2] = new Vector3(p.x + w, p.y + h, p.z);
            fourCornersArray[3] = new Vector3(p.x + w, p.y - h, p.z);
        }
    }
}
