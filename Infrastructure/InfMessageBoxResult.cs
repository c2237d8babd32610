namespace Infrastructure
{
    /// <summary>
    /// The button a MessageBoxWindow was closed with; None when it was closed otherwise.
    /// </summary>
    public enum InfMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
