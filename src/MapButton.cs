using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On button click, activates Light only when DNC's current phase is not Day.
/// </summary>
public class MapButton : MonoBehaviour {

	public DayNightController DNC;
	public GameObject Light;

	void Start () {
		GetComponent<Button>().onClick.AddListener(() => { Light.SetActive(DNC.currentPhase == DayNightController.DayPhase.Day ? false : true); });
	}

	void Update () {

	}
}
