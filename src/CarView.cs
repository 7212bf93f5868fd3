using UnityEngine;

/// <summary>
/// A truck of the fleet as the scenes show it: its type, the object to show or hide, and its cargo.
/// </summary>
public class CarView : MonoBehaviour
{
    public CarType type;
    public GameObject view;
    public GameObject logs;
    public GameObject barrels;
}
