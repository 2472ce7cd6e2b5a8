// Stand-in for the Unity engine: ParticleSystem. No particles: it plays, on awake and on Play,
// for main.duration of game time (5 s unless set).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] float duration = 5;
        [SerializeField] Color startColor = Color.white;
        bool playing;
        float startTime;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return playing && Time.time - startTime < duration; } }

        /// <summary>
        /// withChildren is ignored, and with no particles IsAlive equals isPlaying; Unity stays
        /// alive while emitted particles remain after stopping.
        /// </summary>
        public bool IsAlive(bool withChildren = true) { return isPlaying; }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        internal override void Awaken()
        {
            base.Awaken();
            Play();
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration { get { return system.duration; } set { system.duration = value; } }
            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value.color; } }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }
}
