using System;

namespace Welvarix.FrameBase.Logging
{
    /// <summary>
    /// 日志输出 -- 标准输出
    /// </summary>
    public class LogWriter
    {
        /// <summary>
        /// 写一行日志
        /// </summary>
        /// <param name="message">日志内容</param>
        public void Write(string message)
        {
            // Each message becomes one line on standard output, with no level or timestamp.
            Console.WriteLine(message);
        }//	Write End
    }//	LogWriter End
}
