/*
 * Gives the NetViewX brand its command codes as read-only properties that each return a fixed
 * number from 1 to 33, with no gaps. The values go unchanged into the short command argument of
 * PTZCtrl, so changing a number here changes what the device is told to do.
 */
namespace Module.Camera.Brands
{
    /// <summary>
    /// 云台命令码，作为AxNetViewX.PTZCtrl的type传入，按IPTZCommand的声明顺序从1编号
    /// </summary>
    public class NetViewXPTZCommand : IPTZCommand
    {
        /// <summary>
        /// By their names, codes 1 to 6 switch auxiliary devices on: light, wiper, fan, heater and
        /// two auxiliary outputs.
        /// </summary>
        public int LIGHT_PWRON { get { return 1; } }
        public int WIPER_PWRON { get { return 2; } }
        public int FAN_PWRON { get { return 3; } }
        public int HEATER_PWRON { get { return 4; } }
        public int AUX_PWRON1 { get { return 5; } }
        public int AUX_PWRON2 { get { return 6; } }
        public int SET_PRESET { get { return 7; } }
        public int CLE_PRESET { get { return 8; } }
        /// <summary>
        /// Codes 9 to 22 are the lens and movement commands, mostly in pairs of opposite
        /// directions, followed by the four diagonal moves.
        /// </summary>
        public int ZOOM_IN { get { return 9; } }
        public int ZOOM_OUT { get { return 10; } }
        public int FOCUS_NEAR { get { return 11; } }
        public int FOCUS_FAR { get { return 12; } }
        public int IRIS_OPEN { get { return 13; } }
        public int IRIS_CLOSE { get { return 14; } }
        public int TILT_UP { get { return 15; } }
        public int TILT_DOWN { get { return 16; } }
        public int PAN_LEFT { get { return 17; } }
        public int PAN_RIGHT { get { return 18; } }
        public int UP_LEFT { get { return 19; } }
        public int UP_RIGHT { get { return 20; } }
        public int DOWN_LEFT { get { return 21; } }
        public int DOWN_RIGHT { get { return 22; } }
        /// <summary>
        /// Codes 23 to 32 cover auto pan, preset sequences and cruise recording and running.
        /// </summary>
        public int PAN_AUTO { get { return 23; } }
        public int FILL_PRE_SEQ { get { return 24; } }
        public int SET_SEQ_DWELL { get { return 25; } }
        public int SET_SEQ_SPEED { get { return 26; } }
        public int CLE_PRE_SEQ { get { return 27; } }
        public int STA_MEM_CRUISE { get { return 28; } }
        public int STO_MEM_CRUISE { get { return 29; } }
        public int RUN_CRUISE { get { return 30; } }
        public int RUN_SEQ { get { return 31; } }
        public int STOP_SEQ { get { return 32; } }
        /// <summary>
        /// The last code is 33, apart from the other preset codes 7 and 8.
        /// </summary>
        public int GOTO_PRESET { get { return 33; } }
    }
}
