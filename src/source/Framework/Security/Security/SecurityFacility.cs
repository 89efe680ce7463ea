using System.Collections.Generic;
using Castle.Core.Configuration;
using Castle.MicroKernel.Facilities;
using Castle.Core;
using Castle.MicroKernel.ModelBuilder.Inspectors;
using Castle.MicroKernel.ModelBuilder;
using System.Collections;
using System.Reflection;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using System.Linq;
using Welvarix.FrameBase.Exception;
using Welvarix.FrameBase.Core;

namespace Welvarix.FrameBase.Security
{
    /// <summary>
    /// Security facility for Windsor. Allows configuration of components for
    /// declarative security specification
    /// </summary>
    /// <remarks>
    /// The facility requires that the 
    /// <see cref="SecurityMetaInfoStore"/> component exists.
    /// 
    /// It also registers the <see cref="SecurityComponentInspector"/> on the kernel,
    /// which does the actual work of processing the configuration and creating interceptors.
    /// </remarks>
    public class SecurityFacility : AbstractFacility
    {
        /// <summary>
        /// Initializes the facility.
        /// </summary>
        protected override void Init()
        {
            // An existing store is reused, so a store registered earlier is not replaced.
            if (!Kernel.HasComponent("security.metainfostore"))
                Kernel.Register(Component.For<SecurityMetaInfoStore>().Named("security.metainfostore"));

            // From here on, every component model the kernel builds goes through the inspector.
            Kernel.ComponentModelBuilder.AddContributor(new SecurityComponentInspector());
        }
    }

    /// <summary>
    /// Process security configurations.
    /// 
    /// Within the <see cref="ProcessModel"/> method, we:
    /// <list>
    ///     <item><description>Check if we are secure.</description></item>
    ///     <item><description>Register the metainfo.</description></item>
    ///     <item><description>Set extended properties on any applicable methods.</description></item>
    /// </list>
    /// </summary>
    public class SecurityComponentInspector : MethodMetaInspector
    {
        #region Member variables and properties

        /// <summary>
        /// Resolved on first use because the inspector is constructed without a kernel.
        /// </summary>
        private SecurityMetaInfoStore m_metaStore;
        /// <summary>
        /// Initialized when this type is first used, which can happen while the shared container is
        /// still installing. GetContext then returns the already published context.
        /// </summary>
        private static readonly IWelvarixContainer Container = WelvarixContextManager.GetContext().Container;

        #endregion

        #region Methods

        private static readonly string SecurityNodeName = "security";
        /// <summary>
        /// Processes the model for Security.
        /// </summary>
        /// <param name="kernel">The kernel.</param>
        /// <param name="model">The model.</param>
        public override void ProcessModel(IKernel kernel, ComponentModel model)
        {
            // Init registers the store before adding the inspector, so it can be resolved here.
            if (m_metaStore == null)
            {
                m_metaStore = (SecurityMetaInfoStore)kernel.Resolve(typeof(SecurityMetaInfoStore));
            }

            // With isSecure="true", the base class reads the "security" config node and calls
            // ProcessMeta. Otherwise class attributes are used, and any security node is rejected.
            if (IsMarkedWithSecure(model.Configuration))
            {
                base.ProcessModel(kernel, model);
            }
            else
            {
                AssertThereNoSecurityOnConfig(model);
                ConfigureBasedOnAttributes(model);
            }

            // Validation and interceptor wiring run for both sources, after the metadata exists.
            Validate(model, m_metaStore);
            AddSecurityInterceptorIfIsSecure(model, m_metaStore);
        }

        private void ConfigureBasedOnAttributes(ComponentModel model)
        {
            // Inherited attributes count, so subclasses of a [Secure] class are secured too.
            if (model.Implementation.IsDefined(typeof(SecureAttribute), true))
            {
                m_metaStore.CreateMetaFromType(model.Implementation);
            }
        }

        /// <summary>
        /// Processes the meta the information from the configuration.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="methods">The methods that might be configured.</param>
        /// <param name="metaModel">The meta model.</param>
        protected override void ProcessMeta(ComponentModel model, IList<MethodInfo> methods, MethodMetaModel metaModel)
        {
            m_metaStore.CreateMetaFromConfig(model.Implementation, methods, metaModel.ConfigNode);
        }

        private void Validate(ComponentModel model, SecurityMetaInfoStore store)
        {
            // Interface proxies need no virtual methods, so only class services, or models without
            // services, are checked.
            if (model.Services.FirstOrDefault() == null || model.Services.First().IsInterface)
            {
                return;
            }

            SecurityMetaInfo meta = store.GetMetaFor(model.Implementation);
            // Components with no security metadata have nothing to validate.
            if (meta == null)
            {
                return;
            }

            ArrayList notVirtual = new ArrayList();
            foreach (MethodInfo methodInfo in meta.Methods)
            {
                if (methodInfo.IsVirtual == false)
                {
                    notVirtual.Add(methodInfo.Name);
                }
            }

            // All offending methods are collected first, so one message names every one of them.
            if (notVirtual.Count != 0)
            {
                string[] methods = (string[])notVirtual.ToArray(typeof(string));
                string message = string.Format("The class {0} wants to use Security interception, however the methods must be marked as virtual in order to do so. Please correct the following methods: {1}",
                                               model.Implementation.FullName, string.Join(", ", methods));

                IExceptionManager iExceptionManager = Container.Resolve("exception.exceptionmanager") as IExceptionManager;
                // Throws only while the shared exception manager's flag is true, which is its
                // default. With the flag false, registration continues.
                iExceptionManager.ProcessException(new FacilityException(message));
            }
        }



        private bool IsMarkedWithSecure(IConfiguration configuration)
        {
            // The attribute must be exactly "true", so "True" or a missing configuration means not
            // secure.
            return configuration != null && "true" == configuration.Attributes["isSecure"];
        }

        private void AssertThereNoSecurityOnConfig(ComponentModel model)
        {
            IConfiguration configuration = model.Configuration;

            // A security node on a component without isSecure would otherwise be ignored silently.
            if (configuration != null &&
                configuration.Children[SecurityNodeName] != null)
            {
                // This is just a quick check to help the user of the facility. 
                string message = string.Format("The class {0} has configured Security in a child node but has not specified istransaction=\"true\" on the component node.",
                               model.Implementation.FullName);

                IExceptionManager iExceptionManager = Container.Resolve("exception.exceptionmanager") as IExceptionManager;
                iExceptionManager.ProcessException(new FacilityException(message));
            }
        }

        private static void AddSecurityInterceptorIfIsSecure(ComponentModel model, SecurityMetaInfoStore store)
        {
            // Components without metadata get no interceptor and no extra dependency.
            SecurityMetaInfo meta = store.GetMetaFor(model.Implementation);
            if (meta == null)
                return;

            // Declares the interceptor as a dependency so the kernel must be able to supply it
            // before the component is usable.
            model.Dependencies.Add(new DependencyModel(null, typeof(SecurityInterceptor), false));
            // AddFirst makes security the outermost interceptor, so a blocked call never reaches
            // the interceptors behind it.
            model.Interceptors.AddFirst(new InterceptorReference(typeof(SecurityInterceptor)));
        }

        #endregion

        /// <summary>
        /// Obtains the node name.
        /// </summary>
        protected override string ObtainNodeName()
        {
            // Names the child node that the base inspector reads for per-method settings.
            return SecurityNodeName;
        }
    }
}
