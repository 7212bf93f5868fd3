/*
 * Mirrors a UI Scrollbar into value, which rests at 0.5. While the pointer is held, Update copies
 * the bar's position each frame. Pointer release, OnEnable and OnDisable all snap both bar and
 * value back to 0.5 and clear pressed. The manipulators read values below and above 0.5 as
 * opposite directions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LoggingTruckManipulatorScrollbar : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	public bool pressed;
	public float value = 0.5f;

	void Awake () {
		GetComponent <Scrollbar> ().value = 0.5f;
		this.value = 0.5f;
		pressed = false;
	}

	void Update () {
		if (pressed) this.value = GetComponent <Scrollbar> ().value;
	}

    public void OnPointerDown (PointerEventData eventData) {
		pressed = true;
	}

    /// <summary>
    /// Releasing the pointer snaps the Scrollbar and value back to 0.5.
    /// </summary>
    public void OnPointerUp (PointerEventData eventData) {
		pressed = false;
		value = 0.5f;
		GetComponent <Scrollbar> ().value = 0.5f;
	}

	void OnEnable () {
		GetComponent <Scrollbar> ().value = 0.5f;
		value = 0.5f;
		pressed = false;
	}

	void OnDisable () {
		GetComponent <Scrollbar> ().value = 0.5f;
		value = 0.5f;
		pressed = false;
	}
}
