using Welvarix.FrameBase.Logging;

namespace Welvarix.FrameBase.Exception
{
    /// <summary>
    /// 异常管理 -- 默认实现
    /// </summary>
    public class ExceptionManager : IExceptionManager
    {
        private readonly ILogManager m_LogManager;
        /// <summary>
        /// True by default, so exceptions reach the caller unless someone opts out for one call.
        /// </summary>
        private bool m_IsContinueRouting = true;

        /// <summary>
        /// 异常管理 -- 构造
        /// </summary>
        /// <param name="logManager">日志管理</param>
        public ExceptionManager(ILogManager logManager)
        {
            m_LogManager = logManager;
        }//	Constructor End

        /// <summary>
        /// 是否将异常继续抛给调用者
        /// </summary>
        public bool IsContinueRouting
        {
            get { return m_IsContinueRouting; }
            set { m_IsContinueRouting = value; }
        }

        /// <summary>
        /// 处理异常：写入日志，继续路由时抛给调用者
        /// </summary>
        /// <param name="e">异常</param>
        public void ProcessException(System.Exception e)
        {
            // Only the type name and the message are logged, not the stack trace.
            m_LogManager.Writer.Write(e.GetType().FullName + " : " + e.Message);

            // The flag is read and reset before any throw. A false value therefore affects exactly
            // one call, and the next call rethrows again.
            bool isContinueRouting = m_IsContinueRouting;
            m_IsContinueRouting = true;
            if (isContinueRouting)
            {
                throw e;
            }
        }//	ProcessException End
    }//	ExceptionManager End
}
