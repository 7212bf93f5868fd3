using UnityEngine;

[RequireComponent(typeof(RCCCarControllerV2))]
public class Modifications : MonoBehaviour
{
    protected RCCCarControllerV2 rcc;

    protected float engineModification;
    protected float brakeModification;
    protected float steerModification;
    // Use this for initialization
    void Start()
    {
        rcc = gameObject.GetComponent<RCCCarControllerV2>();
        // Bonuses grow linearly with level: steering 0.1 per level; engine and brake 5% of the
        // base value per level, e.g. level 3 is +15%.
        steerModification = PlayerData.instance.playerCars[PlayerData.currentCar].SteerUpgrade / 10.0f;
        engineModification = rcc.engineTorque * PlayerData.instance.playerCars[PlayerData.currentCar].EngineUpgrade * 0.05f;
        brakeModification = rcc.brake * PlayerData.instance.playerCars[PlayerData.currentCar].BrakeUpgrade * 0.05f;
        // Runs once at Start; running it again would stack the bonuses on top of each other.
        DoModification();
    }

    protected virtual void DoModification()
    {
        // Overwrites steerHelper with the bonus instead of adding to it.
        rcc.steerHelper = steerModification;
        rcc.engineTorque += engineModification;
        rcc.brake += brakeModification;
    }
}
