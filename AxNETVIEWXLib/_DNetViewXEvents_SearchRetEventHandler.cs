namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for SearchRet
    /// </summary>
    public delegate void _DNetViewXEvents_SearchRetEventHandler(object sender, _DNetViewXEvents_SearchRetEvent e);
}
