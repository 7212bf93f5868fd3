// Stand-in for Realistic Car Controller's chase camera (a bought asset): it holds the car it
// follows; nothing is rendered.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
}
