/*
 * Applies the bonuses computed in Modifications: engine torque and brake get theirs added, and the
 * manipulator's sensitivity gets a fifth of the steering bonus.
 */
using UnityEngine;

[RequireComponent(typeof(LoggingTruckManipulator))]
public class LoggingTruckModification : Modifications
{

    protected override void DoModification()
    {
        rcc.engineTorque += engineModification;
        rcc.brake += brakeModification;

        LoggingTruckManipulator modification = gameObject.GetComponent<LoggingTruckManipulator>();
        modification.sensitivity += steerModification / 5.0f;
    }
}
