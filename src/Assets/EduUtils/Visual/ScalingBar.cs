using UnityEngine;

namespace EduUtils.Visual
{
    // A bar filled from 0 to 100 percent along its x scale.
    public class ScalingBar : MonoBehaviour
    {
        [SerializeField]
        float filled;

        public float precentage
        {
            get { return filled; }
            set
            {
                filled = value;
                Vector3 scale = transform.localScale;
                transform.localScale = new Vector3(value / 100, scale.y, scale.z);
            }
        }
    }
}
