using UnityEngine;

namespace EduUtils.Visual
{
    // The scene's camera, for the scripts that need it.
    public class EDUCam : MonoBehaviour
    {
        public static EDUCam Instance { get; private set; }

        public Camera attachedCamera { get; private set; }

        void Awake()
        {
            Instance = this;
            attachedCamera = GetComponent<Camera>();
        }
    }
}
