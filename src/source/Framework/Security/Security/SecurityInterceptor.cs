/*
 * Decides, for each proxied call, whether the target method runs. SetInterceptedComponentModel
 * loads the component's SecurityMetaInfo. Intercept then lets unlisted methods through and applies
 * a method's declared Allowed or Denied state directly. Otherwise it asks an ISecurity from the
 * kernel's ISecurityManager whether the current thread's user may use the target class. Each
 * outcome is logged, and failures inside the check are handed to the exception manager.
 */
using System;
using System.Reflection;
using Castle.MicroKernel;
using Castle.Core.Interceptor;
using Castle.DynamicProxy;
using Castle.Core;
using System.Text;
using Welvarix.FrameBase.Exception;
using Welvarix.FrameBase.Core;
using Welvarix.FrameBase.Logging;
using System.Security.Principal;

namespace Welvarix.FrameBase.Security
{
	/// <summary>
	/// Implements the security check.
	/// </summary>
	/// <remarks>
	/// The flow of logic is as follows:
	/// Is enabled -> Check login -> Proceed.
	/// </remarks>
    public class SecurityInterceptor : IInterceptor, IOnBehalfAware
	{
		private IKernel m_Kernel;
        #region    安全检查 

        /// <summary>
        /// These statics are resolved once, when the type is first used, and are shared by all
        /// instances, so the Welvarix context must already exist by then.
        /// </summary>
        private static readonly IWelvarixContainer Container = WelvarixContextManager.GetContext().Container;

        private static readonly IExceptionManager ExceptionManager = Container.Resolve("exception.exceptionmanager") as IExceptionManager;
        private static readonly ILogManager LogManager = Container.Resolve("logging.logmanager") as ILogManager;

        #endregion 安全检查 
		private SecurityMetaInfoStore m_InfoStore;
        private SecurityMetaInfo m_MetaInfo;

		/// <summary>
		/// Initializes a new instance of the <see cref="SecurityInterceptor"/> class.
		/// </summary>
		/// <param name="kernel">The kernel.</param>
		/// <param name="infoStore">The info store.</param>
		public SecurityInterceptor(IKernel kernel, SecurityMetaInfoStore infoStore)
		{
			m_Kernel = kernel;
			m_InfoStore = infoStore;
		}

		/// <summary>
		/// Process a method invocation.
		/// </summary>
		/// <param name="invocation">The method invocation.</param>
		public void Intercept(IInvocation invocation)
		{
			MethodInfo method;

			// For an interface proxy, invocation.Method is the interface's method, a different
			// MethodInfo from the class method recorded in the metadata, so the implementation's
			// method is used instead.
			if (invocation.Method.DeclaringType.IsInterface)
				method = invocation.MethodInvocationTarget;
			else
				method = invocation.Method;

            // m_MetaInfo stays null until SetInterceptedComponentModel runs, or when the type has
            // no security metadata; in either case, as with a method that has no
            // SecurityAttribute, the call runs unchecked.
            if (m_MetaInfo == null || !m_MetaInfo.Contains(method))
            {
                LogManager.Writer.Write( invocation.TargetType.Name + " : " + method.Name + "() : Not CheckSecurity");
                invocation.Proceed();
                return;
            }

            SecurityAttribute toUse = m_MetaInfo.GetSecurityAttributeFor(method);

            ISecurityManager iSecurityManager = (ISecurityManager)m_Kernel.Resolve(typeof(ISecurityManager));
            // The attribute's mode is handed to the manager; the parameterless attribute uses
            // LDAP. A null result means no check can be made, so the call below goes ahead.
            ISecurity iSecurity = iSecurityManager.CreateSecurity(toUse.SecurityMode);

            //	如果未取得安全对象或方法声明为允许，直接放行
            if (null == iSecurity
                || toUse.SecurityState == SecurityState.Allowed)
            {
                LogManager.Writer.Write( invocation.TargetType.Name + " : " + method.Name + "() : Allowed");
                invocation.Proceed();
                return;
            }

            //	如果方法声明为拒绝，直接拦截
            if (null != iSecurity
                && toUse.SecurityState == SecurityState.Denied)
            {
                // A method declared Denied skips Proceed, so the target method never runs.
                LogManager.Writer.Write( invocation.TargetType.Name + " : " + method.Name + "() : Not Allowed");
                return;
            }

			// The try covers both the check and Proceed, so an exception thrown by the target
			// method itself is also caught here.
			try
			{

                //	组装方法参数类型
                StringBuilder methodArguments = new StringBuilder();
                if ((null != invocation.Arguments) && (invocation.Arguments.Length > 0))
                {
                    for (int i = 0; i < invocation.Arguments.Length; i++)
                    {
                        if (i != 0)
                            methodArguments.Append(",");
                        string methodArgumentType = invocation.Arguments[i] == null ? "null" : invocation.Arguments[i].GetType().ToString();
                        methodArguments.Append(methodArgumentType);
                    }
                }

                //	权限认证
                SecurityState securityState = iSecurity.CheckSecurity(System.Threading.Thread.CurrentPrincipal.Identity.Name, invocation.TargetType.Name);

                //	如果认证成功，拦截方法，执行原方法
                if (securityState == SecurityState.Allowed)
                {
                    // Only an Allowed result lets the call continue; Denied or Unspecified from
                    // the check both block it.
                    LogManager.Writer.Write(invocation.TargetType.Name + " : " + method.Name + "() : Allowed");
                    invocation.Proceed();
                }
                //	如果认证失败，拦截方法，不执行原方法
                else
                {
                    LogManager.Writer.Write(invocation.TargetType.Name + " : " + method.Name + "() : Not Allowed");
                    return;
                }

			}
			catch(System.Exception e)
			{
                // Caught exceptions go to the exception manager and are not rethrown from
                // Intercept.
                ExceptionManager.IsContinueRouting = false;
                ExceptionManager.ProcessException(e);
			}
		}//	Intercept End

        /// <summary>
        /// Sets the intercepted component model.
        /// </summary>
        /// <param name="target">The target.</param>
        public void SetInterceptedComponentModel(ComponentModel target)
        {
            // Windsor calls this through IOnBehalfAware with the model of the component being
            // proxied; the lookup is keyed by implementation type, the same key
            // SecurityMetaInfoStore registers under.
            m_MetaInfo = m_InfoStore.GetMetaFor(target.Implementation);
        }
	}
}
