/*
 * Damps sudden velocity jumps on a truck body and freezes a trailer's rotation while its car is
 * stopped. A coroutine started on enable samples the velocity, waits a physics step and compares
 * the sample with the velocity kept from the previous pass.
 */
using UnityEngine;
using System.Collections;
using System;

public class TimberTruckKostilBody : MonoBehaviour
{
    public Rigidbody SelfRigidbody;
    public bool isTrailer;
    public Rigidbody carRigidbody;
    public Vector3 curentVelosVector3 = new Vector3();
    public Vector3 oldVelosVector3 = new Vector3();
    public float RangeLimitChange = 0.5f;
    public float downChange = 0.9f;

    private void OnEnable()
    {
        StartCoroutine(updte());

    }
    IEnumerator updte()
    {
        while (true)
        {
            curentVelosVector3 = SelfRigidbody.velocity;
            yield return new WaitForFixedUpdate();
            float distansDelta = Vector3.Distance(oldVelosVector3, curentVelosVector3);
            // Example with defaults: a change of 0.7 exceeds 0.5 but is under 1.0, so velocity
            // becomes 0.9 times the old one; a change of 1.2 scales it by 0.81.
            if (distansDelta > RangeLimitChange)
            {
                if (distansDelta < (RangeLimitChange * 2))
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange, oldVelosVector3.y * downChange, oldVelosVector3.z * downChange);
                }
                else
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange * downChange, oldVelosVector3.y * downChange * downChange, oldVelosVector3.z * downChange * downChange);
                }
            }
            // Stored after any damping, so the next comparison is against the corrected velocity.
            oldVelosVector3 = SelfRigidbody.velocity;
            if (isTrailer == true)
            {
                if (carRigidbody != null)
                {
                    // Rounding to two decimals treats a forward speed of magnitude below about
                    // 0.005 as stopped.
                    if (Math.Round(carRigidbody.velocity.z, 2) == 0)
                    {
                        SelfRigidbody.angularVelocity = Vector3.zero;
                        SelfRigidbody.freezeRotation = true;
                    }
                    else
                    {
                        SelfRigidbody.freezeRotation = false;
                    }
                }
                else
                {
                    SelfRigidbody.freezeRotation = false;
                }


            }
            else
            {
                SelfRigidbody.freezeRotation = false;
            }
            // With this second wait each loop pass spans two physics steps.
            yield return new WaitForFixedUpdate();
        }


    }
}
