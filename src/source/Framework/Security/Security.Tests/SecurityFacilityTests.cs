/*
 * Tests of the security facility through the shared framework container. Both sample components
 * must allow, deny or leave alone the same methods while keeping separate rules, and generic
 * methods must be checked too. A separate container built from inline XML must reject bad
 * component definitions. Parallel runs are disabled for the whole assembly, because the tests
 * share one static context and set the thread principal.
 */
using Castle.Core.Resource;
using Castle.MicroKernel.Facilities;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using Welvarix.FrameBase.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welvarix.FrameBase.Security.Tests
{
    public class SecurityFacilityTests
    {
        private static ISampleService Resolve(string key)
        {
            return (ISampleService)WelvarixContextManager.GetContext().Container.Resolve(key);
        }

        [Theory]
        [InlineData("test.attributeservice")]
        [InlineData("test.configservice")]
        public void DeclaredMethodsAreAllowedDeniedOrLeftAlone(string key)
        {
            ISampleService service = Resolve(key);
            Assert.Equal("allowed", service.Allowed());
            Assert.Null(service.Denied());
            Assert.Equal("plain", service.Plain());
        }

        [Fact]
        public void TwoSecuredComponentsKeepTheirOwnRules()
        {
            ISampleService first = Resolve("test.attributeservice");
            ISampleService second = Resolve("test.configservice");
            Assert.Null(first.Denied());
            Assert.Null(second.Denied());
            Assert.Equal("allowed", first.Allowed());
        }

        [Fact]
        public void SecuredGenericMethodIsChecked()
        {
            // Generic(1) calls a Denied method, so null is expected instead of "generic 1".
            Assert.Null(Resolve("test.attributeservice").Generic(1));
        }

        /// <summary>
        /// Each row completes an opening component tag. The rows cover a SecurityState value of
        /// Maybe, a security section without isSecure, and a class with no interface or virtual
        /// method.
        /// </summary>
        [Theory]
        [InlineData("service='Welvarix.FrameBase.Security.Tests.ISampleService, Welvarix.FrameBase.Security.Tests' type='Welvarix.FrameBase.Security.Tests.ConfigService, Welvarix.FrameBase.Security.Tests' isSecure='true'><security><method name='Allowed' SecurityState='Maybe' /></security>")]
        [InlineData("service='Welvarix.FrameBase.Security.Tests.ISampleService, Welvarix.FrameBase.Security.Tests' type='Welvarix.FrameBase.Security.Tests.ConfigService, Welvarix.FrameBase.Security.Tests'><security><method name='Allowed' SecurityState='Allowed' /></security>")]
        [InlineData("type='Welvarix.FrameBase.Security.Tests.NonVirtualService, Welvarix.FrameBase.Security.Tests'>")]
        public void MisconfiguredComponentFailsRegistration(string component)
        {
            WelvarixContextManager.GetContext();
            // The row text follows id='bad', so each row closes the opening tag itself and
            // supplies the element content.
            string xml = "<configuration><facilities><facility type='Welvarix.FrameBase.Security.SecurityFacility, Welvarix.FrameBase.Security' /></facilities>"
                         + "<components><component id='bad' " + component + "</component></components></configuration>";
            // Building the container reads the XML and registers the component, and that
            // registration is expected to fail with a FacilityException.
            Assert.Throws<FacilityException>(() => new WindsorContainer(new XmlInterpreter(new StaticContentResource(xml))));
        }
    }
}
