using UnityEngine;

namespace EduUtils.Sound
{
    // A clip added to the SoundManager on a layer.
    public class SoundClip
    {
        public AudioClip Clip { get; private set; }
        public SoundClip(AudioClip clip)
        {
            Clip = clip;
        }
    }
}
