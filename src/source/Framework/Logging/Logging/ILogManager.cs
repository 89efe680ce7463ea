namespace Welvarix.FrameBase.Logging
{
    /// <summary>
    /// 日志管理 -- 接口
    /// </summary>
    public interface ILogManager
    {
        /// <summary>
        /// 日志输出
        /// </summary>
        LogWriter Writer { get; }
    }//	ILogManager End
}
