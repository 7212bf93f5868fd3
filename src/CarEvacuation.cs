using UnityEngine;

/// <summary>
/// Marks a car that can be towed; block makes KostilBody damp a bot's velocity.
/// </summary>
public class CarEvacuation : MonoBehaviour
{
    public bool block;
}
