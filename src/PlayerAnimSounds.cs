/*
 * Starts and stops the hydraulic tow sound through AudioManager, stopping the current clip before
 * starting the new one.
 */
using UnityEngine;

public class PlayerAnimSounds : MonoBehaviour
{
    public void PlayTowSound()
    {
        AudioManager.instance.StopSoundClip();
        AudioManager.instance.PlaySoundClip("hydraulic", true);
    }

    public void StopTowSound()
    {
        AudioManager.instance.StopSoundClip();
    }
}
