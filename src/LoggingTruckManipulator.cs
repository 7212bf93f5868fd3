/*
 * Turns a crane arm from cross-platform input. Each Update reads two horizontal axes, which yaw
 * the base (rotTransform) and the hand unit (unit3). It then restores unit3's cached world X and Z
 * angles and plays the hydraulic sound only while something moved. ReleaseAll and ReleaseUp snap
 * the arm to fixed poses and re-run CheckDefaults. ReleaseSmoothAll eases joint yaw toward zero
 * through coroutines. Start must cache defaults before Update relies on unit3rotX and unit3rotZ.
 */
using UnityEngine;
using System.Collections;

public class LoggingTruckManipulator : MonoBehaviour {

	public float sensitivity;
	[Header("UI Units")]
	public UnityStandardAssets.CrossPlatformInput.Joystick rotateJoystick;
	[Header("Transforms")]
	public Transform rotTransform;
	public Transform unit1;
	public Transform unit2;
	public Transform unit3;
	public Transform unit4_top;
	public Transform unit4_bottom;
	private float unit3rotX, unit3rotZ;
	private float unit1def, unit2def, unit4tdef, unit4bdef;
	public AudioSource hydSound;
	private bool playSound;

	void Start () {
		CheckDefaults ();
	}

	/// <summary>
	/// Caches the current angles. Any pose change must be followed by this call, because Update
	/// pins unit3's world X and Z to the cached values.
	/// </summary>
	void CheckDefaults () {
		unit3rotZ = unit3.eulerAngles.z;
		unit3rotX = unit3.eulerAngles.x;
		unit1def = unit1.localEulerAngles.x + 30;
		unit2def = unit2.localEulerAngles.x;
		unit4tdef = unit4_top.localEulerAngles.x;
		unit4bdef = unit4_bottom.localEulerAngles.x;
	}
	
	/// <summary>
	/// Recaching after the snap makes Update hold unit3 at the new pose instead of pulling it back
	/// to the old tilt.
	/// </summary>
	public void ReleaseAll () {
		rotTransform.localRotation = Quaternion.identity;
		unit1.localEulerAngles = new Vector3 (0, 0, 0);
		unit2.localEulerAngles = new Vector3 (0, 0, 0);
		unit3.localEulerAngles = new Vector3 (0, 0, 0);
		unit4_top.localEulerAngles = new Vector3 (30, 0, 0);
		unit4_bottom.localEulerAngles = new Vector3 (-34, 0, 0);
		CheckDefaults ();
	}

	public void ReleaseUp () {
		rotTransform.localRotation = Quaternion.identity;
		unit1.localEulerAngles = new Vector3 (0, 0, 0);
		unit2.localEulerAngles = new Vector3 (0, 0, 0);
		unit3.localEulerAngles = new Vector3 (20.9f, 0, 0);
		unit4_top.localEulerAngles = new Vector3 (30, 0, 0);
		unit4_bottom.localEulerAngles = new Vector3 (-4, 0, 0);
		CheckDefaults ();
	}

	/// <summary>
	/// Each call starts five new coroutines, so a repeat call before they end runs two on the same
	/// transform.
	/// </summary>
	public void ReleaseSmoothAll () {
		StartCoroutine(ReleaseSmooth(unit4_top));
		StartCoroutine(ReleaseSmooth(unit4_bottom)); 
		StartCoroutine(ReleaseSmooth(unit2));
		StartCoroutine(ReleaseSmooth(unit1));
		StartCoroutine(ReleaseSmooth(rotTransform));
	}
	/// <summary>
	/// Every 0.02 s it moves local yaw a deltaTime fraction toward 0, for example 90 to 88.2 at
	/// deltaTime 0.02. X and Z are zeroed at each step. It stops within 1 degree of 0, and because
	/// localEulerAngles.y lies in [0, 360) a yaw of 350 is eased down through 180.
	/// </summary>
	IEnumerator ReleaseSmooth (Transform unit) {
		float rotY = 0;
		while (Mathf.Abs (0 - unit.localEulerAngles.y) > 1) {
			yield return new WaitForSeconds (0.02f);
			rotY = Mathf.Lerp (unit.localEulerAngles.y, 0, Time.deltaTime);
			unit.transform.localRotation = Quaternion.Euler (0, rotY, 0);
		}
	}

