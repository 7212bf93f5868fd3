/*
 * Turns the saved upgrade levels of this truck's type into performance bonuses once, at Start,
 * then hands them to the virtual DoModification, which subclasses override to apply them their own
 * way.
 */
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
        // The levels are those of this truck's own type.
        PlayerCar car = PlayerData.instance.GetCarOfType(GetComponent<CarView>().type);
        steerModification = car.SteerUpgrade / 10.0f;
        // Engine and brake gain 5% of their base value per level, e.g. torque 400 at level 3 gives
        // 400 * 3 * 0.05 = 60; steering gains a tenth per level, so level 4 gives 0.4.
        engineModification = rcc.engineTorque * car.EngineUpgrade * 0.05f;
        brakeModification = rcc.brake * car.BrakeUpgrade * 0.05f;
        DoModification();
    }

    protected virtual void DoModification()
    {
        rcc.steerHelper = steerModification;
        rcc.engineTorque += engineModification;
        rcc.brake += brakeModification;
    }
}
