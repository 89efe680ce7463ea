/*
 * Builds the ISecurity object that SecurityInterceptor uses. The parameterless CreateSecurity
 * defaults to LDAP mode. The other resolves the logging and exception interceptors by name from
 * the Welvarix container, resolves the registered ISecurity implementation, and passes its runtime
 * type with both interceptors, logging first, to the Windsor factory, returning the proxy that the
 * factory produces.
 */
using Welvarix.FrameBase.Core;
using Castle.DynamicProxy;
using Welvarix.FrameBase.Utility;

namespace Welvarix.FrameBase.Security
{
    /// <summary>
    /// 安全管理 -- 默认实现
    /// </summary>
    public class DefaultSecurityManager : AbstractSecurityManager
    {
        #region AbstractSecurityManager 方法
        /// <summary>
        /// 安全管理  -- CreateSecurity
        /// </summary>
        /// <returns></returns>
        public override ISecurity CreateSecurity()
        {
            return this.CreateSecurity(SecurityMode.LDAP);
        }

        /// <summary>
        /// 创建安全对象
        /// </summary>
        /// <returns></returns>
        public override ISecurity CreateSecurity(SecurityMode securityMode)
        {
            //	组装安全对象

            //	取得容器
            IWelvarixContainer iWelvarixContainer = WelvarixContextManager.GetContext().Container;

            //	创建日志拦截器（将对分层间同一方法的调用串在一起）
            IInterceptor iiLogging = iWelvarixContainer.Resolve("logging.loggerinterceptor") as IInterceptor;

            //	创建异常拦截器
            IInterceptor iiException = iWelvarixContainer.Resolve("exception.exceptioninterceptor") as IInterceptor;

            //	创建安全对象
            object objSecurity = iWelvarixContainer.Resolve(typeof(ISecurity));

            // The resolved instance is used only for its type; the factory receives that type and
            // the interceptor array, not the object itself.
            ISecurity iSecurity = WelvarixWindsorContainerComFactroy.GetInstance().RegistTInterfaceProxy<ISecurity>(objSecurity.GetType()
                                                                    ,new IInterceptor[]{iiLogging,iiException});

            //	返回安全对象
            return iSecurity;

        }//	CreateSecurity End
        #endregion	//	AbstractSecurityManager 方法 End
    }
}
