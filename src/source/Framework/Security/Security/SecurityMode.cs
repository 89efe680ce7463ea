namespace Welvarix.FrameBase.Security
{
    /// <summary>
    /// Implicit values are LDAP 0, WebForm 1, Windows 2; LDAP is default(SecurityMode).
    /// </summary>
    public enum SecurityMode
    {
        /// <summary>
        /// LDAP
        /// </summary>
        LDAP,

        /// <summary>
        /// Web Form
        /// </summary>
        WebForm,

        /// <summary>
        /// Windows
        /// </summary>
        Windows
    }
}
