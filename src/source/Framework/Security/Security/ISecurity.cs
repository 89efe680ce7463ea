namespace Welvarix.FrameBase.Security
{
    /// <summary>
    /// 安全性校验 -- 接口
    /// </summary>
    public interface ISecurity
    {
        /// <summary>
        /// 安全性校验 -- 由行为者身份为键
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <returns></returns>
        SecurityState CheckSecurity(string executerID,string className);

        /// <summary>
        /// 安全性校验 -- 由行为者身份和方法名为键
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <param name="methodName">方法名</param>
        /// <returns></returns>
        SecurityState CheckSecurity(string executerID,string className, string methodName);

        /// <summary>
        /// 安全性校验 -- 由行为者身份和方法名、方法参数为键
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <param name="methodName">方法名</param>
        /// <param name="methodArguments">方法参数</param>
        /// <returns></returns>
        SecurityState CheckSecurity(string executerID,string className, string methodName, string methodArguments);
    }//	ISecurity End
}
