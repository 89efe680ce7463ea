/*
 * Answers permission checks by looking a user up in an LDAP directory. Each CheckSecurity overload
 * leads into the four-argument one, which hands the user ID and class name to CheckSecurityByLdap;
 * the method name and argument text don't change the outcome. CheckSecurityByLdap builds a
 * directory path from the SecurityLdapConfig settings and the class name, escapes the user ID with
 * EscapeLdapFilterValue, and maps found or not found to Allowed or Denied.
 */
using System;
using System.Linq;
using System.Text;
using Welvarix.FrameBase.Core;
using System.DirectoryServices;
using Welvarix.FrameBase.Exception;

namespace Welvarix.FrameBase.Security
{
    /// <summary>
    /// 安全性校验 -- 默认实现
    /// </summary>
    public class DefaultSecurity : AbstractSecurity
    {
        /// <summary>
        /// 安全性校验 -- 由行为者身份为键
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <returns></returns>
        public override SecurityState CheckSecurity(string executerID,string className)
        {
            // Passing null for the method name leads, through the three-argument overload, into
            // the null/null branch of the four-argument one.
            return this.CheckSecurity(executerID,className, null);
        }//	CheckSecurity End

        /// <summary>
        /// 安全性校验 -- 由行为者身份和方法名为键
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <param name="methodName">方法名</param>
        /// <returns></returns>
        public override SecurityState CheckSecurity(string executerID, string className, string methodName)
        {
            return this.CheckSecurity(executerID,className, methodName, null);
        }//	CheckSecurity End

        /// <summary>
        /// 安全性校验 -- 由行为者身份和方法名、方法参数为键
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <param name="methodName">方法名</param>
        /// <param name="methodArguments">方法参数</param>
        /// <returns></returns>
        public override SecurityState CheckSecurity(string executerID, string className,string methodName, string methodArguments)
        {
            //	先暂时不考虑方法名和方法参数的权限校验
            if (null == methodName && null == methodArguments)
            {
                // Reached by the one- and two-argument overloads, which pass null for both the
                // method name and the arguments.
                return this.CheckSecurityByLdap(executerID, className);
            }
            else if (true == string.IsNullOrEmpty(methodName) && null != methodArguments)
            {
                // Each branch, including the fall-through below, makes the same directory lookup,
                // so every argument combination gives the same result for a given user and class.
                return this.CheckSecurityByLdap(executerID, className);
            }

            //	返回校验结果
            return this.CheckSecurityByLdap(executerID,className);

        }//	CheckSecurity End

        #region 内部实现
        /// <summary>
        /// 安全性校验 -- 使用LDAP模式
        /// </summary>
        /// <param name="executerID">行为者身份</param>
        /// <returns></returns>
        protected virtual SecurityState CheckSecurityByLdap(string executerID, string className)
        {
            //	创建目录入口
            try
            {
                //	配置初始化
                DirectoryEntry entry = new DirectoryEntry();

                //	服务地址
                string ldapServicePath = SecurityLdapConfig.LdapServicePath;

                //	域
                string ldapDomain = SecurityLdapConfig.LdapDomain;

                //	树结构当前查询父节点
                string ldapCurrentParent = SecurityLdapConfig.LdapCurrentParent;

                //	服务端口
                string ldapServicePort = SecurityLdapConfig.LdapServicePort;

                //	服务端查询权限验证账户
                string ldapRootUser = SecurityLdapConfig.LdapRootUser;

                //	服务端查询权限验证账户密码
                string ldapRootUserPassword = SecurityLdapConfig.LdapRootUserPassword;

                entry.Path = "LDAP://" + ldapServicePath + ":" + ldapServicePort
                                + "/" + "o=" + className + "," + ldapCurrentParent + "," + ldapDomain;

                // The search binds with the configured service account, not the user being
                // checked; ServerBind is the System.DirectoryServices flag for a path that names a
                // specific server.
                entry.Username = ldapRootUser;
                entry.Password = ldapRootUserPassword;
                entry.AuthenticationType = AuthenticationTypes.ServerBind;

                //	权限服务中查询行为者是否有权累访问组件
                //	根据用户ID检索LDAP对象
                DirectorySearcher search = new DirectorySearcher(entry);

                //	过滤条件
                search.Filter = "(&(objectClass=top)(objectClass=Person)(cn=" + EscapeLdapFilterValue(executerID) + "))";

                //	添加过滤条件属性列
                search.PropertiesToLoad.Add("cn");
                // The search starts at the class node and, with the default subtree scope, covers
                // everything beneath it; only cn is loaded because just the existence of a match
                // matters. Connection or credential errors raised here reach the catch below and
                // are thrown on to the caller.
                SearchResult result = search.FindOne();

                // A person entry with that cn anywhere under the class node grants access; no
                // match means denial.
                if (null != result)
                {
                    return SecurityState.Allowed;
                }
                else
                {
                    return SecurityState.Denied;
                }

            }
            catch (System.Exception e)
            {
                //	扔给顶层异常拦截器处理
                throw e;
            }
        }//	CheckSecurityByLdap End

        /// <summary>
        /// 转义LDAP过滤条件中的特殊字符
        /// </summary>
        /// <param name="value">过滤值</param>
        /// <returns></returns>
        private static string EscapeLdapFilterValue(string value)
        {
            // A null or empty ID becomes an empty string, so the filter reads (cn=) instead of
            // failing on a null.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // The capacity is only a starting size; each escaped character adds two more
            // characters to the output.
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                // Replaces each character that is special in LDAP search filters with a backslash
                // and two hex digits, so a user ID can't change the filter's structure; for
                // example j(x)* becomes j\28x\29\2a.
                switch (ch)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(ch); break;
                }
            }
            return escaped.ToString();
        }//	EscapeLdapFilterValue End
        #endregion	//	内部实现 End

    }//	DefaultSecurity End


}
