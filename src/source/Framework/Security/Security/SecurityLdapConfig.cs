/*
 * Loads LDAP connection settings from Config\SecurityLdapConfig.xml under the application base
 * directory once per application domain, and exposes them as read-only static properties. The
 * static constructor calls Init before any property is first read. Init reads each setting from a
 * child element of the document root through GetNodeAttributesValue. DefaultSecurity reads these
 * values to build its directory path and bind credentials.
 */
using System;
using System.Xml;

namespace Welvarix.FrameBase.Security
{
    /// <summary>
    /// 安全校验配置项
    /// </summary>
    public class SecurityLdapConfig
    {
        /// <summary>
        /// 服务地址。
        /// </summary>
        private static string _LdapServicePath;

        /// <summary>
        /// 域。
        /// </summary>
        private static string _LdapDomain;

        /// <summary>
        /// 树结构当前查询父节点。
        /// </summary>
        private static string _LdapCurrentParent;

        /// <summary>
        /// 服务端口。
        /// </summary>
        private static string _LdapServicePort;

        /// <summary>
        /// LDAP权限验证的用户账户。
        /// </summary>
        private static string _LdapRootUser;

        /// <summary>
        /// LDAP权限验证的用户账户密码。
        /// </summary>
        private static string _LdapRootUserPassword;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static SecurityLdapConfig()
        {
            // If loading fails, the error surfaces as a TypeInitializationException, and the type
            // stays unusable for the rest of the application domain.
            Init();
        }

        /// <summary>
        /// LDAP地址。
        /// </summary>
        public static string LdapServicePath
        {
            // Each property returns only what Init stored; the values are never reloaded while the
            // process runs.
            get { return _LdapServicePath; }
        }

        /// <summary>
        /// 域。
        /// </summary>
        public static string LdapDomain
        {
            get { return _LdapDomain; }
        }

        /// <summary>
        /// 当前查询父节点。
        /// </summary>
        public static string LdapCurrentParent
        {
            get { return _LdapCurrentParent; }
        }

        /// <summary>
        /// 服务端口。
        /// </summary>
        public static string LdapServicePort
        {
            get { return _LdapServicePort; }
        }

        /// <summary>
        /// LDAP权限验证的用户账户。
        /// </summary>
        public static string LdapRootUser
        {
            get { return _LdapRootUser; }
        }

        /// <summary>
        /// LDAP权限验证的用户账户密码。
        /// </summary>
        public static string LdapRootUserPassword
        {
            get { return _LdapRootUserPassword; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private static void Init()
        {
            //	LDAP配置文件路径
            string configFile = AppDomain.CurrentDomain.BaseDirectory
                            + System.IO.Path.DirectorySeparatorChar + "Config\\SecurityLdapConfig.xml";

            //	创建XML文档
            XmlDocument xDoc = new XmlDocument();
            // Throws when the file is missing or is not well-formed XML.
            xDoc.Load(configFile);

            //	xml文档根节点
            XmlElement root = xDoc.DocumentElement;

            //	解析根节点下LDAP配置
            string xPath = "LdapServicePath";
            // Each setting is an element directly under the root, with the text in its value
            // attribute, for example <LdapServicePath value="dirsrv"/>.
            _LdapServicePath = SecurityLdapConfig.GetNodeAttributesValue(xPath, root);

            xPath = "LdapDomain";
            _LdapDomain = SecurityLdapConfig.GetNodeAttributesValue(xPath, root);

            xPath = "LdapCurrentParent";
            _LdapCurrentParent = SecurityLdapConfig.GetNodeAttributesValue(xPath, root);

            // The element is named LdapPort, although it fills the LdapServicePort property.
            xPath = "LdapPort";
            _LdapServicePort = SecurityLdapConfig.GetNodeAttributesValue(xPath, root);

            xPath = "LdapRootUser";
            _LdapRootUser = SecurityLdapConfig.GetNodeAttributesValue(xPath, root);

            xPath = "LdapRootUserPassword";
            _LdapRootUserPassword = SecurityLdapConfig.GetNodeAttributesValue(xPath, root);

        }//	Init End

        /// <summary>
        /// 获取节点下属性值
        /// </summary>
        /// <param name="xpath"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        private static string GetNodeAttributesValue(string xpath, XmlElement element)
        {
            // The name is evaluated as an XPath relative to the root element, so only the first
            // matching direct child is used.
            XmlNode node = element.SelectSingleNode(xpath);

            string nodeValue = string.Empty;

            // A missing element or a missing value attribute both yield an empty string, never
            // null, so DefaultSecurity's path concatenation still runs but produces empty
            // segments.
            if (node == null)
            {
                nodeValue = string.Empty;
            }
            else if (node.Attributes["value"] == null)
            {
                nodeValue = string.Empty;
            }
            else
            {
                nodeValue = node.Attributes["value"].Value;
            }

            return nodeValue;

        }//	GetNodeAttributesValue End

    }//	SecurityLdapConfig End
}
