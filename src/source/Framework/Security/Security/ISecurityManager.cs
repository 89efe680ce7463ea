namespace Welvarix.FrameBase.Security
{
    /// <summary>
    /// 安全管理 -- 接口
    /// </summary>
    public interface ISecurityManager
    {
        /// <summary>
        /// 创建安全对象
        /// </summary>
        /// <returns></returns>
        ISecurity CreateSecurity();

        /// <summary>
        /// Mode-taking counterpart of CreateSecurity(); modes come from SecurityMode.
        /// </summary>
        ISecurity CreateSecurity(SecurityMode securityMode);
    }
}
