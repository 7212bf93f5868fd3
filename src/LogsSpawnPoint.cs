using UnityEngine;

/// <summary>
/// Stores a spawn position and rotation as editable Vector3 fields.
/// </summary>
public class LogsSpawnPoint : MonoBehaviour {

	public Vector3 spawnPos;
	public Vector3 spawnRot;

}
