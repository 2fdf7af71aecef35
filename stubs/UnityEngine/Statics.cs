// Stand-in of the Unity engine: the static services (time, log, random, screen, input, application,
// saved preferences, JSON, physics).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        /// <summary>
        /// Messages print only when isDebugBuild is set, and warnings and errors go through the
        /// same check; Unity logs all three in release builds too, and its isDebugBuild cannot be
        /// set.
        /// </summary>
        public static void Log(object message)
        {
            if (isDebugBuild)
                Console.WriteLine(message);
        }

        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true) {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude <= 1f)
                        return v;
                }
            }
        }
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>Reads the shape of the screen; what a script asks for is kept and not obeyed.</summary>
        public static ScreenOrientation orientation
        {
            get => height > width ? ScreenOrientation.Portrait : ScreenOrientation.Landscape;
            set { }
        }
    }

    public enum KeyCode { None = 0, Escape = 27, Menu = 319 }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool button, buttonDown, buttonUp;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only the left button (0) is tracked, and only keys passed to PressKey are seen; Unity
        /// reads every button and key from the device.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && button;
        public static bool GetMouseButtonDown(int b) => b == 0 && buttonDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && buttonUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>Host side: the mouse for the next frame.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !button)
                buttonDown = true;
            if (!pressed && button)
                buttonUp = true;
            button = pressed;
        }

        /// <summary>Host side: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonDown = buttonUp = false;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = "data";
        /// <summary>
        /// These are fixed values here, never the editor and always a local network, where Unity
        /// reports the real ones.
        /// </summary>
        public static bool isEditor => false;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            // Only sets Engine.QuitRequested, where Unity closes the player.
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Preferences kept in one JSON file under persistentDataPath, written by Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath) {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out JsonElement e) ? e.GetInt32() : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out JsonElement e) ? e.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out JsonElement e) ? e.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetFloat(string key, float value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);

        /// <summary>
        /// Preferences reach the file only here; Unity also writes them when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>Public fields of plain classes to and from JSON, handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Physics
    {
        /// <summary>The nearest box collider the ray meets, each an axis-aligned box around its turned size.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 d = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Engine.colliders) {
                // Colliders other than BoxCollider are skipped, where Unity hits colliders of
                // every shape.
                if (!c.enabled || !c.gameObject.activeInHierarchy || !(c is BoxCollider box))
                    continue;
                Bounds b = box.bounds;
                float near = 0f, far = float.MaxValue;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far)
                    && Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far)
                    && Slab(origin.z, d.z, b.min.z, b.max.z, ref near, ref far)
                    && near < best) {
                    best = near;
                    hit.collider = c;
                    hit.distance = near;
                }
            }
            return hit.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f)
                return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
