using Castle.Windsor;

namespace Welvarix.FrameBase.Core
{
    /// <summary>
    /// 框架容器 -- Windsor 实现
    /// </summary>
    public class WelvarixContainer : WindsorContainer, IWelvarixContainer
    {
        /// <summary>
        /// 按组件键取得组件
        /// </summary>
        /// <param name="key">组件键</param>
        /// <returns></returns>
        public object Resolve(string key)
        {
            // The key is looked up without a service type, so any component registered under it is
            // returned. The Type overload of the interface comes from WindsorContainer.
            return this.Resolve<object>(key);
        }//	Resolve End
    }//	WelvarixContainer End
}
