namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for UserChange
    /// </summary>
    public delegate void _DNetViewXEvents_UserChangeEventHandler(object sender, _DNetViewXEvents_UserChangeEvent e);
}
