// Stand-in for the joystick asset and the touch device: the host sets Direction in place of touch input.
using UnityEngine;

public class FloatingJoystick : MonoBehaviour
{
    public Vector2 Direction;
}
