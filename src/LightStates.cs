/// <summary>
/// Three states, valued 0, 1 and 2 in declared order.
/// </summary>
public enum LightStates
{
    OFF, NEAR, FAR
}
