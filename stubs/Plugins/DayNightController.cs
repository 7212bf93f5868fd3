// Stand-in for the day and night cycle asset: only the current phase, set in the scene.
using UnityEngine;

public class DayNightController : MonoBehaviour
{
    public enum DayPhase { Night, Dawn, Day, Dusk }

    public DayPhase currentPhase = DayPhase.Day;
}
