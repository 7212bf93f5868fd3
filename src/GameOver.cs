/*
 * Calls GameManager's GameOver when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            GameManager.instance.GameOver();
        }
    }
}
