using UnityEngine;

namespace EduUtils.GameUtil
{
    // The hearts of the player: its children.
    public class LifeHUD : MonoBehaviour
    {
        // Hides one heart and returns how many still show.
        public int decreaseLifes()
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                    break;
                }
            }

            int lifes = 0;
            foreach (Transform heart in transform)
                if (heart.gameObject.activeSelf)
                    lifes++;
            return lifes;
        }
    }
}
