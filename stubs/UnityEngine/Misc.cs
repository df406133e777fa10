// Stand-in for Unity's small engine types the scripts use: math, random, resources, application,
// logging, assets and attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1); }
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Abs(int i)
        {
            return Math.Abs(i);
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // 整数：不含上界
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }

        // 浮点：含上下界
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        // 存档目录：环境变量 PERSISTENT_DATA_PATH，否则用户目录下的一个文件夹
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".MengHuanCangQiong");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            // Unlike a Unity player, nothing exits: OnApplicationQuit goes at once to the live,
            // enabled behaviours, and the flag only ends Engine.Wait's frame loop.
            Engine.Broadcast("OnApplicationQuit");
            Engine.QuitRequested = true;
        }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// An in-memory string that starts empty, not the system clipboard that Unity reads and
        /// writes.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class Resources
    {
        // TextAsset 读程序旁 Resources/p.txt；Sprite 是名为 p 的空白占位图（美术资源缺失）
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) { name = path } : null;
            }
            if (typeof(T) == typeof(Sprite))
            {
                return (T)(Object)new Sprite { name = path };
            }
            // Any other asset type gives null, even where Unity would load it.
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    // 动画：场景可为某个状态设置动画事件（秒数、方法名），到时调用物体上行为的该方法
    public class Animator : Behaviour
    {
        public float speed = 1;
        private readonly Dictionary<string, KeyValuePair<float, string>> events = new Dictionary<string, KeyValuePair<float, string>>();
        private string state;
        private float stateTime;

        public void AddEvent(string stateName, float seconds, string method)
        {
            events[stateName] = new KeyValuePair<float, string>(seconds, method);
        }

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
        }

        internal void Tick(float dt)
        {
            if (state == null || !events.TryGetValue(state, out KeyValuePair<float, string> e))
            {
                return;
            }
            float before = stateTime;
            stateTime += dt * speed;
            if (before < e.Key && stateTime >= e.Key)
            {
                state = null;
                Engine.SendMessage(gameObject, e.Value);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute()
        {
        }

        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
