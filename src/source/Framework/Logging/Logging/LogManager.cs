namespace Welvarix.FrameBase.Logging
{
    /// <summary>
    /// 日志管理 -- 默认实现
    /// </summary>
    public class LogManager : ILogManager
    {
        /// <summary>
        /// Each manager owns one writer for its whole lifetime.
        /// </summary>
        private readonly LogWriter m_Writer = new LogWriter();

        /// <summary>
        /// 日志输出
        /// </summary>
        public LogWriter Writer
        {
            get { return m_Writer; }
        }
    }//	LogManager End
}
