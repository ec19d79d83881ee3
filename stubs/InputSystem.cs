// Stands in for Unity's Input System package: the list of connected gamepads, which the host
// plugs in and out.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class Gamepad
    {
        public static readonly List<Gamepad> all = new List<Gamepad>();
    }
}

namespace UnityEngine.InputSystem.HID
{
    /// <summary>
    /// src/ only imports this namespace.
    /// </summary>
    public class HID { }
}
