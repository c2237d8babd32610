namespace AxNETVIEWXLib
{
    /// <summary>
    /// event class for AudioState
    /// </summary>
    public class _DNetViewXEvents_AudioStateEvent
    {
        public bool bAudioOpen;

        /// <summary>
        /// True or false is stored unchanged, with no other state.
        /// </summary>
        public _DNetViewXEvents_AudioStateEvent(bool bAudioOpen)
        {
            this.bAudioOpen = bAudioOpen;
        }

    }
}
