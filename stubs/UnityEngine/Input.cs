// Stand-in for Unity's Input and TouchScreenKeyboard: plain state (mouse position and buttons); no button is pressed.
namespace UnityEngine
{
    public static class Input
    {
        static bool[] sDown = new bool[3], sWasDown = new bool[3];
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Never true here, since nothing sets sDown; Unity reports the real mouse.
        /// </summary>
        public static bool GetMouseButton(int button) { return sDown[button]; }
        public static bool GetMouseButtonUp(int button) { return !sDown[button] && sWasDown[button]; }
        internal static void EndFrame() { sDown.CopyTo(sWasDown, 0); }
        internal static void Reset() { sDown = new bool[3]; sWasDown = new bool[3]; mousePosition = Vector3.zero; }
    }

    public class TouchScreenKeyboard
    {
        public static Rect area { get { return new Rect(0f, 0f, 0f, 0f); } }
    }
}
