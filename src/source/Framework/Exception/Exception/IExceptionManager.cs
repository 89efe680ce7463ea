namespace Welvarix.FrameBase.Exception
{
    /// <summary>
    /// 异常管理 -- 接口
    /// </summary>
    public interface IExceptionManager
    {
        /// <summary>
        /// 是否将异常继续抛给调用者（默认为是；设为否只对下一次处理有效）
        /// </summary>
        bool IsContinueRouting { get; set; }

        /// <summary>
        /// 处理异常
        /// </summary>
        /// <param name="e">异常</param>
        void ProcessException(System.Exception e);
    }//	IExceptionManager End
}
