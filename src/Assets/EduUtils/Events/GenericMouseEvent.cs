using UnityEngine;

namespace EduUtils.Events
{
    // Raises MouseEvent for the mouse messages of its object; the target is the T on the object,
    // or the object itself when T is GameObject.
    public class GenericMouseEvent<T> : MonoBehaviour
    {
        public delegate void MouseDelegate(T target, MouseEventType type);

        public event MouseDelegate MouseEvent;

        void OnMouseDown()
        {
            Raise(MouseEventType.Down);
        }

        void OnMouseUp()
        {
            Raise(MouseEventType.up);
        }

        void OnMouseUpAsButton()
        {
            Raise(MouseEventType.CLICK);
        }

        void Raise(MouseEventType type)
        {
            if (MouseEvent == null)
                return;

            T target = typeof(T) == typeof(GameObject) ? (T)(object)gameObject : GetComponent<T>();
            MouseEvent(target, type);
        }
    }
}
