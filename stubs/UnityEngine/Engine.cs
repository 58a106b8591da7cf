// Stand-in for the Unity engine: the player loop (messages, coroutines, Invoke, deferred Destroy,
// scene loading, Instantiate) and the host's part: scene builders, prefabs, frames, input, layers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> all = new List<GameObject>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static double lastFrameTime;
        private static float fixedTime;
        private static int frameCount;
        /// <summary>While above zero, new objects get no messages (a scene or a clone is being built).</summary>
        private static int hold;
        internal static string activeScene = "";
        internal static string pendingScene;
        internal static readonly string[] layerNames = new string[32];

        /// <summary>Lets the host name the layers, as the project settings do.</summary>
        public static void NameLayer(int index, string layerName) => layerNames[index] = layerName;

        public static void RegisterScene(string sceneName, Action builder) => sceneBuilders[sceneName] = builder;

        /// <summary>An object that is not live: no messages, not found; Instantiate gives a live clone.</summary>
        public static GameObject Prefab(string prefabName)
        {
            GameObject go = new GameObject(prefabName);
            go.prefab = true;
            Sync(go);
            return go;
        }

        /// <summary>Empties the world and the clock, and reads PlayerPrefs again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in all.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            all.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingScene = null;
            activeScene = "";
            Time.time = 0f;
            Time.timeScale = 1f;
            fixedTime = 0f;
            lastFrameTime = clock.Elapsed.TotalSeconds;
            Input.Clear();
            Physics2D.Clear();
            PlayerPrefs.Load();
        }

        /// <summary>Runs frames, each taking about a sixtieth of a second, for that many seconds.</summary>
        public static void Run(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (clock.Elapsed.TotalSeconds < end)
            {
                Frame();
                double next = lastFrameTime + 1.0 / 60.0;
                double wait = Math.Min(next, end) - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        /// <summary>One frame; its game time is the real time since the last one, at most a third of a second.</summary>
        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            float realDelta = (float)Math.Min(now - lastFrameTime, 1.0 / 3.0);
            lastFrameTime = now;
            frameCount++;

            if (pendingScene != null) LoadPendingScene();

            Time.deltaTime = realDelta * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            RunStarts();
            float frameDelta = Time.deltaTime;
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = frameDelta;

            RunStarts();
            Broadcast("Update");
            ResumeCoroutines();
            RunInvokes();
            Broadcast("LateUpdate");
            RunDestroys();
            Input.EndFrame();
        }

        internal static void Register(GameObject go)
        {
            all.Add(go);
            Sync(go);
        }

        internal static IEnumerable<GameObject> Live()
        {
            foreach (GameObject go in all.ToArray())
            {
                if (go.IsLive && go.activeInHierarchy) yield return go;
            }
        }

        /// <summary>
        /// Brings the messages of an object and its children in line with their state: Awake and
        /// OnEnable when one becomes live and active, OnDisable (and the end of its coroutines) when
        /// it stops being so.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            if (hold > 0) return;
            bool shouldRun = go.IsLive && go.activeInHierarchy;
            if (shouldRun && !go.running)
            {
                go.running = true;
                foreach (Component component in go.components.ToArray()) Wake(component);
            }
            else if (!shouldRun && go.running)
            {
                go.running = false;
                foreach (Component component in go.components.ToArray())
                {
                    if (component is Behaviour behaviour && behaviour.enabled && behaviour.awakened) Send(behaviour, "OnDisable");
                    if (component is MonoBehaviour owner) StopCoroutines(owner);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static void Wake(Component component)
        {
            if (!component.awakened)
            {
                component.awakened = true;
                Send(component, "Awake");
            }
            if (component is Behaviour behaviour && behaviour.enabled && component.gameObject.running && !component.destroyed)
            {
                Send(component, "OnEnable");
            }
        }

        private static void RunStarts()
        {
            foreach (GameObject go in all.ToArray())
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && go.running && behaviour.enabled && behaviour.awakened && !behaviour.started)
                    {
                        behaviour.started = true;
                        if (Send(behaviour, "Start") is IEnumerator routine) StartCoroutine(behaviour, routine);
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (GameObject go in all.ToArray())
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && go.running && behaviour.enabled && behaviour.started && !behaviour.destroyed)
                    {
                        Send(behaviour, message);
                    }
                }
            }
        }

        /// <summary>Calls the named message on a component if its class has one; an exception is printed, not thrown.</summary>
        internal static object Send(Component component, string message, object argument = null)
        {
            MethodInfo method = FindMessage(component.GetType(), message);
            if (method == null) return null;
            try
            {
                return method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>A script's exception is printed with the line it came from, and the frame goes on.</summary>
        private static void LogException(Exception e) =>
            Debug.LogError($"{e.GetType().Name}: {e.Message} {e.StackTrace?.Split('\n')[0].Trim()}");

        /// <summary>Sends the message to every script on the object.</summary>
        internal static void SendToObject(GameObject go, string message, object argument)
        {
            if (!go.running) return;
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour && !component.destroyed) Send(component, message, argument);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == message && method.GetParameters().Length <= 1) found = method;
                }
            }
            messages[(type, message)] = found;
            return found;
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.running)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive or destroyed");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine == null || coroutine.done) return;
            coroutine.done = true;
            coroutines.Remove(coroutine);
            if (!coroutine.running) (coroutine.routine as IDisposable)?.Dispose();
        }

        private static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines.ToArray()) if (coroutine.owner == (object)owner) StopCoroutine(coroutine);
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.running = true;
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            coroutine.running = false;
            if (coroutine.done) return;
            coroutine.frame = frameCount;
            if (!more)
            {
                StopCoroutine(coroutine);
                // A routine waiting for this one goes on at once.
                foreach (Coroutine waiting in coroutines.ToArray())
                {
                    if (waiting.waitingFor == coroutine && !waiting.done) Step(waiting);
                }
                return;
            }
            coroutine.waitingFor = coroutine.routine.Current;
            if (coroutine.waitingFor is WaitForSeconds wait) coroutine.resumeAt = Time.time + wait.seconds;
        }

        private static void ResumeCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done || coroutine.frame == frameCount) continue;
                bool ready = coroutine.waitingFor switch
                {
                    WaitForSeconds _ => Time.time >= coroutine.resumeAt,
                    Coroutine other => other.done,
                    AsyncOperation operation => operation.isDone,
                    _ => true,
                };
                if (ready) Step(coroutine);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

        private static void RunInvokes()
        {
            foreach (var invoke in invokes.ToArray())
            {
                if (Time.time < invoke.at) continue;
                invokes.Remove(invoke);
                if (invoke.owner != null) Send(invoke.owner, invoke.method);
            }
        }

        // Destroy

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (target is null) return;
            destroys.Add((target, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (var entry in destroys.ToArray())
            {
                if (Time.time + 1e-4f < entry.at) continue;
                destroys.Remove(entry);
                DestroyNow(entry.target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is Component component)
            {
                if (component is Behaviour behaviour && behaviour.enabled && behaviour.awakened && component.gameObject.running) Send(behaviour, "OnDisable");
                if (component is MonoBehaviour owner) StopCoroutines(owner);
                if (component.awakened) Send(component, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            if (target is GameObject go)
            {
                go.destroyed = true;
                Sync(go);
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components.ToArray())
            {
                if (component.awakened) Send(component, "OnDestroy");
                component.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            all.Remove(go);
        }

        // Scenes

        private static void LoadPendingScene()
        {
            string sceneName = pendingScene;
            pendingScene = null;
            if (!sceneBuilders.TryGetValue(sceneName, out Action builder))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in all.ToArray())
            {
                if (go.transform.parent == null && go.IsLive && !go.keep) DestroyNow(go);
            }
            all.RemoveAll(go => !go.IsLive);
            activeScene = sceneName;
            Debug.Log($"Scene {sceneName}");
            hold++;
            try
            {
                builder();
            }
            finally
            {
                hold--;
            }
            // Every Awake of the scene comes before any Start.
            foreach (GameObject go in all.ToArray()) if (go.transform.parent == null) Sync(go);
        }

        // Instantiate

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            hold++;
            try
            {
                copy = CopyTree(source, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                }
                copy.name = source.name + "(Clone)";
                // When a parent is given, the position and rotation arguments are ignored in this
                // stub, and the clone keeps the source's local placement under that parent.
                // Unity's Instantiate with a position, rotation and parent puts the clone at that
                // world position and rotation.
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
                else
                {
                    copy.transform.position = position ?? source.transform.position;
                    copy.transform.rotation = rotation ?? source.transform.rotation;
                }
            }
            finally
            {
                hold--;
            }
            Sync(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeFlag = source.activeFlag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                if (component is Behaviour behaviour) ((Behaviour)clone).enabledFlag = behaviour.enabledFlag;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary>
        /// Copies the serialized fields (public or [SerializeField]); references into the original
        /// hierarchy point into the copy.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // This stub copies every public field, including those marked [NonSerialized].
                    // Unity does not serialize such fields, so its Instantiate leaves them at the
                    // clone's own initial values.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        if (TryCopyValue(field.GetValue(from), field.FieldType, map, out object value)) field.SetValue(to, value);
                    }
                }
            }
        }

        private static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (value is Object unityObject)
            {
                copy = map.TryGetValue(unityObject, out Object mapped) ? mapped : unityObject;
                return true;
            }
            if (type.IsValueType) return true;
            if (value is Array array)
            {
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!TryCopyValue(array.GetValue(i), type.GetElementType(), map, out object element)) return false;
                    arrayCopy.SetValue(element, i);
                }
                copy = arrayCopy;
                return true;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    if (!TryCopyValue(item, type.GetGenericArguments()[0], map, out object element)) return false;
                    listCopy.Add(element);
                }
                copy = listCopy;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return true;
            }
            return false;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// This stub fixes the value at 0.02 seconds and it cannot be set. In Unity,
        /// Time.fixedDeltaTime is settable, and 0.02 is only its default.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;
        internal int frame;
        internal bool done;
        internal bool running;
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// In this stub, isDone is always true, so a coroutine yielding an AsyncOperation goes on
        /// at its next resume. Unity's AsyncOperation reports false until the operation has
        /// finished.
        /// </summary>
        public virtual bool isDone => true;
    }
}
