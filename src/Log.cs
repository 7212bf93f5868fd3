/*
 * When this object collides with an object named Terrain, ends the game, shows the lost-log
 * message and disables the line renderer of each active Rope.
 */
using UnityEngine;

public class Log : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name == "Terrain")
        {
            GameManager.instance.GameOver();
            GameManager.instance.lostLogMessage.SetActive(true);
            foreach (Rope rope in FindObjectsOfType<Rope>())
            {
                rope.lr.enabled = false;
            }
        }
    }
}
