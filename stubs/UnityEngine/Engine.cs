// Stand-in for Unity's player loop: the scene, frames on simulated time, messages, coroutines,
// deferred destruction and scene loading. The host (example/) registers a builder per build index
// and drives frames through Engine; nothing here is Unity's own API except Time, Coroutine,
// WaitForSeconds and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameSeconds = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static bool building;
        private static int pendingScene = -1;
        private static float fixedTime;
        internal static int activeScene = -1;

        public static bool QuitRequested { get; internal set; }

        public static IList<GameObject> Roots
        {
            get { return roots; }
        }

        public static void RegisterScene(int buildIndex, Action builder)
        {
            builders[buildIndex] = builder;
        }

        // 预制体在场景之外：在 Instantiate 复制进场景之前收不到任何消息
        public static void MakePrefab(GameObject go)
        {
            RemoveRoot(go);
        }

        // 载入场景（测试与宿主启动时用），立即生效
        public static void LoadScene(int buildIndex)
        {
            QuitRequested = false;
            Time.timeScale = 1;
            fixedTime = 0;
            pendingScene = buildIndex;
            DoLoadScene();
        }

        public static void Frame()
        {
            Time.deltaTime = FrameSeconds * Time.timeScale;
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.enableCalled && !b.started && IsLive(b.gameObject) && !b.IsDestroyed())
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            fixedTime += FrameSeconds * Time.timeScale;
            while (fixedTime >= FrameSeconds - 1e-6f)
            {
                fixedTime -= FrameSeconds;
                Time.deltaTime = FrameSeconds;
                foreach (Behaviour b in LiveBehaviours())
                {
                    if (b.started && IsLive(b.gameObject) && !b.IsDestroyed())
                    {
                        Send(b, "FixedUpdate");
                    }
                }
            }
            Time.deltaTime = FrameSeconds * Time.timeScale;
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.started && IsLive(b.gameObject) && !b.IsDestroyed())
                {
                    // Each frame sends Start, FixedUpdate and Update only; unlike Unity, there is
                    // no LateUpdate pass.
                    Send(b, "Update");
                    if (b is Animator animator)
                    {
                        animator.Tick(Time.deltaTime);
                    }
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && (co.owner.IsDestroyed() || !co.owner.gameObject.activeInHierarchy))
                {
                    co.done = true;
                }
                if (!co.done)
                {
                    co.Resume(Time.deltaTime);
                }
            }
            coroutines.RemoveAll(co => co.done);
            ProcessDestroyQueue();
            if (pendingScene >= 0)
            {
                DoLoadScene();
            }
        }

        // 运行若干秒（未缩放的真实时间）的帧
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameSeconds));
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        internal static void RequestScene(int buildIndex)
        {
            pendingScene = buildIndex;
        }

        private static void DoLoadScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject root in roots.ToArray())
            {
                DestroyNow(root);
            }
            roots.Clear();
            behaviours.RemoveAll(b => b.IsDestroyed());
            coroutines.Clear();
            destroyQueue.Clear();
            activeScene = index;
            building = true;
            try
            {
                // An index with no registered builder throws KeyNotFoundException here, whereas
                // Unity logs an error and loads nothing.
                builders[index]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (root.activeSelf)
                {
                    Activate(root);
                }
            }
        }

        private static List<Behaviour> LiveBehaviours()
        {
            behaviours.RemoveAll(b => b.IsDestroyed());
            return behaviours.FindAll(b => b.enabled && IsLive(b.gameObject));
        }

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static bool IsLive(GameObject go)
        {
            if (building || go.destroyed || !go.activeInHierarchy)
            {
                return false;
            }
            Transform t = go.transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            return roots.Contains(t.gameObject);
        }

        // 物体在层级中变为激活：先 Awake 再 OnEnable，按层级顺序
        internal static void Activate(GameObject go)
        {
            if (!IsLive(go))
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && !b.destroyed)
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                    if (b.enabled && !b.enableCalled && IsLive(go))
                    {
                        b.enableCalled = true;
                        Send(b, "OnEnable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enableCalled)
                {
                    b.enableCalled = false;
                    if (b is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                    }
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        private static void ProcessDestroyQueue()
        {
            // Destroyed objects and components get OnDisable but never OnDestroy, which Unity
            // sends after OnDisable.
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in queue)
                {
                    if (obj is GameObject go && !go.destroyed)
                    {
                        if (go.transform.parent != null)
                        {
                            go.transform.parent.children.Remove(go.transform);
                        }
                        DestroyNow(go);
                        RemoveRoot(go);
                    }
                    else if (obj is Component c && !c.destroyed)
                    {
                        if (c is Behaviour b && b.enableCalled)
                        {
                            b.enableCalled = false;
                            Send(b, "OnDisable");
                        }
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                    }
                }
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (IsLive(go))
            {
                Deactivate(go);
            }
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                DestroyNow(child.gameObject);
            }
        }

        // 场景中所有活动的行为收到同名消息（OnApplicationQuit 等）
        internal static void Broadcast(string message)
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                Send(b, message);
            }
        }

        // 调用行为上的消息方法；抛出的异常写到 stderr，游戏继续
        internal static void Send(Behaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message, 0);
            if (m != null)
            {
                // A message method that returns IEnumerator, such as an IEnumerator Start, is
                // invoked and its result dropped, so its body never runs; Unity would run it as a
                // coroutine.
                Call(() => m.Invoke(b, null));
            }
        }

        internal static void SendMessage(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Send(b, message);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // 运行一段游戏代码；异常如 Unity 一样记录到 stderr
        public static bool Call(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
        }

        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // Instantiate：指向复制树内部的引用改指向副本
        internal static void RemapFields(Component comp, Dictionary<object, object> map)
        {
            for (Type t = comp.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(comp);
                    if (value == null || f.Name.Contains("k__BackingField") && f.Name.Contains("gameObject"))
                    {
                        continue;
                    }
                    if (value is Object o)
                    {
                        if (map.TryGetValue(o, out object mapped))
                        {
                            f.SetValue(comp, mapped);
                        }
                    }
                    else if (value is UnityEventBase e)
                    {
                        f.SetValue(comp, e.CloneRemapped(map));
                    }
                    else if (value is Array arr && !f.IsInitOnly)
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            object item = copy.GetValue(i);
                            if (item != null && map.TryGetValue(item, out object mappedItem))
                            {
                                copy.SetValue(mappedItem, i);
                            }
                        }
                        f.SetValue(comp, copy);
                    }
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a fixed 0.02 seconds times timeScale per frame rather than measured frame
        /// time as in Unity, and Unity's other Time members such as time and unscaledDeltaTime are
        /// absent.
        /// </summary>
        public static float deltaTime { get; internal set; } = Engine.FrameSeconds;
        public static float timeScale { get; set; } = 1;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // 协程：第一步立即运行，随其物体结束
    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private float waitLeft;
        private Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal void Resume(float dt)
        {
            if (waitLeft > 0)
            {
                waitLeft -= dt;
                if (waitLeft > 1e-6f)
                {
                    return;
                }
            }
            if (waitFor != null && !waitFor.done)
            {
                return;
            }
            Step();
        }

        internal void Step()
        {
            waitLeft = 0;
            waitFor = null;
            try
            {
                while (!done && stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    object current = top.Current;
                    if (current is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    if (current is WaitForSeconds w)
                    {
                        waitLeft = w.seconds;
                    }
                    else if (current is Coroutine c)
                    {
                        waitFor = c;
                    }
                    return;
                }
                done = true;
            }
            catch (Exception e)
            {
                done = true;
                Engine.LogException(e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {

        // 在帧末载入（宿主为每个序号登记了场景构建）
        public static void LoadScene(int sceneBuildIndex)
        {
            // Unlike Unity, only a build index is accepted, not a scene name or path.
            Engine.RequestScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            // Before any load this gives build index -1; in Unity there is always an active scene.
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}
