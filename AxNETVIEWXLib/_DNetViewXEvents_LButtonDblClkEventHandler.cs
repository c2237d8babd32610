namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for LButtonDblClk
    /// </summary>
    public delegate void _DNetViewXEvents_LButtonDblClkEventHandler(object sender, _DNetViewXEvents_LButtonDblClkEvent e);
}
