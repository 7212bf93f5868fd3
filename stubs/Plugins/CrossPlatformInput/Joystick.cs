// Stand-in for Standard Assets' on-screen Joystick: its axes reach the game through
// CrossPlatformInputManager, which the host sets.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class Joystick : MonoBehaviour { }
}
