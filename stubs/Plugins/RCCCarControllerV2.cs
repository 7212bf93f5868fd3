// Stand-in for Realistic Car Controller's vehicle controller (a bought asset): it holds the
// driving settings that the game reads and writes; no vehicle physics is simulated.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool headLightsOn;
    public bool automaticGear = true;
    public bool difflock;
    public float engineTorque = 500;
    public float maxspeed = 100;
    public bool reverseGear;
    public int currentGear;
    public bool changingGear;
    public bool steeringWheelControl;
    public bool useAccelerometerForSteer;
    public bool towOn;
    public bool towCoupled;
    public float brake = 2000;
    public float steerHelper = 0.1f;
}
