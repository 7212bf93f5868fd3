/*
 * Floating text popup: Show places, colors and starts it, then a coroutine faces it toward the
 * main camera, drifts it upward, fades it and returns it to the pool.
 */
using UnityEngine;
using System.Collections;

public class InGamePopup : MonoBehaviour {
    public TextMesh text;
	public float TTL;
	public float speed;
	public float fade_time=1.0f;

	Color color;
	float special_ttl;

	public void Show(Vector3 point,Color col,string val, float ttl=0){
		gameObject.SetActive(true);
		transform.position=point;
		text.color=col;
		text.text=val;
		color=col;

		// A ttl of 0 falls back to the default TTL.
		special_ttl=ttl==0 ? TTL : ttl;
		StartCoroutine("cr_Flash");
		text.GetComponent<Renderer>().sortingOrder = 10;
	}

	IEnumerator cr_Flash(){
		float t=0;

		Color col=color;

		while(t<special_ttl){
			yield return null;

		    transform.LookAt(Camera.main.transform);
		    transform.rotation=Quaternion.Euler(0, transform.eulerAngles.y + 180 , 0);
			t+=Time.deltaTime;
			transform.Translate(0,speed*Time.deltaTime,0);
			// With special_ttl 3 and fade_time 1, alpha stays 1 until t=2, then falls linearly,
			// reaching 0.5 at t=2.5.
			col.a=t < special_ttl - fade_time ? 1.0f : (special_ttl-t) /fade_time;
			text.color=col;
		}

		MonoPull.Instance.Return (gameObject, "Popup");
	}
}
