// Stand-in for the Unity engine: AudioSource. Nothing is heard: a clip plays for its length of game time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;
        float startTime;

        public bool isPlaying { get { return playing && clip != null && Time.time - startTime < clip.length; } }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }
    }
}
