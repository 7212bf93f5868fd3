/*
 * Damps a Rigidbody's motion from a coroutine that wakes on fixed steps. Sudden changes in
 * velocity are replaced by scaled-down copies of the previous velocity. Yaw spin is clamped. While
 * a CarEvacuation is blocked, each velocity axis is held near a stored reference. As a trailer,
 * the body stops rotating while the towing car's z velocity rounds to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KostilBody : MonoBehaviour {

	public Rigidbody SelfRigidbody;
	public bool isTrailer;
	public Rigidbody carRigidbody;
	/// <summary>
	/// Reference velocity for blocked mode. It is captured on enable and updated after each blocked
	/// step.
	/// </summary>
	private Vector3 currentVel;
	private CarEvacuation carEv;
	public Vector3 curentVelosVector3 = new Vector3(0f, 0f, 0f);
	public Vector3 oldVelosVector3 = new Vector3(0f, 0f, 0f);
	public float RangeLimitChange  = 0.5f;
	public float downChange = 0.9f;
	public float angularChange = 0.1f;
    public bool isBot = true;

	void OnEnable () {
		carEv = GetComponent<CarEvacuation>();
		SelfRigidbody = GetComponent<Rigidbody>();
		currentVel = SelfRigidbody.velocity;
		StartCoroutine(updte());
	}

	IEnumerator updte () 
	{
		while (true) 
		{
			curentVelosVector3 = SelfRigidbody.velocity;
			yield return new WaitForFixedUpdate();
			float distansDelta = Vector3.Distance(oldVelosVector3, curentVelosVector3);
			// Example with defaults 0.5 and 0.9: old (10,0,0) and sampled (10.7,0,0) give delta
			// 0.7, below 1, so velocity becomes (9,0,0). A sample of (12,0,0) gives delta 2, so
			// velocity becomes 10 × 0.81 = (8.1,0,0).
			if (distansDelta > RangeLimitChange) 
			{
				if (distansDelta < RangeLimitChange*2)
				{
					SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange,oldVelosVector3.y * downChange,oldVelosVector3.z * downChange);
				}
				else
				{
					SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange*downChange,oldVelosVector3.y  * downChange*downChange,oldVelosVector3.z  * downChange*downChange);
				}
			}
			// The corrected velocity becomes the baseline for the next comparison.
			oldVelosVector3 = SelfRigidbody.velocity;


			// Keeps yaw rate within ±angularChange, which is ±0.1 by default. The x and z spin are
			// left alone.
			if (SelfRigidbody.angularVelocity.y > angularChange) 
			{
				SelfRigidbody.angularVelocity = new Vector3(SelfRigidbody.angularVelocity.x, angularChange, SelfRigidbody.angularVelocity.z);
			}

			if (SelfRigidbody.angularVelocity.y < -angularChange) 
			{
				SelfRigidbody.angularVelocity = new Vector3(SelfRigidbody.angularVelocity.x, -angularChange, SelfRigidbody.angularVelocity.z);
			}
			if (carEv && carEv.block) 
			{
                if (isBot)
                {
                    // The change test compares magnitudes only, so a sign flip at equal speed is
                    // not corrected. With t 0.005 the result stays 99.5% on currentVel. Example:
                    // currentVel.x 0.2 and velocity.x 2 give 0.209, which is then clamped to ±1.
                    if (Mathf.Abs (Mathf.Abs (currentVel.x) - Mathf.Abs(SelfRigidbody.velocity.x)) > 0.01f) {
                        float UpDownVal = Mathf.Lerp (currentVel.x, SelfRigidbody.velocity.x, 0.005f);
                        UpDownVal = Mathf.Clamp (UpDownVal, -1, 1);
                        SelfRigidbody.velocity = new Vector3 (UpDownVal, SelfRigidbody.velocity.y, SelfRigidbody.velocity.z);
                    }
                }

                if (isBot)
                {
                    if (Mathf.Abs (Mathf.Abs (currentVel.y) - Mathf.Abs(SelfRigidbody.velocity.y)) > 0.01f) {
                        float LeftRightVal = Mathf.Lerp (currentVel.y, SelfRigidbody.velocity.y, 0.005f);
                        LeftRightVal = Mathf.Clamp (LeftRightVal, -1, 1);
                        SelfRigidbody.velocity = new Vector3 (SelfRigidbody.velocity.x, LeftRightVal, SelfRigidbody.velocity.z);
                    }
                }

                if (isBot)
                {
                    if (Mathf.Abs (Mathf.Abs (currentVel.z) - Mathf.Abs(SelfRigidbody.velocity.z)) > 0.01f) {
                        float ForwardVal = Mathf.Lerp (currentVel.z, SelfRigidbody.velocity.z, 0.005f);
                        ForwardVal = Mathf.Clamp (ForwardVal, -1, 1);
                        SelfRigidbody.velocity = new Vector3 (SelfRigidbody.velocity.x, SelfRigidbody.velocity.y, ForwardVal);
                    }
                }
                
				currentVel = SelfRigidbody.velocity;
			}

			

			// Rounding to two decimals treats a car z speed of 0.004 as stopped, while 0.02 is
			// not.
			if (isTrailer && carRigidbody != null && System.Math.Round(carRigidbody.velocity.z, 2) == 0) {
				SelfRigidbody.angularVelocity = Vector3.zero;
				SelfRigidbody.freezeRotation = true;
			} 
			else {
				SelfRigidbody.freezeRotation = false;
			}
			// Together with the wait above, each loop pass spans two physics steps.
			yield return new WaitForFixedUpdate();
		}
	}

}
