namespace Welvarix.FrameBase.Security
{
    /// <summary>
    /// 安全性校验  -- 抽象类
    /// </summary>
    public abstract class AbstractSecurity : ISecurity
    {
        #region 构造
        /// <summary>
        /// 安全性校验  -- 构造
        /// </summary>
        protected AbstractSecurity()
        {
        }//	Constructor End
        #endregion 构造

        #region 方法
        /// <summary>
        /// 安全性校验 -- 由行为者身份为键
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <param name="className">类名称</param>
        /// <returns></returns>
        public abstract SecurityState CheckSecurity(string executerID, string className);

        /// <summary>
        /// 安全性校验 -- 由行为者身份和方法名为键
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <param name="className">类名称</param>
        /// <param name="methodName">方法名</param>
        /// <returns></returns>
        public abstract SecurityState CheckSecurity(string executerID, string className, string methodName);

        /// <summary>
        /// 安全性校验 -- 由行为者身份和方法名、方法参数为键
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <param name="className">类名称</param>
        /// <param name="methodName">方法名</param>
        /// <param name="methodArguments">方法参数</param>
        /// <returns></returns>
        public abstract SecurityState CheckSecurity(string executerID, string className, string methodName, string methodArguments);


        #endregion //	方法 End
    }//	AbstractSecurity End
}
