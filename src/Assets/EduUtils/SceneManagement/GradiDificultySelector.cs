using EduUtils.Events;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.SceneManagement
{
    // Its children are the grades to choose from: a click on one selects it and hides the selector.
    public class GradiDificultySelector : MonoBehaviour
    {
        public int selectedLevel;

        public event UnityAction LevelSelcted;

        void Start()
        {
            foreach (Transform grade in transform)
                grade.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += GradeClicked;
        }

        void GradeClicked(GameObject target, MouseEventType type)
        {
            if (type != MouseEventType.CLICK)
                return;

            for (int i = 0; i < transform.childCount; i++)
                if (transform.GetChild(i).gameObject == target)
                    selectedLevel = i;

            if (LevelSelcted != null)
                LevelSelcted();
            gameObject.SetActive(false);
        }
    }
}
