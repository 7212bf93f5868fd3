using UnityEngine;

/// <summary>
/// Each frame it faces Target and then adds EulerOffset to the resulting world angles. trans
/// fetches the Transform once and caches it.
/// </summary>
public class LookAt : MonoBehaviour {

	public Transform Target;
	private Transform _trans;
	public Vector3 EulerOffset = Vector3.zero;

	public Transform trans {
		get {
			if (_trans == null){
				_trans = GetComponent<Transform>();
			}
			return _trans;
		}
	}

	void Update () {
		trans.LookAt (Target);
		trans.eulerAngles += EulerOffset;
	}
}
