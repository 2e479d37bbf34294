// Stand-in for Standard Assets' CrossPlatformInputManager (not the input system): it reads back what
// the caller set; GetButtonDown is true once for each press.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> held = new HashSet<string>();
        private static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => pressed.Remove(name);

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetButtonDown(string name) { held.Add(name); pressed.Add(name); }
        public static void SetButtonUp(string name) => held.Remove(name);
    }
}
