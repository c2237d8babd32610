namespace Gather
{
    /// <summary>
    /// 按控制器地址和回路号（LineNumber）寻址探头的协议
    /// </summary>
    public interface ILineNumber
    {
    }
}
