namespace Infrastructure.Base
{
    /// <summary>
    /// The window base under the name the shell's windows use.
    /// </summary>
    public class CustomWindowBase : WindowBase
    {
    }
}
