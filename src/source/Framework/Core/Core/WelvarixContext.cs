namespace Welvarix.FrameBase.Core
{
    /// <summary>
    /// 框架上下文
    /// </summary>
    public class WelvarixContext
    {
        /// <summary>
        /// Set once in the constructor and never replaced. Null is not checked here.
        /// </summary>
        private readonly IWelvarixContainer m_Container;

        /// <summary>
        /// 框架上下文 -- 构造
        /// </summary>
        /// <param name="container">应用程序的容器</param>
        public WelvarixContext(IWelvarixContainer container)
        {
            // Stored as given, so every holder of this context shares one container.
            m_Container = container;
        }//	Constructor End

        /// <summary>
        /// 应用程序的容器
        /// </summary>
        public IWelvarixContainer Container
        {
            get { return m_Container; }
        }
    }//	WelvarixContext End
}