	void Update () {
		// While time is nearly frozen the whole update is skipped, including the sound stop, so
		// hydSound keeps its current state.
		if (Time.timeScale < 0.05f) return;
		playSound = false;
		float rotHor = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("RotationStickHor3");
		float rotVer = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("RotationStickVer3");
		float rotRot = 0;
		// Only the sign of the axis matters. Lerp toward y±30 with t = deltaTime yields
		// y±30·deltaTime, which is 0.6 degrees at deltaTime 0.02.
		if (rotHor > 0) {
			rotRot = Mathf.Lerp (rotTransform.transform.localEulerAngles.y, rotTransform.transform.localEulerAngles.y + 30, Time.deltaTime);
		}
		if (rotHor < 0) {
			rotRot = Mathf.Lerp (rotTransform.transform.localEulerAngles.y, rotTransform.transform.localEulerAngles.y - 30, Time.deltaTime);
		}
		if (rotRot != 0) {
			rotTransform.transform.localRotation = Quaternion.Euler (0, rotRot, 0);
			playSound = true;
		}

		rotHor = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("RotationHandHor3");
		rotVer = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("RotationHandVer3");
		rotRot = 0;

		if (rotHor > 0) {
			rotRot = Mathf.Lerp (unit3.transform.localEulerAngles.y, unit3.transform.localEulerAngles.y + 30, Time.deltaTime);
		}
		if (rotHor < 0) {
			rotRot = Mathf.Lerp (unit3.transform.localEulerAngles.y, unit3.transform.localEulerAngles.y - 30, Time.deltaTime);
		}

		if (rotRot != 0) {
			unit3.transform.localRotation = Quaternion.Euler (unit3.transform.localEulerAngles.x, rotRot, 0);
			playSound = true;
		}

		// Writing the world angles back after the yaw change keeps unit3's tilt fixed while only
		// its heading follows input.
		if (unit3.eulerAngles.x != unit3rotX) unit3.eulerAngles = new Vector3 (unit3rotX, unit3.eulerAngles.y, unit3.eulerAngles.z);
		if (unit3.eulerAngles.z != unit3rotZ) unit3.eulerAngles = new Vector3 (unit3.eulerAngles.x, unit3.eulerAngles.y, unit3rotZ);

		if (playSound) {
			if (!hydSound.isPlaying) {
				hydSound.Play ();
			}
		} else {
			hydSound.Stop();
		}
	}

	/// <summary>
	/// A scrollbar value below 0.5 moves pitch toward minRot, above 0.5 toward maxRot, and exactly
	/// 0.5 leaves it still. Angles above 360+minRot are treated as the negative side; with minRot
	/// -20, x 350 and t 0.02, the target is 340 and the result 349.8.
	/// </summary>
	void RotateTransform (float minRot, float maxRot, Transform unit, LoggingTruckManipulatorScrollbar scrollbar, bool invert = false) {
		float rotRot = 0;
		float s_value = scrollbar.value;
		if (invert) s_value = 1 - s_value;
		if (s_value < 0.5f) {
			if (unit.transform.localEulerAngles.x > 360 + minRot) {
				rotRot = Mathf.Lerp (unit.transform.localEulerAngles.x, 360 + minRot, Time.deltaTime * sensitivity);
			} else {
				rotRot = Mathf.Lerp (unit.transform.localEulerAngles.x, minRot, Time.deltaTime * sensitivity);
			}
		} else if (s_value > 0.5f) {
			if (unit.transform.localEulerAngles.x > 360 + minRot) {
				rotRot = Mathf.Lerp(unit.transform.localEulerAngles.x, 360 + maxRot, Time.deltaTime * sensitivity);
			} else {
				rotRot = Mathf.Lerp(unit.transform.localEulerAngles.x, maxRot, Time.deltaTime * sensitivity);
			}
		}

		if (rotRot != 0) {
			unit.localRotation = Quaternion.Euler (rotRot, unit.localEulerAngles.y, unit.localEulerAngles.z);
			playSound = true;
		}
	}
}
