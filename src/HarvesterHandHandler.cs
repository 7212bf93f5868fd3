/*
 * Grabs a tree when every hand reports a capture and drops it into the trees container when any
 * hand lets go. Each hand's HandStateChanged event reruns ChangeTreeState, which counts captured
 * hands and then either releases the held rigidbody or fetches one through GetTreeRigidbody and
 * parents it to the first hand. The saw button is enabled only while the first hand holds an
 * object named with Log.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script for harvester hand handler.
/// </summary>
public class HarvesterHandHandler : MonoBehaviour
{
    /// <summary>
    /// Array of harvester's hands.
    /// </summary>
    public HarvesterHand[] hands;
    /// <summary>
    /// Tree's rigidbody.
    /// </summary>
    public Rigidbody treeRigidbody;
    /// <summary>
    /// Reference to saw (button).
    /// </summary>
    public Button buttonSaw;
    /// <summary>
    /// Container that contains all trees.
    /// </summary>
    public Transform treesContainer;
    /// <summary>
    /// Set by ButtonSawClicked and cleared half a second later by ButtonClickInactive, or straight
    /// after sibling parts are hidden in ChangeTreeState.
    /// </summary>
    private bool buttonSawClicked;

    private void Start()
    {
        // Every hand reports its enters and exits of Tree-tagged colliders to this same handler.
        for (int i = 0; i < hands.Length; i++)
            hands[i].HandStateChanged += ChangeTreeState;
    }

    private void ChangeTreeState()
    {
        if (hands == null || hands[0] == null) Debug.LogError("No harvester hands was determined");

        int count = 0;
        for (int i = 0; i < hands.Length; i++)
        {
            if (hands[i].treeCaptured) count++;
        }
        // Example: with two hands and only one holding a tree, count is 1, so the held tree is
        // released and the saw disabled.
        if (count < hands.Length)
        {
            if(treeRigidbody != null)
            {
                treeRigidbody.isKinematic = false;
                treeRigidbody.useGravity = true;
                treeRigidbody.angularDrag = 1;
                treeRigidbody.transform.SetParent(treesContainer);
                // Clearing the field keeps a later release from reparenting the same body again.
                treeRigidbody = null;
            }
            buttonSaw.interactable = false;
            return;
        }

        treeRigidbody = GetTreeRigidbody();

        if (hands[0].tree && hands[0].tree.gameObject.name.Contains("Log"))
        {
            buttonSaw.interactable = true;
        }

        // An object not named with Log is simply carried by the first hand; a log goes on to the
        // saw and renaming steps.
        if (treeRigidbody == null || !treeRigidbody.gameObject.name.Contains("Log"))
        {
            if (treeRigidbody == null) return;
            treeRigidbody.gameObject.transform.SetParent(hands[0].transform);
            return;
        }
        
        if (buttonSawClicked)
        {
            // Hides every sibling under the log's current parent that is not tagged Tree.
            for (int i = 0; i < treeRigidbody.gameObject.transform.parent.childCount; i++)
            {
                GameObject sawnPart = treeRigidbody.gameObject.transform.parent.GetChild(i).gameObject;
                if (sawnPart.tag != "Tree")
                {
                    sawnPart.SetActive(false);
                }
            }
            buttonSawClicked = false;
        }
        
        treeRigidbody.gameObject.transform.SetParent(hands[0].transform);
        // After this rename the Log checks above no longer match the object on later state
        // changes.
        treeRigidbody.gameObject.name = "Cargo";
    }

    private Rigidbody GetTreeRigidbody()
    {
        // Assigns the field as well as returning it, so callers and ChangeTreeState share one
        // reference.
        treeRigidbody = hands[0].tree.GetComponent<Rigidbody>();
        // A tree without a Rigidbody only gets one while the saw flag is set, after the saw sound
        // plays and its mesh is shown.
        if (treeRigidbody == null && buttonSawClicked)
        {
            AudioManager.instance.PlaySawClip();
            hands[0].tree.GetComponent<MeshRenderer>().enabled = true;
            treeRigidbody = hands[0].tree.AddComponent<Rigidbody>();
        }
        if (treeRigidbody == null)
        {
            return null;
        }
        // While carried the body has no gravity and angular drag 7; a release restores gravity and
        // sets angular drag to 1.
        treeRigidbody.isKinematic = false;
        treeRigidbody.useGravity = false;
        treeRigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        treeRigidbody.interpolation = RigidbodyInterpolation.Extrapolate;
        treeRigidbody.angularDrag = 7;
        treeRigidbody.mass = 50f;
        treeRigidbody.gameObject.SetActive(true);
        return treeRigidbody;
    }

    /// <summary>
    /// Sound in animation
    /// </summary>
    void SoundFall()
    {
        AudioManager.instance.PlayLogFallClip();
    }

    public void ButtonSawClicked()
    {
        buttonSawClicked = true;
        ChangeTreeState();
        // Within the half second before ButtonClickInactive runs, a capture still counts as a saw
        // action.
        Invoke("ButtonClickInactive", 0.5F);
    }

    void ButtonClickInactive()
    {
        buttonSawClicked = false;
    }
}
