/*
 * Starts a game-over countdown when an object tagged Cargo leaves this trigger during a log or
 * barrel delivery task.
 */
using UnityEngine;

public class CargoCollider : MonoBehaviour {

    void OnTriggerExit (Collider other) {
        if (other.tag == "Cargo") {
            
            if (GameManager.instance.taskController.currentTask.actionRequired == ItemType.LogDelivery || GameManager.instance.taskController.currentTask.actionRequired == ItemType.BarrelDelivery) {
                // Invoke finds the method by its name, so renaming GameOver stops the two-second
                // delayed call.
                Invoke("GameOver", 2f);
            }
        }
    }

    void GameOver () {
        GameManager.instance.GameOver();
    }

}
