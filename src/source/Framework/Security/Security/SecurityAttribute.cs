using System;

namespace Welvarix.FrameBase.Security
{
	/// <summary>
	/// 权限特性
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class SecurityAttribute : Attribute
	{
        /// <summary>
        /// Both fields are readonly and set only in the two-argument constructor, so an instance
        /// never changes after construction.
        /// </summary>
        private readonly SecurityState m_SecurityState;
        private readonly SecurityMode m_SecurityMode;

		/// <summary>
		/// 权限特性 -- 构造函数
		/// </summary>
		public SecurityAttribute() : this(SecurityState.Unspecified, SecurityMode.LDAP)
		{
		}

        /// <summary>
        /// 权限特性 -- 构造函数
        /// </summary>
        /// <param name="securityState">权限状态</param>
        public SecurityAttribute(SecurityState securityState)
            : this(securityState,SecurityMode.LDAP)
        {
        }
        
        /// <summary>
        /// 权限特性 -- 构造函数
        /// </summary>
        /// <param name="securityState">权限状态</param>
        /// <param name="securityMode">权限模式</param>
        public SecurityAttribute(SecurityState securityState, SecurityMode securityMode)
        {
            // The shorter constructors chain here, defaulting state to Unspecified and mode to
            // LDAP.
            m_SecurityState = securityState;
            m_SecurityMode = securityMode;
        }

        /// <summary>
        /// 权限状态
        /// </summary>
        public SecurityState SecurityState
        {
            get { return m_SecurityState; }
        }

        /// <summary>
        /// 权限模式
        /// </summary>
        public SecurityMode  SecurityMode
        {
            get { return m_SecurityMode;}
        }
	}
}
