/*
 * xUnit tests of directory-based checks. Each test sets the current thread principal to an
 * executer name and then resolves a sample service by key from the shared context. The tests
 * expect a method marked with a bare Security attribute to run only for listed names. They also
 * expect a class with no directory entry to be blocked without an exception reaching the caller.
 */
using System;
using System.Security.Principal;
using System.Threading;
using Welvarix.FrameBase.Core;
using Welvarix.FrameBase.Exception;
using Xunit;

namespace Welvarix.FrameBase.Security.Tests
{
    public class LdapSecurityTests
    {
        /// <summary>
        /// The principal is set before Resolve, and every test shares the one container held by the
        /// static context.
        /// </summary>
        private static ISampleService ResolveAs(string executer, string key)
        {
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(executer), new string[0]);
            return (ISampleService)WelvarixContextManager.GetContext().Container.Resolve(key);
        }

        [Fact]
        public void ListedExecuterMayRunTheCheckedMethod()
        {
            Assert.Equal("checked", ResolveAs("alice", "test.attributeservice").Checked());
        }

        [Theory]
        [InlineData("bob")]
        [InlineData("*")]
        public void UnlistedExecuterMayNotRunTheCheckedMethod(string executer)
        {
            Assert.Null(ResolveAs(executer, "test.attributeservice").Checked());
        }

        [Fact]
        public void SecurityManagerAnswersFromTheDirectory()
        {
            ISecurityManager manager = (ISecurityManager)WelvarixContextManager.GetContext().Container.Resolve(typeof(ISecurityManager));
            // The check takes an executer name and a class short name: "alice" on AttributeService
            // gives Allowed, and "bob" gives Denied.
            Assert.Equal(SecurityState.Allowed, manager.CreateSecurity().CheckSecurity("alice", "AttributeService"));
            Assert.Equal(SecurityState.Denied, manager.CreateSecurity().CheckSecurity("bob", "AttributeService"));
        }

        [Fact]
        public void ClassWithoutDirectoryEntryIsBlockedWithoutException()
        {
            Assert.Null(ResolveAs("alice", "test.configservice").Checked());
            IExceptionManager manager = (IExceptionManager)WelvarixContextManager.GetContext().Container.Resolve("exception.exceptionmanager");
            // A later ProcessException must still throw. This shows that any one-shot suppression
            // used for the blocked call was consumed and that routing went back to the default.
            Assert.Throws<InvalidOperationException>(() => manager.ProcessException(new InvalidOperationException()));
        }
    }
}
