// Stand-in for the Unity engine: MonoBehaviour, the base of the games' scripts.
// Messages (Awake, Start, Update, OnMouseDown...) are found by name and may be private.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void Awaken()
        {
            base.Awaken();
            Engine.Send(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
    }
}
