namespace NETVIEWXLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of the viewer control: the name code uses for the control, created as
    /// NetViewXClass. It carries the dispatch interface and the event interface.
    /// </summary>
    [ComImport, Guid("3F751514-9AE0-4339-A691-2FCC006652A6"), CoClass(typeof(NetViewXClass))]
    public interface NetViewX : _DNetViewX, _DNetViewXEvents_Event
    {
    }

    /// <summary>
    /// Event interface of the viewer control. It declares no members: _DNetViewXEvents_EventProvider
    /// joins each event through its own add_/remove_ methods on a connection point.
    /// </summary>
    [ComVisible(false)]
    public interface _DNetViewXEvents_Event
    {
    }
}
