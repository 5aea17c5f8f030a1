// A stand-in for the Unity engine: values, maths, time, prefs, settings and input, written from what
// the game's scripts call. The setters marked "host" let a program give input between frames.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => default;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Compares exactly, component by component, unlike Unity, whose Vector3 == also counts
        /// vectors that differ by a very small amount as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => default;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);

        public static float Round(float f) => (float)Math.Round(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
        public static float InverseLerp(float a, float b, float value) => a == b ? 0 : Clamp((value - a) / (b - a), 0, 1);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, unlike Unity's
        /// PlayerPrefs, which keep them between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Application
    {
        // One folder a program, so that the tests and the example never share their saves.
        static readonly string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "UnityStandIn", AppDomain.CurrentDomain.FriendlyName);

        /// <summary>
        /// Host record: Quit was called.
        /// </summary>
        public static bool quitRequested;

        public static string persistentDataPath => Directory.CreateDirectory(folder).FullName;

        /// <summary>
        /// Only records the request and the program keeps running, unlike a Unity player build,
        /// which closes.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public enum KeyCode { UpArrow, DownArrow }

    /// <summary>
    /// A button reads down (or up) only in the first frame after the host pressed (or released) it.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<string, int> downAt = new Dictionary<string, int>(), upAt = new Dictionary<string, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// Host: the names of the connected joysticks.
        /// </summary>
        public static string[] joystickNames = new string[0];

        public static bool GetButtonDown(string button) => downAt.TryGetValue(button, out int f) && f == Host.frames;
        public static bool GetButtonUp(string button) => upAt.TryGetValue(button, out int f) && f == Host.frames;
        /// <summary>
        /// An axis the host never set reads 0 here, while Unity throws for an axis name not defined
        /// in its input settings.
        /// </summary>
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static string[] GetJoystickNames() => joystickNames;

        /// <summary>
        /// Host: presses (down) or releases a button before the next frame.
        /// </summary>
        public static void SetButton(string button, bool down) => (down ? downAt : upAt)[button] = Host.frames + 1;

        /// <summary>
        /// Host: holds or lets go of a key.
        /// </summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key);
            else keys.Remove(key);
        }

        /// <summary>
        /// Host: sets an axis.
        /// </summary>
        public static void SetAxis(string axis, float value) => axes[axis] = value;

        internal static void Clear()
        {
            downAt.Clear();
            upAt.Clear();
            axes.Clear();
            keys.Clear();
            joystickNames = new string[0];
        }
    }
}
