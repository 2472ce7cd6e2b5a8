/*
 * A base for components that report a finished particle system. Subclasses call
 * RaiseParticleSystemDone, which calls every subscriber with this component.
 */
using UnityEngine;

namespace EduUtils.Events
{
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);

        public event ParticlySystemDoneDelegate ParticleSystemDone;

        protected void RaiseParticleSystemDone()
        {
            if (ParticleSystemDone != null)
                ParticleSystemDone(this);
        }
    }
}
