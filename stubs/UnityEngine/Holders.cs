// Stand-in for the Unity engine: components and assets that only hold values (no rendering, no
// sound output), the camera, Debug, Gizmos, PlayerPrefs, JsonUtility and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Components and assets here only store what scripts assign to them. Sound, animation and
    /// gizmo calls do nothing, Debug prints to the console, and PlayerPrefs lives in a JSON file
    /// rather than the platform's own store.
    /// </summary>
    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioClip : Object { }

    /// <summary>Nothing is drawn, so nothing reads the parameters it is given.</summary>
    public class Animator : Behaviour
    {
        public void SetFloat(string parameter, float value) { }
        public void SetTrigger(string parameter) { }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipY;
        public Material material;
    }

    public class TrailRenderer : Component
    {
        public bool emitting;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        public void Play() { }
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Camera : Behaviour
    {
        /// <summary>The screen the pointer moves on, in pixels.</summary>
        internal const float ScreenWidth = 1280f, ScreenHeight = 720f;

        public float orthographicSize = 5f;

        /// <summary>The live camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>For an orthographic camera looking down z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float halfHeight = orthographicSize;
            // Unlike Unity, the screen is fixed at 1280 by 720 pixels instead of the real game
            // view, and the camera's rotation is ignored. With orthographicSize 5 the half width
            // is 5 * 1280 / 720 ≈ 8.89, so the pointer at (1280, 720) maps to the camera position
            // plus (8.89, 5).
            float halfWidth = orthographicSize * ScreenWidth / ScreenHeight;
            Vector3 center = transform.position;
            return new Vector3(
                center.x + (screen.x / ScreenWidth * 2f - 1f) * halfWidth,
                center.y + (screen.y / ScreenHeight * 2f - 1f) * halfHeight,
                center.z + screen.z);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Kept in a JSON file: the path in UNITY_PLAYERPREFS, else playerprefs.json here.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        private static Store store;

        private static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.json";

        private static Store Values => store ??= Read();

        internal static void Load() => store = Read();

        private static Store Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();

        public static int GetInt(string key, int defaultValue = 0) => Values.ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.floats.TryGetValue(key, out float value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values.ints[key] = value;
        public static void SetFloat(string key, float value) => Values.floats[key] = value;
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public static class JsonUtility
    {
        /// <summary>Public fields of [Serializable] classes.</summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
