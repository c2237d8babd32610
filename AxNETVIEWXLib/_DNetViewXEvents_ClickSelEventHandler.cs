namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for ClickSel
    /// </summary>
    public delegate void _DNetViewXEvents_ClickSelEventHandler(object sender, _DNetViewXEvents_ClickSelEvent e);
}
