// Stand-in for Realistic Car Controller's chase camera (a bought asset): it follows playerCar.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
    public Vector3 offset = new Vector3(0, 4, -10);

    void Update()
    {
        if (playerCar == null) return;
        transform.position = playerCar.position + playerCar.rotation * offset;
        transform.LookAt(playerCar);
    }
}
