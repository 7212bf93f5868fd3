/*
 * Destroys its own GameObject as soon as this component is disabled.
 */
using UnityEngine;

public class LogDestroy : MonoBehaviour {
	
	void OnDisable () {
		Destroy (gameObject);
	}
}
