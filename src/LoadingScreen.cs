/*
 * Exposes a loading Slider's value as a float property for getting and setting progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {

	public Slider progress;

	public float value {
		get { return progress.value; }
		set { progress.value = value; }
	}

}
