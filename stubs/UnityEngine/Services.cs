// Stand-in for the Unity engine, written for this project (not Unity's code): time, input (a settable
// device), application, cursor, coroutine yields and the Inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static float scale = 1f;

        /// <summary>
        /// Outside a fixed step each frame counts as exactly one sixtieth of a second times the
        /// time scale, unlike Unity, which measures the real time between frames.
        /// </summary>
        public static float deltaTime => Engine.inFixedStep ? 0.02f : scale / 60f;
        public static float timeScale { get => scale; set => scale = value; }
    }

    public enum KeyCode { Space = 32, L = 108, P = 112, Escape = 27 }

    public static class Input
    {
        static readonly HashSet<object> held = new HashSet<object>(), before = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// An axis that was never set gives 0 here, unlike Unity, which throws an exception for an
        /// axis name not defined in the input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);

        // Device side: the state holds until changed; Down and Up are seen in the one frame after a change.
        public static void SetKey(KeyCode key, bool pressed) => Set(key, pressed);
        public static void SetMouseButton(int button, bool pressed) => Set(button, pressed);
        public static void SetAxisRaw(string axisName, float value) => axes[axisName] = value;

        static void Set(object control, bool pressed)
        {
            if (pressed) held.Add(control); else held.Remove(control);
        }

        internal static void NewFrame()
        {
            down.Clear(); up.Clear();
            foreach (object c in held) if (!before.Contains(c)) down.Add(c);
            foreach (object c in before) if (!held.Contains(c)) up.Add(c);
            before.Clear(); before.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear(); before.Clear(); down.Clear(); up.Clear(); axes.Clear();
            mousePosition = new Vector3(0, 0, 0);
        }
    }

    public static class Application
    {
        internal static bool quitting;

        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static void Quit() => quitting = true;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal double resumeAt = double.NegativeInfinity;
        internal int lastFrame;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
