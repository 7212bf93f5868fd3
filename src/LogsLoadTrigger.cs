using UnityEngine;

/// <summary>
/// Plays fallSound at volume 0.1 when a Cargo-tagged collider enters, through an AudioSource that
/// Start adds.
/// </summary>
public class LogsLoadTrigger : MonoBehaviour {

    public AudioClip fallSound;
    AudioSource source;

    void Start() {
        source = gameObject.AddComponent<AudioSource>();
    }

    void OnTriggerEnter (Collider other) {
		if (other.tag == "Cargo") {
            source.PlayOneShot(fallSound, 0.1f);
        }
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Cargo") {
		}
	}
}
