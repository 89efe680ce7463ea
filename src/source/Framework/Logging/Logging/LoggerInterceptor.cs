using Castle.DynamicProxy;

namespace Welvarix.FrameBase.Logging
{
    /// <summary>
    /// 日志拦截器（记录方法调用的开始和结束）
    /// </summary>
    public class LoggerInterceptor : IInterceptor
    {
        private readonly ILogManager m_LogManager;

        /// <summary>
        /// 日志拦截器 -- 构造
        /// </summary>
        /// <param name="logManager">日志管理</param>
        public LoggerInterceptor(ILogManager logManager)
        {
            m_LogManager = logManager;
        }//	Constructor End

        /// <summary>
        /// 拦截方法调用
        /// </summary>
        /// <param name="invocation">方法调用</param>
        public void Intercept(IInvocation invocation)
        {
            // TargetType is the implementation class, giving lines such as "ReportService :
            // ReadReport() : Begin".
            string name = invocation.TargetType.Name + " : " + invocation.Method.Name + "()";
            m_LogManager.Writer.Write(name + " : Begin");
            try
            {
                invocation.Proceed();
            }
            finally
            {
                // Written in finally, so the End line appears even when the call throws.
                m_LogManager.Writer.Write(name + " : End");
            }
        }//	Intercept End
    }//	LoggerInterceptor End
}
