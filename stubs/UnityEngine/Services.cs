// Stand-in for Unity's engine: static services (Input, Application, Time, Debug, PlayerPrefs, SceneManager), coroutine types, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Input
    {
        // The host sets the pointer (a stand-in addition).
        public static Vector3 mousePosition { get; set; }

        // True during the Step after the host's Engine.HoldKey(key).
        public static bool GetKey(string name)
        {
            return Engine.KeyHeld(name);
        }
    }

    public static class Application
    {
        public static string loadedLevelName
        {
            get { return Engine.SceneName; }
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        /// <summary>
        /// Warnings, like errors below, print exactly as Log does with no level marker, while Unity
        /// records them under their own log types.
        /// </summary>
        public static void LogWarning(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine(Text(message));
        }

        // "Type: message", then the top of its stack.
        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
            Console.WriteLine(exception.StackTrace?.Split('\n')[0]);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    // Kept in a JSON file whose path the host sets (filePath is a stand-in addition); no path: memory only.
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> values;

        public static string filePath
        {
            get { return path; }
            set { path = value; values = null; }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Each Set and DeleteAll writes the whole file at once, while Unity keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            if (path == null)
                return;
            File.WriteAllText(path, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, object>();
                if (path != null && File.Exists(path))
                {
                    using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        if (p.Value.ValueKind == JsonValueKind.String)
                            values[p.Name] = p.Value.GetString();
                        else if (p.Value.ValueKind == JsonValueKind.Number && p.Value.TryGetInt32(out int i))
                            values[p.Name] = i;
                    }
                }
                return values;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal int resumeFrame;
        internal double resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The switch happens at the start of the next Engine.Step.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName);
        }
    }
}
