/*
 * Damps sudden velocity changes on a Rigidbody. A coroutine started on enable runs every other
 * physics step without end. It compares the body's velocity with the value kept from the previous
 * pass. When the difference is above RangeLimitChange, it replaces the velocity with the old one
 * scaled down by downChange, or by its square when the jump is twice the limit or more.
 */
using System.Collections;
using UnityEngine;


public class kostilBody : MonoBehaviour
{
    public Rigidbody SelfRigidbody;
    public Vector3 curentVelosVector3;
    public Vector3 oldVelosVector3;
    public float RangeLimitChange = 0.5f;
    public float downChange = 0.9f;
    private void OnEnable()
    {
        StartCoroutine(updte());
    
    }

    private IEnumerator updte()
    {
        while (true)
        {

            // The velocity is sampled before the wait, but any override below is written after the
            // physics step that followed.
            curentVelosVector3 = SelfRigidbody.velocity;
            yield return new WaitForFixedUpdate();
            float distansDelta = Vector3.Distance(oldVelosVector3,curentVelosVector3);
            // Example with limit 0.5, downChange 0.9 and old (10,0,0): current (10.7,0,0) gives a
            // difference of 0.7 and a new velocity of (9,0,0). A current of (11.2,0,0) gives 1.2
            // and (8.1,0,0).
            if (distansDelta > RangeLimitChange)
            {
                if (distansDelta < RangeLimitChange * 2f)
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange, oldVelosVector3.y * downChange, oldVelosVector3.z * downChange);
                }
                else
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange * downChange, oldVelosVector3.y * downChange * downChange, oldVelosVector3.z * downChange * downChange);
                }
               


            }

            // Stores the velocity after any damping, so the next comparison is against the
            // corrected value.
            oldVelosVector3 = SelfRigidbody.velocity;

            yield return new WaitForFixedUpdate();
        }
    }

  

}
