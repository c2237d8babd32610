namespace Infrastructure
{
    /// <summary>
    /// Which buttons a MessageBoxWindow shows.
    /// </summary>
    public enum InfMessageBoxButton
    {
        None,
        OK,
        OKCancel,
        YesNO,
        YesNoCancel
    }
}
