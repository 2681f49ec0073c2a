// Stand-in for Unity's engine: Input. There is no keyboard or mouse; the start presses keys with
// PressKey, each down for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Unity's key codes (the ones the game reads), with Unity's values.</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Delete = 127,
        KeypadPeriod = 266,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        PageUp = 280,
        PageDown = 281,
        Mouse0 = 323,
        Mouse1 = 324
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>No mouse wheel here.</summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;

        /// <summary>True during the one frame after the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKey(KeyCode key) => down.Contains(key);

        /// <summary>The key goes down for the next frame (called by the start).</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>No key pressed (Host.Reset).</summary>
        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
        }

        /// <summary>At the start of a frame: pressed keys go down, last frame's keys are released.</summary>
        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }
}
