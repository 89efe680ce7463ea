using System;

namespace Welvarix.FrameBase.Security
{
	/// <summary>
	/// 安全性校验  -- 声明
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class SecureAttribute : Attribute
	{
	}
}
