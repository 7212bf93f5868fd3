/*
 * Provides poses and rotation helpers for a crane arm driven by scrollbar values. ReleaseAll and
 * ReleaseUp set fixed joint angles, then CheckDefaults caches them; unit2def from that cache
 * centres RotateManipulator's clamp. RotateTransform and RotateManipulator step a joint's pitch by
 * whether a value is below or above 0.5 and set playSound, which FixedUpdate clears. ClampAngle
 * uses NormalizeAngle to compare angles in signed form. ReleaseSmoothAll eases joint yaw to zero
 * through coroutines.
 */
using UnityEngine;
using System.Collections;

public class TimberTruckManipulator : MonoBehaviour {

	public float sensitivity;
	[Header("UI Units")]
	public LoggingTruckManipulatorScrollbar unit1Scroll;
	public LoggingTruckManipulatorScrollbar unit2Scroll;
	public LoggingTruckManipulatorScrollbar unit3Scroll;
	public LoggingTruckManipulatorScrollbar unit4Scroll;
	[Header("Transforms")]
	public Transform rotTransform;
	public Transform unit1;
	public Transform unit2;
	public Transform unit3;
	[Header("Vehicle Hand")]
	public Transform unit4_top;
	public Transform unit4_bottom;
	public AudioSource hydSound;
	public float minRotHand = 30f, maxRotHand = 30f;
	private float unit3rotY, unit3rotX;
	private float unit1def, unit2def, unit4tdef, unit4bdef;
	private float rotTransformY;
    private bool playSound;

	/// <summary>
	/// This is called only by ReleaseAll and ReleaseUp, so unit2def stays 0 until one of them has
	/// run.
	/// </summary>
	void CheckDefaults () {
		unit3rotY = unit3.eulerAngles.y;
		unit3rotX = unit3.eulerAngles.x;
		unit1def = unit1.localEulerAngles.x;
		unit2def = unit2.localEulerAngles.x;
		unit4tdef = unit4_top.localEulerAngles.x;
		unit4bdef = unit4_bottom.localEulerAngles.x;
		rotTransformY = rotTransform.localEulerAngles.y;
	}

