/*
 * Plays the horn AudioSource while the pointer is held on this UI element and stops it on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HornButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	private Button hornBtn;
	private AudioSource hornSound;
	private bool playSound;

	void OnEnable () {
		
		playSound = false;
		hornSound = GetComponent <AudioSource> ();
	}
	
    public void OnPointerDown (PointerEventData eventData) {
		playSound = true;
	}

    public void OnPointerUp (PointerEventData eventData) {
		playSound = false;
	}

	void Update () {
		if (playSound) {
			// Update restarts the clip whenever it finishes, so a held press keeps the horn
			// sounding.
			if (!hornSound.isPlaying) {
				hornSound.Play ();
			}
		} else {
			// Stop is called on every frame that the button is not held.
			hornSound.Stop ();
		}
	}
}
