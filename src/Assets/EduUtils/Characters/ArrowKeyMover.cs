using UnityEngine;

namespace EduUtils.Characters
{
    // Moves its object up or down at its speed, for one frame's time, between minY and maxY.
    public class ArrowKeyMover : MonoBehaviour
    {
        public bool canMove = true;
        public float speed = 5;
        public float minY = -5;
        public float maxY = 5;

        public void moveUp()
        {
            Move(1);
        }

        public void moveDown()
        {
            Move(-1);
        }

        void Move(float direction)
        {
            if (!canMove)
                return;

            Vector3 position = transform.position;
            position.y = System.Math.Clamp(position.y + direction * speed * Time.deltaTime, minY, maxY);
            transform.position = position;
        }
    }
}
