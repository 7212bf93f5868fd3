// Stand-in for RainMaker's 2D rain (a bought asset): no particles are drawn; while the intensity is
// above 0 it plays its looping rain clip at that volume through LoopingAudioSource.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript2D : MonoBehaviour
    {
        public AudioClip RainSound;
        public float RainIntensity;
        public int CollisionMask = -1;
        LoopingAudioSource audioSource;

        void Start()
        {
            audioSource = new LoopingAudioSource(this, RainSound);
        }

        void Update()
        {
            if (RainIntensity > 0)
            {
                audioSource.Play(RainIntensity);
            }
            else
            {
                audioSource.Stop();
            }
            audioSource.Update();
        }
    }
}
