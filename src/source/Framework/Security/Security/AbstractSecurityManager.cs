namespace Welvarix.FrameBase.Security
{
    /// <summary>
    /// 安全抽象类
    /// </summary>
    public abstract class AbstractSecurityManager : ISecurityManager
    {
        /// <summary>
        /// 安全抽象类 -- 构造 
        /// </summary>
        protected AbstractSecurityManager()
        {
        }
        /// <summary>
        /// 安全抽象类 -- 创建 ISecurity
        /// </summary>
        /// <returns></returns>
        public abstract ISecurity CreateSecurity();
        /// <summary>
        /// 安全抽象类 -- 创建 ISecurity
        /// </summary>
        /// <param name="securityMode"></param>
        /// <returns></returns>
        public abstract ISecurity CreateSecurity(SecurityMode securityMode);


    }
}
