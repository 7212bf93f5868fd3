using UnityEngine;

/// <summary>
/// The evacuator truck: a trailer is joined to it with a joint.
/// </summary>
public class Evacuator : MonoBehaviour
{
    public void Join(Rigidbody trailer)
    {
        FixedJoint joint = gameObject.AddComponent<FixedJoint>();
        joint.connectedBody = trailer;
    }
}
