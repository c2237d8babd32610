/*
 * Lists the factories of every supported brand, which is only NetViewX here; each
 * CreateCameraBrand call returns a new brand object, so callers never share one.
 */
using System.Collections.Generic;

namespace Module.Camera.Brands
{
    /// <summary>
    /// 品牌工厂：每次CreateCameraBrand都创建新的品牌实例
    /// </summary>
    public abstract class CameraBrandFactory
    {
        /// <summary>
        /// 支持的所有品牌的工厂
        /// </summary>
        public static IEnumerable<CameraBrandFactory> GetCameraBrandFactories()
        {
            return new CameraBrandFactory[] { new NetViewXBrandFactory() };
        }

        public abstract ICameraBrand CreateCameraBrand();
    }
}
