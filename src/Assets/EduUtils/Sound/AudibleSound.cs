/*
 * Ties a clip to the source it was started on. SoundManager reuses sources, so isPlaying also
 * checks that the source still holds this clip. Once another clip has taken the source, Stop
 * leaves that source alone.
 */
using UnityEngine;

namespace EduUtils.Sound
{
    // A clip being played by one of the SoundManager's sources.
    public class AudibleSound
    {
        readonly AudioSource source;
        readonly AudioClip clip;

        public AudibleSound(AudioSource source, AudioClip clip)
        {
            this.source = source;
            this.clip = clip;
        }

        public float Length
        {
            get { return clip.length; }
        }

        public bool isPlaying
        {
            get { return source != null && source.clip == clip && source.isPlaying; }
        }

        public void Stop()
        {
            if (isPlaying)
                source.Stop();
        }
    }
}
