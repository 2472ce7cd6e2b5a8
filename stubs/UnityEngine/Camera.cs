// Stand-in for the Unity engine: Camera, orthographic, on a screen of 1920 x 1080 pixels.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal const float ScreenWidth = 1920, ScreenHeight = 1080;

        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled)
                        return cam;
                return null;
            }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / ScreenHeight; } }

        /// <summary>
        /// Maps as an unrotated orthographic camera whatever its settings. Unity also applies the
        /// camera's rotation and, for a perspective camera, projects through its view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - ScreenWidth / 2) * UnitsPerPixel, c.y + (position.y - ScreenHeight / 2) * UnitsPerPixel, c.z + position.z);
        }

        internal Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + ScreenWidth / 2, (position.y - c.y) / UnitsPerPixel + ScreenHeight / 2, 0);
        }
    }
}
