using Castle.DynamicProxy;

namespace Welvarix.FrameBase.Exception
{
    /// <summary>
    /// 异常拦截器（将方法调用的异常交给异常管理）
    /// </summary>
    public class ExceptionInterceptor : IInterceptor
    {
        private readonly IExceptionManager m_ExceptionManager;

        /// <summary>
        /// 异常拦截器 -- 构造
        /// </summary>
        /// <param name="exceptionManager">异常管理</param>
        public ExceptionInterceptor(IExceptionManager exceptionManager)
        {
            m_ExceptionManager = exceptionManager;
        }//	Constructor End

        /// <summary>
        /// 拦截方法调用
        /// </summary>
        /// <param name="invocation">方法调用</param>
        public void Intercept(IInvocation invocation)
        {
            try
            {
                // Any exception from the next interceptor or the target is handed to the exception
                // manager instead of propagating directly.
                invocation.Proceed();
            }
            catch (System.Exception e)
            {
                // The caller only sees the exception if ProcessException rethrows it. Otherwise
                // the invocation's return value stays unset, which is null for reference types.
                m_ExceptionManager.ProcessException(e);
            }
        }//	Intercept End
    }//	ExceptionInterceptor End
}
