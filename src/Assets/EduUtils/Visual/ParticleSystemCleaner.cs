using EduUtils.Events;
using UnityEngine;

namespace EduUtils.Visual
{
    // When its particle system has finished: raises ParticleSystemDone once and destroys its object.
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        bool done;

        void Update()
        {
            ParticleSystem system = GetComponentInChildren<ParticleSystem>();
            if (done || (system != null && system.IsAlive()))
                return;

            done = true;
            RaiseParticleSystemDone();
            Destroy(gameObject);
        }
    }
}
