/*
 * Tells the task controller the mission is complete whenever an object tagged Player enters this
 * trigger.
 */
using UnityEngine;

public class FinishMission : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameManager.instance.taskController.CompleteMission();
        }
    }
}
