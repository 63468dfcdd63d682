// Stand-in for the Unity engine (UnityEngine): screen, time, input, application, resources,
// logging, yield instructions, attributes and the small components the scripts use.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static float dpi { get; internal set; } = 96;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Time
    {
        /// <summary>Seconds since the last frame.</summary>
        public static float deltaTime { get; internal set; }
        /// <summary>Seconds since the scene started, at the start of this frame.</summary>
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        /// <summary>True during the one frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && Engine.keyDown == key;
        }
    }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit: the app quits");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // The URL is only printed; Unity opens it with the platform's browser or handler.
            Console.WriteLine("Application.OpenURL: " + url);
        }
    }

    public static class SystemInfo
    {
        public static int processorCount { get; internal set; } = Environment.ProcessorCount;
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        /// <summary>A Sprite named after the file where Resources/path.png lies beside the build, else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only sprites are found, from a PNG file on disk, and any other type gives null.
            // Unity loads assets of any type packed from the project's Resources folders.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (systemTypeInstance != typeof(Sprite) || !File.Exists(file))
                return null;
            return new Sprite { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }

    /// <summary>
    /// The Android bridge of a device is not rebuilt: each object records the calls made on it,
    /// and startActivity prints the intent it is given.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string className;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "startActivity")
                Console.WriteLine("Android " + className + ".startActivity: " + args[0]);
        }

        /// <summary>A call that returns an object gives this object back, as the intent builders do.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            return this is T self ? self : default;
        }

        public T GetStatic<T>(string fieldName)
        {
            // No Java field is read. Asking for a string gives the text className.fieldName, any
            // other type gets a new recording object of that name, and a T that is not string or
            // AndroidJavaObject fails the cast.
            object value = typeof(T) == typeof(string) ? className + "." + fieldName : new AndroidJavaObject(className + "." + fieldName);
            return (T)value;
        }

        void Record(string methodName, object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        }

        public override string ToString()
        {
            return className + " " + string.Join(" ", calls);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
