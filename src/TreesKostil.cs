/*
 * At Start, wraps each direct child tree in a new "Tree N" object under treesContainer. It turns
 * off all of that tree's colliders and spawns the log prefab at the same spot, rotated -90 degrees
 * about X, as the tree's sibling.
 */
using UnityEngine;

public class TreesKostil : MonoBehaviour
{

    public Transform treesContainer;

    public GameObject log;

    void Start()
    {
        // Also lists this object and the trees' own parts; only direct children are trees.
        Transform [] trees = gameObject.GetComponentsInChildren<Transform>();
        int count = 0;
        foreach (var tree in trees)
        {
            // The array was filled before any reparenting, so moving trees out during the loop
            // does not disturb it.
            if (tree.parent != transform) continue;
            Collider[] colliders = tree.GetComponentsInChildren<Collider>();
            if (colliders.Length > 0)
            {
                foreach (var collider in colliders)
                {
                    collider.enabled = false;
                }
            }

            GameObject treeParent = new GameObject("Tree " + count++);
            treeParent.transform.position = tree.position;
            GameObject logInstance = Instantiate(log, treeParent.transform.position, Quaternion.Euler(-90f, 0, 0));
            treeParent.transform.SetParent(treesContainer);
            tree.SetParent(treeParent.transform);
            logInstance.transform.SetParent(treeParent.transform);
        }
    }
}
