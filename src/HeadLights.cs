/*
 * Cycles headlights OFF→NEAR→FAR→OFF, setting range and intensity on every Light in lights.
 */
using UnityEngine;

public class HeadLights : MonoBehaviour {

	public LightStates lightState;
	public Light[] lights;

	void OnEnable () {
		// Setting FAR before ChangeLight means enabling the component leaves the lights switched
		// off.
		lightState = LightStates.FAR;
		ChangeLight();
	}
    /// <summary>
    /// Advances one state and returns it; NEAR uses range 30 and intensity 3, FAR uses range 50 and
    /// intensity 8.
    /// </summary>
    public LightStates ChangeLight() {
		if (lightState == LightStates.OFF) {
			lightState = LightStates.NEAR;
			foreach (Light light in lights) {
				light.range = 30;
				light.intensity = 3;
				light.enabled = true;
			}
		}
		else if (lightState == LightStates.NEAR) {
			lightState = LightStates.FAR;
			foreach (Light light in lights) {
				light.range = 50;
				light.intensity = 8;
				light.enabled = true;
			}
		}
		else if (lightState == LightStates.FAR) {
			lightState = LightStates.OFF;
			foreach (Light light in lights) {
				light.enabled = false;
			}
		}
		return lightState;
	}

}
