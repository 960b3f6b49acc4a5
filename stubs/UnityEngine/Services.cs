// Stand-in for the Unity engine, not the engine itself: time, input, logging, randomness, preferences, camera,
// animator and audio, with no device behind them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds in this stub, whereas Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        N,
        Space,
        T,
    }

    /// <summary>
    /// A key's down and up are true in the one frame after the host presses or releases it.
    /// </summary>
    public static class Input
    {
        static HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static HashSet<KeyCode> _up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);

        public static void Press(KeyCode key)
        {
            _down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            _up.Add(key);
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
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
            Console.Error.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing in this stub, whereas Unity shows the line in the Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    public static class Random
    {
        static System.Random _random = new System.Random();

        public static int Range(int min, int max) => max > min ? _random.Next(min, max) : min;

        /// <summary>
        /// In this stub the result never reaches max, because NextDouble stays below 1, whereas
        /// Unity's float Range can return max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
    }

    /// <summary>
    /// Held in memory and saved to a plain file in the working folder, read back at the next start.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> _values = File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => _values.ContainsKey(key);

        public static float GetFloat(string key, float defaultValue = 0) =>
            _values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetFloat(string key, float value)
        {
            _values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            _values.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value)
        {
            _values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, _values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            _values.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        public static Camera main => Engine.Objects.FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// There is no sound device: a clip played is written to the console.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("Sound: " + clip.name);
        }
    }
}
