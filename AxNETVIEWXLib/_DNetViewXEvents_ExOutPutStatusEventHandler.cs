namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for ExOutPutStatus
    /// </summary>
    public delegate void _DNetViewXEvents_ExOutPutStatusEventHandler(object sender, _DNetViewXEvents_ExOutPutStatusEvent e);
}
