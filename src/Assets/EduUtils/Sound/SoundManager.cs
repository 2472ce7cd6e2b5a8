/*
 * A singleton, made on first use, that owns a holder GameObject and a growing pool of AudioSources
 * on it. Play takes the first source that is not playing, or adds a new one, then loads the clip
 * and starts it. reset destroys the holder, and getInstance builds a new manager when there is
 * none or its holder has been destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    // Plays the game's sounds through AudioSources on an object of its own.
    public class SoundManager
    {
        static SoundManager instance;

        readonly GameObject holder = new GameObject("SoundManager");
        readonly List<AudioSource> sources = new List<AudioSource>();
        readonly List<SoundLayer> layers = new List<SoundLayer> { new SoundLayer("SFX"), new SoundLayer("VOICE") };

        public static void reset()
        {
            if (instance != null)
                Object.Destroy(instance.holder);
            instance = null;
        }

        public static SoundManager getInstance()
        {
            // The holder check relies on Unity's overloaded ==, which treats a destroyed object as
            // null.
            if (instance == null || instance.holder == null)
                instance = new SoundManager();
            return instance;
        }

        public SoundLayer getLayerByName(string layerName)
        {
            return layers.Find(layer => layer.name == layerName);
        }

        public SoundClip addSound(AudioClip clip, string layerName)
        {
            return new SoundClip(clip);
        }

        public List<SoundClip> addSounds(AudioClip[] clips, SoundLayer layer)
        {
            var added = new List<SoundClip>();
            foreach (AudioClip clip in clips)
                added.Add(new SoundClip(clip));
            return added;
        }

        public AudibleSound Play(SoundClip sound)
        {
            // A source that has finished its clip counts as free again. For example, two
            // overlapping plays use two sources, and a third play reuses whichever of them has
            // stopped.
            AudioSource source = sources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = holder.AddComponent<AudioSource>();
                sources.Add(source);
            }
            source.clip = sound.Clip;
            source.Play();
            return new AudibleSound(source, sound.Clip);
        }

        public bool IsPlaying(SoundClip sound)
        {
            // Compares clips, not sources, so this is true if any source is playing the clip, even
            // one started by another Play.
            return sources.Exists(s => s.clip == sound.Clip && s.isPlaying);
        }
    }
}
