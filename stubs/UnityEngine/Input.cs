// Stand-in for the Unity engine: Input, the mouse that the host moves and presses (button 0).
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mouseScreen; } }

        public static bool GetMouseButton(int button) { return button == 0 && Engine.held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.up; }
    }
}
