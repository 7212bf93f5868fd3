/*
 * Polls the particle system every half second after enabling; once it and its children have no
 * live particles, deactivates or destroys this object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
	public bool OnlyDeactivate;

	void OnEnable() {
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive () {
		while(true) {
			yield return new WaitForSeconds(0.5f);
			// IsAlive(true) also counts child particle systems.
			if(!GetComponent<ParticleSystem>().IsAlive(true)) {
				if(OnlyDeactivate) 
					this.gameObject.SetActive(false);
				else
					GameObject.Destroy(this.gameObject);
				break;	
			}
		}
	}
}
