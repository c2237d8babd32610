/*
 * Defines the integer command codes a PTZ camera driver exposes. They cover auxiliary power
 * switches, preset storage and recall, and zoom, focus and iris control. They also cover pan and
 * tilt, including the four diagonals, and sequence and cruise control. Callers read each code
 * through a getter.
 */
namespace Module.Camera.Brands
{
    public interface IPTZCommand
    {
        int LIGHT_PWRON { get; }
        int WIPER_PWRON { get; }
        int FAN_PWRON { get; }
        int HEATER_PWRON { get; }
        int AUX_PWRON1 { get; }
        int AUX_PWRON2 { get; }
        /// <summary>
        /// Storing and clearing a preset each have their own code, and recalling one uses
        /// GOTO_PRESET below.
        /// </summary>
        int SET_PRESET { get; }
        int CLE_PRESET { get; }
        int ZOOM_IN { get; }
        int ZOOM_OUT { get; }
        int FOCUS_NEAR { get; }
        int FOCUS_FAR { get; }
        int IRIS_OPEN { get; }
        int IRIS_CLOSE { get; }
        int TILT_UP { get; }
        int TILT_DOWN { get; }
        int PAN_LEFT { get; }
        int PAN_RIGHT { get; }
        int UP_LEFT { get; }
        int UP_RIGHT { get; }
        int DOWN_LEFT { get; }
        int DOWN_RIGHT { get; }
        int PAN_AUTO { get; }
        int FILL_PRE_SEQ { get; }
        int SET_SEQ_DWELL { get; }
        int SET_SEQ_SPEED { get; }
        int CLE_PRE_SEQ { get; }
        int STA_MEM_CRUISE { get; }
        int STO_MEM_CRUISE { get; }
        int RUN_CRUISE { get; }
        int RUN_SEQ { get; }
        int STOP_SEQ { get; }
        int GOTO_PRESET { get; }
    }
}
