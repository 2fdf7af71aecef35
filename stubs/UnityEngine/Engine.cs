// Stand-in of the Unity engine: the frame loop, the scripts' life cycle, coroutines, Invoke,
// Destroy, Instantiate and scene loading. The host program (example/) drives it through this class.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Builds the named scene's objects; returns false for a scene it does not know.</summary>
        public static Func<string, bool> SceneBuilder;
        public static string SceneName { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static int Frame { get; private set; }
        /// <summary>When set (while two copies of the program play online), frames follow the clock.</summary>
        public static bool Paced;
        /// <summary>Every exception a script threw; like Unity, the loop prints it and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int loading;
        static long componentCount;
        static string pendingScene;
        static AsyncOperation pendingAsync;

        class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time, repeat;
        }

        /// <summary>The scene's root objects, in creation order, prefabs left out.</summary>
        public static List<GameObject> Roots()
        {
            return objects.FindAll(o => !o.destroyed && !o.isAsset && o.transform.parentTransform == null);
        }

        /// <summary>Finds a live scene object by name (the first in creation order).</summary>
        public static GameObject FindObject(string name, bool activeOnly = true)
        {
            return objects.Find(o => !o.destroyed && !o.isAsset && o.name == name && (!activeOnly || o.activeInHierarchy));
        }

        public static List<GameObject> AllObjects() => objects.FindAll(o => !o.destroyed && !o.isAsset);

        /// <summary>Makes a built object a prefab: it stays out of the scene and only serves Instantiate.</summary>
        public static T MakeAsset<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            foreach (Transform t in Subtree(go.transform))
                t.gameObject.isAsset = true;
            return obj;
        }

        /// <summary>Runs an action on the frame loop (from any thread), before the next frame's scripts.</summary>
        public static void Post(Action action) => posted.Enqueue(action);

        public static void LoadSceneNow(string name)
        {
            Clear();
            QuitRequested = false;
            SceneName = name;
            loading++;
            bool known;
            try {
                known = SceneBuilder != null && SceneBuilder(name);
            } finally {
                loading--;
            }
            // An unknown scene ends the run after the current scene has already been cleared.
            // Unity instead logs an error and keeps the current scene.
            if (!known) {
                Console.WriteLine("Scene '" + name + "' is not built yet.");
                QuitRequested = true;
                return;
            }
            List<Component> all = new List<Component>();
            foreach (GameObject go in objects.ToArray())
                if (!go.isAsset)
                    all.AddRange(go.components);
            all.Sort((a, b) => a.order.CompareTo(b.order));
            foreach (Component c in all)
                if (!c.destroyed && c.gameObject.activeInHierarchy)
                    Activate(c);
        }

        internal static void RequestScene(string name, AsyncOperation async)
        {
            pendingScene = name;
            pendingAsync = async;
        }

        /// <summary>One frame: posted actions, Start, Update, Invoke, coroutines, LateUpdate, then Destroy and scene changes.</summary>
        public static void Step()
        {
            Frame++;
            // Every frame advances game time by exactly this step, even when the loop runs late,
            // whereas Unity's frame time follows the real clock.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            while (posted.TryDequeue(out Action a))
                Guard(a);
            StartPending();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Live(mb) && mb.enabled)
                    Call(mb, "Update");
            foreach (InvokeEntry e in invokes.ToArray()) {
                if (!invokes.Contains(e) || Time.time + 1e-4f < e.time)
                    continue;
                if (e.target.destroyed) {
                    invokes.Remove(e);
                    continue;
                }
                if (e.repeat > 0)
                    e.time += e.repeat;
                else
                    invokes.Remove(e);
                CallMethod(e.target, e.method, null);
            }
            foreach (Coroutine co in coroutines.ToArray()) {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else if (Frame >= co.wakeFrame && Time.time + 1e-4f >= co.wakeTime)
                    Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Live(mb) && mb.enabled)
                    Call(mb, "LateUpdate");
            if (pendingAsync != null && !pendingAsync.isDone) {
                // A requested asynchronous load gains a quarter per frame, so it always finishes
                // after four frames however large the scene. Unity's progress follows the actual
                // loading.
                pendingAsync.progress = Math.Min(1f, pendingAsync.progress + 0.25f);
                pendingAsync.isDone = pendingAsync.progress >= 1f;
            }
            foreach (var d in destroyQueue.ToArray())
                if (d.time <= Time.time + 1e-4f) {
                    destroyQueue.Remove(d);
                    DestroyNow(d.obj);
                }
            if (pendingScene != null && (pendingAsync == null || pendingAsync.isDone)) {
                string name = pendingScene;
                pendingScene = null;
                pendingAsync = null;
                LoadSceneNow(name);
            }
            Input.EndFrame();
        }

        /// <summary>Calls Start on the behaviours that came alive since the last frame. Unity does this
        /// before a frame's input, so the host calls it before it delivers a click.</summary>
        public static void StartPending()
        {
            for (int i = 0; i < behaviours.Count; i++) {
                MonoBehaviour mb = behaviours[i];
                if (!mb.started && mb.awoken && Live(mb) && mb.enabled) {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        /// <summary>Runs frames until the given game time has passed or the program quits.</summary>
        public static void Advance(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < frames && !QuitRequested; i++) {
                Step();
                int ahead = (int)((i + 1) * FrameTime * 1000 - clock.ElapsedMilliseconds);
                if (Paced && ahead > 0)
                    System.Threading.Thread.Sleep(ahead);
            }
        }

        /// <summary>The program ends: like Unity, sends OnApplicationQuit to the scene's live scripts.</summary>
        public static void Quit()
        {
            QuitRequested = true;
            // Only OnApplicationQuit is sent here. Unity then also disables and destroys the
            // scene's objects, sending OnDisable and OnDestroy.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && Live(mb))
                    Call(mb, "OnApplicationQuit");
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.gameObject.activeInHierarchy;

        static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentTransform == null)
                    DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            cameras.Clear();
            colliders.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void ComponentAdded(Component c)
        {
            c.order = componentCount++;
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            if (c is Camera cam)
                cameras.Add(cam);
            if (c is Collider col)
                colliders.Add(col);
            if (loading == 0 && !c.gameObject.isAsset && c.gameObject.activeInHierarchy)
                Activate(c);
        }

        static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.gameObject.isAsset)
                return;
            if (!mb.awoken) {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && Live(mb))
                Call(mb, "OnEnable");
        }

        static void Deactivate(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !c.gameObject.isAsset) {
                Call(mb, "OnDisable");
                foreach (Coroutine co in coroutines)
                    if (co.owner == mb)
                        co.done = true;
            }
        }

        static IEnumerable<Transform> Subtree(Transform t)
        {
            yield return t;
            foreach (Transform c in t.children.ToArray())
                foreach (Transform d in Subtree(c))
                    yield return d;
        }

        // Walks the part of the subtree whose own flags are on: it changes with the root.
        static void Collect(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.activeSelf)
                return;
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToArray())
                Collect(c, list);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (loading > 0 || go.isAsset)
                return;
            List<GameObject> list = new List<GameObject>();
            list.Add(go);
            foreach (Transform c in go.transform.children.ToArray())
                Collect(c, list);
            foreach (GameObject o in list)
                foreach (Component c in o.components.ToArray())
                    if (!c.destroyed) {
                        if (nowActive)
                            Activate(c);
                        else
                            Deactivate(c);
                    }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (loading > 0 || !(b is MonoBehaviour mb) || b.gameObject.isAsset || !mb.awoken || !Live(mb))
                return;
            Call(mb, value ? "OnEnable" : "OnDisable");
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed || obj.destroyQueued)
                return;
            if (t <= 0)
                obj.destroyQueued = true;
            destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go) {
                bool active = go.activeInHierarchy;
                Transform parent = go.transform.parentTransform;
                foreach (Transform t in Subtree(go.transform))
                    foreach (Component c in t.gameObject.components.ToArray()) {
                        if (active && t.gameObject.activeInHierarchy)
                            Deactivate(c);
                        Forget(c);
                    }
                foreach (Transform t in Subtree(go.transform)) {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                if (parent != null)
                    parent.children.Remove(go.transform);
            } else if (obj is Component comp) {
                if (comp.gameObject.activeInHierarchy)
                    Deactivate(comp);
                Forget(comp);
                comp.gameObject.components.Remove(comp);
            } else
                obj.destroyed = true;
        }

        /// <summary>
        /// No OnDestroy message is sent to a destroyed script, unlike Unity, which calls it on each
        /// awoken script it destroys.
        /// </summary>
        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) {
                behaviours.Remove(mb);
                invokes.RemoveAll(e => e.target == mb);
                foreach (Coroutine co in coroutines)
                    if (co.owner == mb)
                        co.done = true;
            }
            if (c is Camera cam)
                cameras.Remove(cam);
            if (c is Collider col)
                colliders.Remove(col);
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
                throw new ArgumentException("Instantiate takes a GameObject or a component");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            loading++;
            try {
                copy = CloneTree(src, null, map);
                foreach (var pair in map)
                    if (pair.Key is Component sc && !(sc is Transform))
                        CopyFields(sc, (Component)pair.Value, map);
                copy.transform.localPosition = src.transform.position;
                copy.transform.localRotation = src.transform.rotation;
            } finally {
                loading--;
            }
            if (copy.activeInHierarchy) {
                List<GameObject> list = new List<GameObject>();
                Collect(copy.transform, list);
                foreach (GameObject o in list)
                    foreach (Component c in o.components.ToArray())
                        if (!c.destroyed && o.activeInHierarchy)
                            Activate(c);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = src.transform is RectTransform
                ? new GameObject(src.name, typeof(RectTransform))
                : new GameObject(src.name);
            if (parent == null)
                go.name = src.name + "(Clone)";
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.SetParent(parent, false);
            go.transform.CopyLocal(src.transform);
            if (src.transform is RectTransform rt)
                ((RectTransform)go.transform).rect = rt.rect;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed) {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.Attach(go);
                    ComponentAdded(n);
                    map[c] = n;
                }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>
        /// Private fields are copied too, unless they are marked NonSerialized. Unity copies only
        /// public fields and those marked SerializeField, leaving a clone's other private fields at
        /// their defaults.
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized)
                        f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array array) {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType) {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as a plain class instance or a dictionary, is returned as
            // is, so the original and the clone share it. Unity gives the clone its own copy of
            // serializable classes.
            return value;
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) {
                        found = m;
                        break;
                    }
            methods[(type, name)] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            // A Start declared as IEnumerator is invoked, but nothing moves its enumerator, so its
            // body never runs. Unity runs such a Start as a coroutine.
            if (m != null && m.GetParameters().Length == 0)
                Guard(() => m.Invoke(mb, null));
        }

        /// <summary>Calls a method by name, as SendMessage and Invoke do: with the value when it takes one.</summary>
        public static void CallMethod(Object target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            // A missing method is skipped silently, whereas Unity logs an error both for Invoke
            // and for a SendMessage that requires a receiver.
            if (m == null)
                return;
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
            Guard(() => m.Invoke(target, args));
        }

        static void Guard(Action action)
        {
            try {
                action();
            } catch (Exception e) {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Exceptions.Add(e);
                Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy) {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) {
                co.done = true;
                return;
            }
            co.wakeFrame = Frame + 1;
            // Only WaitForSeconds delays beyond the next frame; yielding a Coroutine or an
            // AsyncOperation waits just one frame. Unity resumes only when that coroutine has
            // ended or that load is done.
            co.wakeTime = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal static void StopCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == mb && co.routine == routine)
                    co.done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == mb)
                    co.done = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb) => invokes.RemoveAll(e => e.target == mb);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int wakeFrame;
        internal float wakeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
