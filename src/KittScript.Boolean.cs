/*
 * Nests in the script class an enum that maps TRUE to 1 and FALSE to 0.
 */
using GTA;
using GTA.Math;
using GTA.Native;
using System.Windows.Forms;

namespace KittVehicle
{
    public partial class KittScript : Script
    {
        public enum eBoolean
        {
            TRUE = 1,
            FALSE = 0,
        }
    }
}
