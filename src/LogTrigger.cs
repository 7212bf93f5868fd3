/*
 * Makes Cargo-tagged objects children of this trigger while inside it, then moves them under the
 * player's parent on exit.
 */
using UnityEngine;

public class LogTrigger : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Cargo") {
			other.transform.parent = transform;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Cargo") {
			other.transform.parent = GameManager.instance.playerTransform.parent;
		}
	}
}
