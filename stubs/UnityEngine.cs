// Stand-in for the Unity engine, which cannot run here: only the members that the scripts in src/
// call, plus the little that player/ needs to drive them (add a script to an object, send a script
// its messages, press a key for a frame, run the invokes that came due, see a requested scene).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name) { this.name = name; }

        public void SetActive(bool value) { activeSelf = value; }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method of that name, whatever its access, on each script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var component in components.ToArray())
                (component as MonoBehaviour)?.Call(methodName, value);
        }
    }

    public class Component
    {
        public GameObject gameObject;
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
        readonly List<(string method, double due, float repeatRate)> invokes = new List<(string, double, float)>();

        public static void print(object message) { Console.WriteLine(message); }

        /// <summary>Calls the method after this many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            invokes.Add((methodName, Time.timeAsDouble + time, 0));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add((methodName, Time.timeAsDouble + time, repeatRate));
        }

        /// <summary>Runs the invokes whose time has come; a repeating one is due again a rate later.</summary>
        public void RunDueInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var (method, due, repeatRate) = invokes[i];
                if (due > Time.timeAsDouble)
                    continue;
                if (repeatRate > 0)
                    invokes[i] = (method, due + repeatRate, repeatRate);
                else
                    invokes.RemoveAt(i--);
                Call(method, null);
            }
        }

        internal void Call(string methodName, object value)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        /// <summary>Scaled seconds since the player started; invokes fall due on it.</summary>
        public static double timeAsDouble;
    }

    /// <summary>Kept in memory while the player runs; an unset key reads 0 or "".</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { return values.TryGetValue(key, out var value) && value is int number ? number : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return values.TryGetValue(key, out var value) && value is string text ? text : ""; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void Save() { }
    }

    public static class Application
    {
        public static int loadedLevel;
        /// <summary>The scene asked for, which the player loads after the frame.</summary>
        public static int? requestedLevel;
        public static bool quitRequested;

        public static void LoadLevel(int index) { requestedLevel = index; }
        public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
        public static void Quit() { quitRequested = true; }
    }

    public static class Input
    {
        /// <summary>The key held down for the current frame.</summary>
        public static KeyCode keyDown;

        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == keyDown; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public bool enabled = true;
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
    }
}
