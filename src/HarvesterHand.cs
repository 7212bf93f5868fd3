using UnityEngine;

/// <summary>
/// Script for harvester's hand.
/// </summary>
[RequireComponent(typeof(Collider))]
public class HarvesterHand : MonoBehaviour
{
    /// <summary>
    /// Flag: is tree captured.
    /// </summary>
    public bool treeCaptured = false;
    /// <summary>
    /// Hand state change event.
    /// </summary>
    public System.Action HandStateChanged;
    /// <summary>
    /// Tree that has entered this object.
    /// </summary>
    public GameObject tree;
    
    /// <summary>
    /// Only objects tagged "Tree" count. HandStateChanged is invoked without a null check, so a
    /// handler must subscribe before any tree enters.
    /// </summary>
    private void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.tag == "Tree")
        {
            treeCaptured = true;
            tree = otherCollider.gameObject;
            HandStateChanged();
        }
    }

    /// <summary>
    /// Leaving clears the held object and notifies the handler again.
    /// </summary>
    private void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider.tag == "Tree")
        {
            treeCaptured = false;
            tree = null;
            HandStateChanged();
        }
    }
}
