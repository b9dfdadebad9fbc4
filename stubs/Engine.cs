// Stand-in for the Unity engine's player loop: the build list of scenes, scene loads, Awake / Start /
// Update, coroutines, Destroy and OnDestroy, Instantiate and the input that the host program
// delivers. Not Unity's code: written from the calls the game makes. Engine is the stand-in's own
// driving surface.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int? sceneToLoad;

        /// <summary>Exceptions thrown by the game's scripts; as in Unity, they are logged and the frame goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Clears the whole engine: every object is destroyed, the time and the build list start anew.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList())
                MarkDestroyed(go);
            toDestroy.Clear();
            coroutines.Clear();
            scenes.Clear();
            Errors.Clear();
            sceneToLoad = null;
            Time.frameCount = 0;
            Input.Reset();
            SceneManager.Reset();
        }

        /// <summary>Adds a scene to the build list; its index is its place in the list.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Marks a hierarchy as an asset: in no scene, so it gets no Awake, Start or Update and no Find sees it.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.asset = true;
            foreach (var child in root.transform.children)
                Prefab(child.gameObject);
            return root;
        }

        /// <summary>One frame: Start, Update, coroutines, then Destroy and a scene load take effect.</summary>
        public static void Frame()
        {
            Input.NextFrame();
            var behaviours = InPlay<MonoBehaviour>().Where(b => b.enabled && b.awoken).OrderBy(Order).ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Invoke(b, "Start");
            }
            foreach (var b in behaviours)
                if (b != null && b.isActiveAndEnabled)
                    Invoke(b, "Update");
            foreach (var c in coroutines.ToList())
                if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (Time.time >= c.resumeAt)
                    c.Step();
            foreach (var go in toDestroy.ToList())
                DestroyNow(go);
            toDestroy.Clear();
            if (sceneToLoad is int index)
                Load(index);
            Time.frameCount++;
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < MathF.Round(seconds * 60); i++)
                Frame();
        }

        internal static void RequestLoad(int index) => sceneToLoad = index;

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the scene, runs Awake, then activeSceneChanged.</summary>
        public static void Load(int index)
        {
            sceneToLoad = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.persistent).ToList())
                DestroyNow(go);
            var old = SceneManager.active;
            SceneManager.active = new Scene { name = scenes[index].name, buildIndex = index };
            loading = true;
            scenes[index].build();
            loading = false;
            foreach (var m in InPlay<MonoBehaviour>().OrderBy(Order).ToList())
                if (!m.awoken)
                    Awake(m);
            SceneManager.Changed(old, SceneManager.active);
        }

        /// <summary>The active objects in play, in the order made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => g.inPlay && g.activeInHierarchy).ToList();

        internal static IEnumerable<T> InPlay<T>()
        {
            foreach (var go in Objects)
                foreach (var c in go.components)
                    if (c is T t)
                        yield return t;
        }

        static int Order(MonoBehaviour m) => m.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;

        internal static void AwakeAll(GameObject go)
        {
            if (!go.inPlay || !go.activeInHierarchy)
                return;
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
                if (!m.awoken)
                    Awake(m);
            foreach (var child in go.transform.children.ToList())
                AwakeAll(child.gameObject);
        }

        internal static void Awake(MonoBehaviour m)
        {
            m.awoken = true;
            Invoke(m, "Awake");
        }

        static void Invoke(MonoBehaviour m, string method)
        {
            var info = m.GetType().GetMethod(method, AnyInstance, Type.EmptyTypes);
            if (info != null)
                Call(() => info.Invoke(m, null), m, method);
        }

        internal static void Call(Action action, Object owner, string what)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException t ? t.InnerException : e;
                Errors.Add(e);
                Console.Error.WriteLine($"error in {owner?.GetType().Name}.{what}: {e.GetType().Name}: {e.Message}");
            }
        }

        static void DestroyNow(GameObject go)
        {
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            go.transform.destroyed = true;
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour m && m.awoken)
                    Invoke(m, "OnDestroy");
                c.destroyed = true;
            }
            objects.Remove(go);
            foreach (var child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        /// <summary>Copies the hierarchy and the serialized fields of its scripts; references inside it point at the copy.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(original, parent, map);
            copy.name += "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                        foreach (var field in type.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                            if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)))
                                field.SetValue(pair.Value, CopyValue(field.GetValue(from), map));
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            if (original.transform is RectTransform rect)
                copy.transform = new RectTransform { gameObject = copy, sizeDelta = rect.sizeDelta };
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components)
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (var child in original.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out var mapped))
                return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>A tap: the object's IPointerClickHandlers, then the next frame.</summary>
        public static void Tap(GameObject target)
        {
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData { position = target.transform.position }));
            Frame();
        }

        /// <summary>A drag of one object onto another: begin, drag, drop, end, then the next frame.</summary>
        public static void Drag(GameObject dragged, GameObject target)
        {
            var data = new PointerEventData { position = dragged.transform.position, pointerDrag = dragged };
            Send<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
            data.position = target.transform.position;
            Send<IDragHandler>(dragged, h => h.OnDrag(data));
            Send<IDropHandler>(target, h => h.OnDrop(data));
            Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            Frame();
        }

        static void Send<T>(GameObject target, Action<T> handle)
        {
            foreach (var handler in target.components.OfType<T>().ToList())
                Call(() => handle(handler), handler as Object, typeof(T).Name);
        }

        /// <summary>A key: Input.GetKeyDown answers true in the next frame, which runs.</summary>
        public static void Key(KeyCode key)
        {
            Input.Press(key);
            Frame();
        }
    }
}
