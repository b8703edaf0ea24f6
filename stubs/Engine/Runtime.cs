// Stand-in for the game engine's application services: app info, saved preferences, the log,
// input and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static string identifier = "game";
        public static string version = "1.0";

        public static void OpenURL(string url)
        {
            // Only prints the address, where Unity opens it.
            Console.WriteLine("open URL: " + url);
        }

        public static void Quit()
        {
            // Only sets Engine.quit, where Unity closes the app.
            Engine.quit = true;
        }
    }

    /// <summary>
    /// Kept in memory, and written to the file the host names after each change.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values = new Dictionary<string, string>();
        internal static string file;

        internal static void Load(string path)
        {
            file = path;
            values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        static void Set(string key, string value)
        {
            values[key] = value;
            if (file != null)
            {
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button reports, and only from Engine.tapped, where Unity tracks every
            // button.
            return button == 0 && Engine.tapped;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            // Only Escape can be pressed, and it comes from Engine.backPressed; on Android, Unity
            // reports the back button as Escape.
            return key == KeyCode.Escape && Engine.backPressed;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}
