namespace Gather.Calroren
{
	/// <summary>
	/// TC200 GPRS通信协议类
	/// </summary>
	internal class TC200GprsProtocol : TC200Protocol
	{
		/// <summary>
		/// 协议名称
		/// </summary>
		public override string Name { get { return "TC200 GPRS"; } }
	}
}
