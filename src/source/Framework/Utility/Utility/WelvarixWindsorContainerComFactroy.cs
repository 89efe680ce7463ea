using System;
using Castle.DynamicProxy;

namespace Welvarix.FrameBase.Utility
{
    /// <summary>
    /// 组件代理工厂
    /// </summary>
    public class WelvarixWindsorContainerComFactroy
    {
        /// <summary>
        /// One shared instance, so the single ProxyGenerator and its cache of generated proxy types
        /// are reused across calls.
        /// </summary>
        private static readonly WelvarixWindsorContainerComFactroy m_Instance = new WelvarixWindsorContainerComFactroy();
        private readonly ProxyGenerator m_ProxyGenerator = new ProxyGenerator();

        /// <summary>
        /// 组件代理工厂 -- 构造
        /// </summary>
        private WelvarixWindsorContainerComFactroy()
        {
        }//	Constructor End

        /// <summary>
        /// 取得唯一实例
        /// </summary>
        /// <returns></returns>
        public static WelvarixWindsorContainerComFactroy GetInstance()
        {
            return m_Instance;
        }//	GetInstance End

        /// <summary>
        /// 创建接口代理：新建实现类的实例，调用依次经过各拦截器
        /// </summary>
        /// <typeparam name="T">接口</typeparam>
        /// <param name="implementation">实现类</param>
        /// <param name="interceptors">拦截器</param>
        /// <returns></returns>
        public T RegistTInterfaceProxy<T>(Type implementation, IInterceptor[] interceptors)
        {
            // Needs a public parameterless constructor; each call creates a new target.
            object target = Activator.CreateInstance(implementation);
            // T must be an interface that the implementation implements.
            return (T)m_ProxyGenerator.CreateInterfaceProxyWithTarget(typeof(T), target, interceptors);
        }//	RegistTInterfaceProxy End
    }//	WelvarixWindsorContainerComFactroy End
}
