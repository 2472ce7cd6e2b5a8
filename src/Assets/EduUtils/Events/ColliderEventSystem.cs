/*
 * Passes the 2D physics messages of its object on as C# events. An entered trigger passes on the
 * other collider, and a collision passes on the collider it struck; each event also passes this
 * component as the sender.
 */
using UnityEngine;

namespace EduUtils.Events
{
    // Raises the 2D physics contacts of its object.
    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void ColliderDelegate(ColliderEventSystem eventTarget, Collider2D other);

        public event ColliderDelegate TriggerEntered;
        public event ColliderDelegate ColliderEntered;

        void OnTriggerEnter2D(Collider2D other)
        {
            // The check skips the call when no one has subscribed, because raising an event that
            // has no handlers would throw.
            if (TriggerEntered != null)
                TriggerEntered(this, other);
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (ColliderEntered != null)
                ColliderEntered(this, collision.collider);
        }
    }
}
