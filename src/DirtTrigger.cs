/*
 * Sets GameManager's shared inDirt flag while a collider tagged Player is inside this trigger and
 * clears it when that collider leaves.
 */
using UnityEngine;

public class DirtTrigger : MonoBehaviour
{

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.inDirt = true;
        }
    }

    /// <summary>
    /// Setting the flag on every stay step restores it if another dirt trigger's exit cleared it
    /// while this one still overlaps the player.
    /// </summary>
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
