/*
 * Hides this object's mesh while an object tagged Player is inside the trigger and shows it again
 * when that object leaves. The renderer is cached in Start.
 */
using UnityEngine;

public class PlayerCloseToTarget : MonoBehaviour
{
    private MeshRenderer mesh;

    private void Start()
    {
        mesh = GetComponent<MeshRenderer>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            mesh.enabled = false;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            mesh.enabled = true;
        }
    }
}
