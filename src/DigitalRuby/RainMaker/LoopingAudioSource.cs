using UnityEngine;

namespace DigitalRuby.RainMaker
{
    /// <summary>
    /// Represents a looping audio source
    /// </summary>
    public class LoopingAudioSource
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="script">Script to attach audio source to</param>
        /// <param name="clip">Clip</param>
        public LoopingAudioSource(MonoBehaviour script, AudioClip clip)
        {
            AudioSource = script.gameObject.AddComponent<AudioSource>();
            AudioSource.loop = true;
            AudioSource.clip = clip;
            // The source is left stopped; Play starts it from silence and Update fades it up to
            // the target.
            AudioSource.Stop();
            TargetVolume = 1.0f;
        }

        /// <summary>
        /// The audio source
        /// </summary>
        public AudioSource AudioSource { get; private set; }

        /// <summary>
        /// The target volume
        /// </summary>
        public float TargetVolume { get; private set; }

        /// <summary>
        /// Play audio at a given target volume
        /// </summary>
        /// <param name="targetVolume">Target volume from 0 to 1</param>
        public void Play(float targetVolume)
        {
            // The volume resets to zero only when the source is not playing, so a repeated Play
            // only changes the target and never restarts the clip.
            if (!AudioSource.isPlaying)
            {
                AudioSource.volume = 0.0f;
                AudioSource.Play();
            }
            TargetVolume = targetVolume;
        }

        /// <summary>
        /// Stop audio
        /// </summary>
        public void Stop()
        {
            TargetVolume = 0.0f;
        }

        /// <summary>
        /// Must be called to update fades
        /// </summary>
        public void Update()
        {
            if (AudioSource.isPlaying)
            {
                // Each frame the volume moves a deltaTime fraction of the remaining gap, so the
                // fade eases out. At 60 fps and volume 0 with target 1, the first frame gives
                // about 0.017.
                float nextVolume = Mathf.Lerp(AudioSource.volume, TargetVolume, Time.deltaTime);
                AudioSource.volume = nextVolume;
                // Stop only sets the target, and the source is stopped here once the faded volume
                // equals zero.
                if (nextVolume == 0.0f)
                {
                    AudioSource.Stop();
                }
            }
        }
    }
}
