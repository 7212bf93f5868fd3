/*
 * Holds a Wheeles reference and a float anchor value, without any behaviour.
 */
using UnityEngine;

public class WheelesSettings
{
    public Wheeles wheeles;
    public float connectedAnchor;
}
