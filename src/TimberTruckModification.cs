/*
 * Same as the logging truck version: torque and brake get their bonuses, and the timber
 * manipulator's sensitivity gets a fifth of the steering bonus.
 */
using UnityEngine;

[RequireComponent(typeof(TimberTruckManipulator))]
public class TimberTruckModification : Modifications
{

    protected override void DoModification()
    {
        rcc.engineTorque += engineModification;
        rcc.brake += brakeModification;

        TimberTruckManipulator modification = gameObject.GetComponent<TimberTruckManipulator>();
        modification.sensitivity += steerModification / 5.0f;
    }
}
