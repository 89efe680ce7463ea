namespace Welvarix.FrameBase.Security
{
	/// <summary>
	/// 权限状态
	/// </summary>
	public enum SecurityState
	{
		/// <summary>
		/// 未被认证
		/// </summary>
		Unspecified,
		/// <summary>
		/// 被允许的
		/// </summary>
		Allowed,
		/// <summary>
		/// 被拒绝的
		/// </summary>
		Denied
	}
}
