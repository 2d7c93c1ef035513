// Plain stand-in for the Unity engine, not Unity's code: the values, settings, input, sprites and sound that
// this game's scripts call, written from those calls. Nothing is drawn or heard: sounds are written down.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t));
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/30 second, so three seconds are 90 frames, unlike Unity,
        /// where deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 1 / 30f;
        internal static float time;
    }

    public enum KeyCode { Space }

    public static class Input
    {
        // set by the stand-in player: the pointer, and the keys pressed in the next frame
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    // kept in memory for the run of the player
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => prefs.TryGetValue(key, out object value) ? (int)value : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out object value) ? (string)value : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    // the stand-in's screen is measured in world units from the camera's position
    public class Camera : Component
    {
        /// <summary>
        /// This returns the first camera on an active object with no tag check, unlike Unity, which
        /// returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Bounds bounds;
        Dictionary<string, object> properties = new Dictionary<string, object>();

        public void GetPropertyBlock(MaterialPropertyBlock block) => block.values = new Dictionary<string, object>(properties);
        public void SetPropertyBlock(MaterialPropertyBlock block) => properties = new Dictionary<string, object>(block.values);
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public float GetFloat(string name) => (float)values[name];
        public Color GetColor(string name) => (Color)values[name];
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }

    // nothing animates in the stand-in: a trigger is taken and dropped
    public class Animator : Component
    {
        public void SetTrigger(string name) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        // what the speakers would have played, in order, for the stand-in player's screen
        public static readonly List<string> played = new List<string>();

        public float volume = 1;
        public bool loop, isPlaying;
        public AudioClip clip;

        public void Play() { isPlaying = true; played.Add(clip.name); }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
        /// <summary>
        /// The volume scale and the source's volume are ignored here, unlike Unity, which scales
        /// the sound by both; only the clip's name is recorded.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => played.Add(oneShot.name);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }
}
