using System;

namespace Welvarix.FrameBase.Core
{
    /// <summary>
    /// 框架容器 -- 接口
    /// </summary>
    public interface IWelvarixContainer
    {
        /// <summary>
        /// 按组件键取得组件
        /// </summary>
        /// <param name="key">组件键</param>
        /// <returns></returns>
        object Resolve(string key);

        /// <summary>
        /// 按服务类型取得组件
        /// </summary>
        /// <param name="service">服务类型</param>
        /// <returns></returns>
        object Resolve(Type service);
    }//	IWelvarixContainer End
}
