// Stand-in for UnityEngine services and components (Time, Input, Debug, Application, Screen, Camera, Physics2D, Sprite, Animator, AnimationCurve, audio/particles): written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        internal static void ResetClock() { deltaTime = time = 0; timeScale = 1; frameCount = 0; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly bool[] held = new bool[3], down = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode k) => pressed.Contains(k);
        public static bool GetMouseButtonDown(int b) => b >= 0 && b < 3 && down[b];
        public static bool GetMouseButton(int b) => b >= 0 && b < 3 && held[b];
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        // Host feed.
        public static void PressKey(KeyCode k) => pressed.Add(k);
        public static void SetMouseButton(int button, bool isHeld)
        {
            if (held[button] == isHeld) return;
            held[button] = isHeld;
            if (isHeld) down[button] = true;
        }
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void EndFrame()
        {
            pressed.Clear(); axes.Clear();
            for (int i = 0; i < 3; i++) down[i] = false;
        }
        internal static void ResetAll()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) held[i] = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            Engine.errors.Add(message?.ToString() ?? "null");
        }
        public static void LogException(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
            Engine.errors.Add(e.GetType().Name + ": " + e.Message);
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.quitRequested = true;
        /// <summary>
        /// Settable here; in Unity persistentDataPath is read-only and chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shop-game");
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main { get; set; }

        float PixelSize => 2f * orthographicSize / Screen.height;
        /// <summary>
        /// Treats the camera as orthographic, facing +z, with its rotation ignored, unlike Unity,
        /// which also handles perspective and rotated cameras.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 screen)
        {
            var c = transform.position; var k = PixelSize;
            var o = new Vector3(c.x + (screen.x - Screen.width / 2f) * k, c.y + (screen.y - Screen.height / 2f) * k, c.z);
            return new Ray(o, Vector3.forward);
        }
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var c = transform.position; var k = PixelSize;
            return new Vector3((world.x - c.x) / k + Screen.width / 2f, (world.y - c.y) / k + Screen.height / 2f, world.z - c.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal virtual Vector2 Size => Vector2.zero;
        internal bool Hit(Vector2 p)
        {
            var s = transform.lossyScale;
            var c = (Vector2)transform.position + Vector2.Scale(offset, s);
            var size = Size;
            float ex = Math.Abs(size.x * s.x) / 2, ey = Math.Abs(size.y * s.y) / 2;
            return p.x >= c.x - ex && p.x <= c.x + ex && p.y >= c.y - ey && p.y <= c.y + ey;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Tests only the ray's origin against axis-aligned boxes and ignores the ray direction and
        /// distance, unlike Unity, which intersects the ray up to distance; among hits the smallest
        /// z wins, a tie going to the collider met later.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
        {
            Collider2D best = null; float bestZ = float.PositiveInfinity;
            foreach (var r in Engine.Roots)
                foreach (var c in r.GetComponentsInChildren<Collider2D>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy || !c.Hit(ray.origin)) continue;
                    float z = c.transform.position.z;
                    if (best == null || z <= bestZ) { best = c; bestZ = z; }
                }
            return new RaycastHit2D { collider = best };
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>
        /// Does nothing here; Unity's Animator.Play switches to the named state.
        /// </summary>
        public void Play(string stateName) { }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }
        /// <summary>
        /// Interpolates linearly between neighbouring keys, whereas Unity evaluates the keys'
        /// tangents, so a curve built from Keyframe(time, value) eases in Unity but runs straight
        /// here.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (t >= last.time) return last.value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                var a = keys[i]; var b = keys[i + 1];
                if (t > b.time) continue;
                float u = b.time > a.time ? (t - a.time) / (b.time - a.time) : 1f;
                return a.value + (b.value - a.value) * u;
            }
            return last.value;
        }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty here; Unity starts emitting particles.
        /// </summary>
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Empty here; Unity starts playing the clip.
        /// </summary>
        public void Play() { }
    }
}
