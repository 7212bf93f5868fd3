/*
 * Whenever the player's TowController reports a coupled car, makes newTarget the task controller's
 * current target and activates it.
 */
using UnityEngine;

public class SetNewTarget : MonoBehaviour
{
    [SerializeField] Transform newTarget;

    TowController tow;

    private void Start()
    {
        tow = GameManager.instance.playerTransform.GetComponent<TowController>();
        tow.CarCoupled += (string name) =>
        {
            GameManager.instance.taskController.SetNewTarget(newTarget);
            newTarget.gameObject.SetActive(true);
        };
    }
}
