namespace Welvarix.FrameBase.Security.Example
{
    /// <summary>
    /// 示例服务 -- 接口
    /// </summary>
    public interface IReportService
    {
        /// <summary>
        /// The service is resolved by this interface, so the implementation's methods need not be
        /// virtual for interception.
        /// </summary>
        string ReadReport();
        string DeleteReport();
        string ApproveReport();
    }//	IReportService End

    /// <summary>
    /// 示例服务：方法的权限由特性声明
    /// </summary>
    [Secure]
    public class ReportService : IReportService
    {
        /// <summary>
        /// 允许：直接执行
        /// </summary>
        [Security(SecurityState.Allowed)]
        public string ReadReport()
        {
            return "report read";
        }//	ReadReport End

        /// <summary>
        /// 拒绝：不执行
        /// </summary>
        [Security(SecurityState.Denied)]
        public string DeleteReport()
        {
            return "report deleted";
        }//	DeleteReport End

        /// <summary>
        /// 未声明：由 LDAP 目录校验行为者
        /// </summary>
        [Security]
        public string ApproveReport()
        {
            return "report approved";
        }//	ApproveReport End
    }//	ReportService End
}
