/*
 * On the first contact with an object tagged Player, hands newTarget to the task controller, shows
 * that target and hides this checkpoint.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    [SerializeField] Transform newTarget;
    bool reached;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !reached)
        {
            reached = true;
            GameManager.instance.taskController.SetNewTarget(newTarget);
            newTarget.gameObject.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
