/*
 * Sets GameManager.inDirt while an object tagged Player is inside this trigger and clears it when
 * that object leaves. OnTriggerStay reasserts the flag on each physics step the player remains
 * inside.
 */
using UnityEngine;


[RequireComponent(typeof(Collider))]
public class SnowTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = true;

        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = true;

        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = false;

        }
    }
}
