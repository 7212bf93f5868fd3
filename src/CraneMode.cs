/*
 * Component holding a player car reference; its OnEnable callback is empty.
 */
using UnityEngine;

public class CraneMode : MonoBehaviour {
	public GameObject playerCarGO;

	void OnEnable () {
	}
	
}
