// Stand-ins for the on-screen joystick (CnControls) and touch-control (ControlFreak2) libraries:
// their virtual axes read the engine's input axes, which the host side sets.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);
    }
}

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);
    }
}
