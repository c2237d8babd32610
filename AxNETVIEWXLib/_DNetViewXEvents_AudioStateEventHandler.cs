namespace AxNETVIEWXLib
{
    /// <summary>
    /// event handler for AudioState
    /// </summary>
    public delegate void _DNetViewXEvents_AudioStateEventHandler(object sender, _DNetViewXEvents_AudioStateEvent e);
}
