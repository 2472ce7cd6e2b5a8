namespace EduUtils.Sound
{
    // A group of sounds by use: "SFX" or "VOICE".
    public class SoundLayer
    {
        public string name { get; private set; }

        public SoundLayer(string name)
        {
            this.name = name;
        }
    }
}
