// Stand-in for the CN Controls on-screen joystick, not its code: axis values ("Horizontal",
// "Vertical") that the host sets, 0 until set.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        internal static Dictionary<string, float> engineAxes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => engineAxes.GetValueOrDefault(axisName);
    }
}
