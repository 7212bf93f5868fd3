/*
 * When a trigger hits an object tagged "Tree", it turns that object into a falling body. It pulls
 * all its siblings under it as children, gives it a 2000-mass Rigidbody, invokes the winch close
 * button, and removes the Rigidbody and collider five seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider))]
public class ObjectBreaker : MonoBehaviour
{
    public Button winchButtonClose;
    private const string COLLIDERTAG = "Tree";

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == COLLIDERTAG)
        {
            Rigidbody rb = other.gameObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // A tree that already has a Rigidbody is mid-fall, so it is not broken a second
                // time.
                return;
            }
            other.gameObject.GetComponent<Collider>().enabled = true;
            int treeIndex = other.transform.GetSiblingIndex();
            // The loop counts down because each reparented child leaves the old parent, and going
            // backwards keeps the unvisited lower indices unchanged.
            for(int i = other.gameObject.transform.parent.GetChildCount() - 1; i >= 0; i--)
            {
                if (treeIndex != i) {

                    Transform child = other.gameObject.transform.parent.GetChild(i);
                    child.SetParent(other.gameObject.transform);
                }
            }
            rb = other.gameObject.AddComponent<Rigidbody>();
            rb.mass = 2000;
            winchButtonClose.onClick.Invoke();
            StartCoroutine(Destroy(rb, other.gameObject.GetComponent<Collider>()));
        }
    }
    /// <summary>
    /// Removing both the Rigidbody and the collider lets the tree rest as a static object that
    /// cannot trigger this again.
    /// </summary>
    IEnumerator Destroy(Rigidbody rb, Collider col)
    {
        yield return new WaitForSeconds(5f);
        Destroy(rb);
        Destroy(col);
    }

    void OnTriggerExit(Collider other)
    {

    }
}
