// Stand-in for the engine's player loop (UnityEngine): the life cycle of objects, frames, time,
// coroutines and clip events. The host program (example/) calls Load, Frame and Unload.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Real time that one frame stands for; game time is this times Time.timeScale.</summary>
        public const float FrameSeconds = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool loaded;
        private static bool endOfFrame;
        private static double fixedDebt;
        internal static double time;

        public static int frameCount { get; private set; }

        /// <summary>Set by Application.Quit; the host stops when it sees it.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>Every component of the scene in creation order, for the host to look up.</summary>
        public static IEnumerable<Component> Components => components.Where(c => !c.destroyed);

        /// <summary>Awake then OnEnable for every component of every active object, then sceneLoaded.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray()) Sync(c);
            }
            SceneManagement.SceneManager.RaiseSceneLoaded();
        }

        /// <summary>Disables, destroys and drops every object, and puts the engine back as it was at start.</summary>
        public static void Unload()
        {
            foreach (Component c in components.ToArray())
            {
                if (c.on) Disable(c);
                if (c.awoken) Send(c, "OnDestroy", Array.Empty<object>());
                c.destroyed = true;
            }
            foreach (GameObject go in objects) go.destroyed = true;
            ResetStatics(typeof(Engine).Assembly);
        }

        /// <summary>
        /// Puts every static field of an assembly's types back to its first value, as in a fresh
        /// process: a scene built after Unload starts as the program does. The first call notes the
        /// first values; an object that a field began with is replaced by a new one of its kind.
        /// </summary>
        public static void ResetStatics(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (type == typeof(FirstValues) || type.ContainsGenericParameters || type.Name.StartsWith("<") || type.IsEnum || type.IsInterface) continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsLiteral || field.IsInitOnly) continue;
                    if (!FirstValues.noted.TryGetValue(field, out object first)) FirstValues.noted[field] = first = field.GetValue(null);
                    if (first is Array array) first = array.Clone();
                    else if (first != null && !(first is string) && !first.GetType().IsValueType) first = Activator.CreateInstance(first.GetType(), true);
                    field.SetValue(null, first);
                }
            }
        }

        private static class FirstValues
        {
            internal static Dictionary<FieldInfo, object> noted = new Dictionary<FieldInfo, object>();
        }

        /// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, clip events, LateUpdate, end of frame.</summary>
        public static void Frame()
        {
            frameCount++;
            float step = FrameSeconds * Time.timeScale;
            Time.deltaTime = step;
            time += step;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.on && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start", Array.Empty<object>());
                }
            }
            for (fixedDebt += step; fixedDebt >= FrameSeconds - 1e-6; fixedDebt -= FrameSeconds)
            {
                Broadcast("FixedUpdate");
                Physics.Simulate(FrameSeconds);
            }
            Broadcast("Update");
            RunCoroutines(false);
            foreach (Animator animator in components.OfType<Animator>().ToArray()) animator.SendClipEvents();
            Broadcast("LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>Runs the frames that the given seconds of real time hold.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0 && !quitRequested; i--) Frame();
        }

        /// <summary>Sends a message with its argument to every active script, as the engine does for OnApplicationPause.</summary>
        public static void SendToAll(string message, object value)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.on) Send(mb, message, new[] { value });
            }
        }

        private static MonoBehaviour[] Behaviours() => components.OfType<MonoBehaviour>().ToArray();

        /// <summary>A pass goes to the behaviours that were on and started when it began and are still on.</summary>
        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.on && b.started).ToArray())
            {
                if (mb.on && !mb.destroyed) Send(mb, message, Array.Empty<object>());
            }
        }

        /// <summary>Brings the messages of an object and its children up to date after a change of activity.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!loaded || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Sync(c);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        /// <summary>Awake the first time the object is active; OnEnable or OnDisable when the state changes.</summary>
        internal static void Sync(Component c)
        {
            if (!loaded || c.destroyed) return;
            if (!c.awoken && c.gameObject.activeInHierarchy)
            {
                c.awoken = true;
                Send(c, "Awake", Array.Empty<object>());
            }
            bool shouldBeOn = c.gameObject.activeInHierarchy && (c is not Behaviour b || b.enabled);
            if (shouldBeOn && !c.on)
            {
                c.on = true;
                Send(c, "OnEnable", Array.Empty<object>());
            }
            else if (!shouldBeOn && c.on)
            {
                if (!c.gameObject.activeInHierarchy) StopCoroutines(c, null);
                Disable(c);
            }
        }

        private static void Disable(Component c)
        {
            c.on = false;
            c.Disabled();
            Send(c, "OnDisable", Array.Empty<object>());
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (Component c in go.components.ToArray()) Destroy(c);
                go.transform.parent = null;
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c.on) Disable(c);
                if (c.awoken) Send(c, "OnDestroy", Array.Empty<object>());
                StopCoroutines(c, null);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        /// <summary>Calls a script's method by name, private ones included; an exception is printed, as the engine does.</summary>
        internal static object Send(Component c, string method, object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), method, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            }
            return methods[(type, name, argCount)] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, method = method };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Component owner, string method)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && (method == null || co.method == method)) co.done = true;
            }
        }

        /// <summary>Runs a coroutine up to its next yield; a yielded IEnumerator runs nested.</summary>
        private static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = top.Current;
                co.frame = frameCount;
                co.atEndOfFrame = endOfFrame;
                if (top.Current is WaitForSeconds wait) co.until = time + wait.seconds;
                return;
            }
            co.done = true;
        }

        private static bool Ready(Coroutine co, bool atEnd)
        {
            bool nextFrame = co.frame < frameCount;
            switch (co.waitingFor)
            {
                case WaitForEndOfFrame _:
                    return atEnd && (nextFrame || !co.atEndOfFrame);
                case WaitForSeconds _:
                    return !atEnd && nextFrame && time >= co.until - 1e-6;
                case CustomYieldInstruction custom:
                    return !atEnd && nextFrame && !custom.keepWaiting;
                case Coroutine other:
                    return !atEnd && other.done;
                default:
                    return !atEnd && nextFrame;
            }
        }

        private static void RunCoroutines(bool atEnd)
        {
            endOfFrame = atEnd;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && Ready(co, atEnd)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
            endOfFrame = false;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
        public static float time => (float)Engine.time;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int frame;
        internal bool atEndOfFrame;
        internal double until;
        internal bool done;
    }

    /// <summary>Waits game time: with Time.timeScale at 0 it does not end.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => !predicate();
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