	/// <summary>
	/// Unlike ReleaseUp, this leaves rotTransform unchanged.
	/// </summary>
	public void ReleaseAll () {
		unit1.localEulerAngles = new Vector3 (44.7f, 0, 0);
		unit2.localEulerAngles = new Vector3 (123.5f, 0, 0);
		unit3.localEulerAngles = new Vector3 (-153, 0, 0);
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
	public void ReleaseSmoothAll () {
		StartCoroutine(ReleaseSmooth(unit4_top));
		StartCoroutine(ReleaseSmooth(unit4_bottom));
		StartCoroutine(ReleaseSmooth(unit2));
		StartCoroutine(ReleaseSmooth(unit1));
		StartCoroutine(ReleaseSmooth(rotTransform));
	}
	IEnumerator ReleaseSmooth (Transform unit) {
		float rotY = 0;
		while (Mathf.Abs (0 - unit.localEulerAngles.y) > 1) {
			yield return new WaitForSeconds (0.02f);
			rotY = Mathf.Lerp (unit.localEulerAngles.y, 0, Time.deltaTime);
			unit.transform.localRotation = Quaternion.Euler (0, rotY, 0);
		}
	}

	/// <summary>
	/// Maps all three angles into (-180, 180] before clamping. For example, ClampAngle(350, -30,
	/// 30) turns 350 into -10 and -30 into 330 then -30, and returns -10; an angle of 300 becomes
	/// -60 and clamps to -30.
	/// </summary>
	float ClampAngle (float angle, float min, float max) {
		angle = NormalizeAngle (angle);
		if (angle > 180) {
			angle -= 360;
		} else if (angle < -180) {
			angle += 360;
		}
		
		min = NormalizeAngle (min);
		if (min > 180) {
			min -= 360;
		} else if (min < -180) {
			min += 360;
		}
		max = NormalizeAngle (max);
		if (max > 180) {
			max -= 360;
		} else if (max < -180) {
			max += 360;
		}
		return Mathf.Clamp(angle, min, max);
	}
	/// <summary>
	/// Wraps into [0, 360] with 360 kept inclusive: 720 returns 360 and -30 returns 330.
	/// </summary>
	protected float NormalizeAngle (float angle) {
		
		
		while (angle > 360)
			angle -= 360;
		while (angle < 0)
			angle += 360;
		
		return angle;
		
	}

	/// <summary>
	/// Clears playSound every physics step; the rotate helpers set it again whenever they move a
	/// joint.
	/// </summary>
	void FixedUpdate () {
        playSound = false;
	}
	/// <summary>
	/// This always turns unit2. A value below 0.5 adds angle·deltaTime·sensitivity to the pitch,
	/// for example +0.6 with angle 30, deltaTime 0.02 and sensitivity 1. A value above 0.5
	/// subtracts it, and exactly 0.5 does nothing. The result is clamped to unit2def±angle.
	/// </summary>
	void RotateManipulator (float unit, int angle, float value) {
		float unitRot = 0;
        if (value < 0.5f) {
			unitRot = Mathf.Lerp (unit2.transform.localEulerAngles.x, unit2.transform.localEulerAngles.x + angle, Time.deltaTime * sensitivity);
        }
		else if (value > 0.5f) {
			unitRot = Mathf.Lerp (unit2.transform.localEulerAngles.x, unit2.transform.localEulerAngles.x - angle, Time.deltaTime * sensitivity);
        }

		if (unitRot != 0) {
			unitRot = ClampAngle (unitRot, unit2def - angle, unit2def + angle);
			unit2.localRotation = Quaternion.Euler (unitRot, unit2.localEulerAngles.y, unit2.localEulerAngles.z);
            playSound = true;
		}
	}

	/// <summary>
	/// Chooses the target like the crane version, but the wrapped-downward and plain-upward
	/// branches run at 40% speed.
	/// </summary>
	void RotateTransform (float minRot, float maxRot, Transform unit, LoggingTruckManipulatorScrollbar scrollbar, bool invert = false) {

        float rotRot = 0f;
        float s_value = scrollbar.value;
        if (invert) s_value = 1f - s_value;
        if (s_value < 0.5f) {
            if (unit.transform.localEulerAngles.x > 360 + minRot) {
				rotRot = Mathf.Lerp (unit.transform.localEulerAngles.x, 360 + minRot, Time.deltaTime * sensitivity * 0.4f);
            } else {
				rotRot = Mathf.Lerp (unit.transform.localEulerAngles.x, minRot, Time.deltaTime * sensitivity);
            }
        }

        if (s_value > 0.5f) {
            if (unit.transform.localEulerAngles.x > 360 + minRot) {
				rotRot = Mathf.Lerp(unit.transform.localEulerAngles.x, 360 + maxRot, Time.deltaTime * sensitivity);
            } else {
				rotRot = Mathf.Lerp(unit.transform.localEulerAngles.x, maxRot, Time.deltaTime * sensitivity * 0.4f);
            }
        }

		// Each call changes pitch by at most 0.12 degrees. With x 10, maxRot 60, sensitivity 10
		// and deltaTime 0.02, t is 0.08 and Lerp gives 14, which is cut to 10.12.
		if (rotRot != 0) {
			// if grab ending is too fast: clamp for speed
            if ((rotRot - unit.localEulerAngles.x) > 0.12f) {
				rotRot = unit.localEulerAngles.x + 0.12f;
            }
            if ((rotRot - unit.localEulerAngles.x) < -0.12f) {
				rotRot = unit.localEulerAngles.x - 0.12f;
            }
			unit.localRotation = Quaternion.Euler (rotRot, unit.localEulerAngles.y, unit.localEulerAngles.z);
            playSound = true;
        }
    }
}
