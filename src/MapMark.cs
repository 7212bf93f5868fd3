using UnityEngine;

/// <summary>
/// Moves this marker under MapMarkersParent and then follows Target's position plus Offset every
/// frame.
/// </summary>
public class MapMark : MonoBehaviour {
	public Transform Target;
	public Vector3 Offset = Vector3.zero;
	public Transform MapMarkersParent;

	void Awake () {
		// Target is defaulted before SetParent, because after it transform.parent is the markers
		// parent.
		if (Target == null) {
			Target = transform.parent;
		}
		if (MapMarkersParent == null) {
			// If nothing is assigned, falls back to a scene object named MapMarkersParent.
			MapMarkersParent = GameObject.Find ("MapMarkersParent").transform;
		}
		transform.SetParent (MapMarkersParent);
	}

	void Update () {
		transform.position = Target.position;
		transform.position += Offset;
	}
}
