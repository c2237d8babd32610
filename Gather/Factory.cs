/*
 * Pairs each protocol type with its gatherer type and hands out new instances of both through one
 * abstract surface. GetFactories lists every pairing; a caller picks the factory for the protocol
 * it wants, then calls CreateProtocol and CreateGather on it. The generic subclass holds no state,
 * so each create call simply constructs a fresh object.
 */
using System.Collections.Generic;
using Gather.AlvoTro;
using Gather.Calroren;
using Gather.Maxonic;
using Gather.MSA;
using Gather.ZenraVik;

namespace Gather
{
    /// <summary>
    /// 协议工厂：每个有采集器的协议一个，按协议名称（IProtocol.Name）选用
    /// </summary>
    public abstract class Factory
    {
        /// <summary>
        /// 创建协议
        /// </summary>
        public abstract IProtocol CreateProtocol();

        /// <summary>
        /// 创建该协议的采集器
        /// </summary>
        public abstract GatherBase CreateGather();

        /// <summary>
        /// 获取全部工厂
        /// </summary>
        public static IEnumerable<Factory> GetFactories()
        {
            // A new array and new factories are built on each call. A protocol missing from this
            // list has no factory at all, so adding one means adding its pair here.
            return new Factory[]
            {
                new Factory<KB8000Protocol, KB8000Gather>(),
                new Factory<KB8000MFProtocol, KB8000MFGather>(),
                new Factory<KB8000ModbusProtocol, KB8000ModbusGather>(),
                new Factory<KB6000IIIProtocol, KB6000IIIGather>(),
                new Factory<TC200Protocol, TC200Gather>(),
                new Factory<TC200_NProtocol, TC200_NGather>(),
                new Factory<TC200_RProtocol, TC200_RGather>(),
                new Factory<TC200GprsProtocol, TC200GprsGather>(),
                new Factory<MSA8020Protocol, MSA8020Gather>(),
                new Factory<MSA8020_1Protocol, MSA8020_1Gather>(),
                new Factory<MSA9020Protocol, MSA9020Gather>(),
                new Factory<MSA9020_1Protocol, MSA9020_1Gather>(),
                new Factory<DMC2000Protocol, DMC2000Gather>(),
                new Factory<DAM3058FProtocol, DAM3058FGather>(),
                new Factory<DAM3024DProtocol, Dam3024DGather>(),
                new Factory<AlvoTroModBusProtocol, AlvoTroModBusGather>()
            };
        }
    }

    /// <summary>
    /// 一个协议与其采集器的工厂
    /// </summary>
    internal class Factory<TProtocol, TGather> : Factory
        where TProtocol : IProtocol, new()
        where TGather : GatherBase, new()
    {
        /// <summary>
        /// Both type arguments need public parameterless constructors, as the new() constraints
        /// require, so nothing can be passed in at creation.
        /// </summary>
        public override IProtocol CreateProtocol()
        {
            return new TProtocol();
        }

        public override GatherBase CreateGather()
        {
            return new TGather();
        }
    }
}
