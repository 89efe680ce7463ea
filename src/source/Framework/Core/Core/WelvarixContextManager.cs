/*
 * Lazily builds one process-wide framework context under a lock: a Windsor-backed container whose
 * components come from the application configuration's castle section, after which every call
 * returns that same context.
 */
using Castle.Windsor.Installer;

namespace Welvarix.FrameBase.Core
{
    /// <summary>
    /// 框架上下文管理
    /// </summary>
    public static class WelvarixContextManager
    {
        private static readonly object m_Locker = new object();
        private static WelvarixContext m_Context;

        /// <summary>
        /// 取得框架上下文（首次调用时由应用程序配置文件的 castle 节创建容器）
        /// </summary>
        /// <returns></returns>
        public static WelvarixContext GetContext()
        {
            lock (m_Locker)
            {
                if (null == m_Context)
                {
                    //	先发布上下文，配置安装过程中的组件即可取得同一容器
                    WelvarixContainer container = new WelvarixContainer();
                    // The lock is reentrant on one thread, so a component built during Install
                    // that calls GetContext gets this context back instead of waiting or building
                    // another.
                    m_Context = new WelvarixContext(container);
                    container.Install(Configuration.FromAppConfig());
                }
                return m_Context;
            }
        }//	GetContext End
    }//	WelvarixContextManager End
}
