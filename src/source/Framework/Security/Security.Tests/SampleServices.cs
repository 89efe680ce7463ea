/*
 * Sample components for the security tests. One class declares permissions with attributes, and
 * one carries no attributes and is checked through its container configuration. A class with no
 * interface and only non-virtual methods is used to make registration fail.
 */
namespace Welvarix.FrameBase.Security.Tests
{
    public interface ISampleService
    {
        string Allowed();
        string Denied();
        string Plain();
        string Checked();
        string Generic<T>(T value);
    }

    [Secure]
    public class AttributeService : ISampleService
    {
        [Security(SecurityState.Allowed)]
        public string Allowed() { return "allowed"; }

        [Security(SecurityState.Denied)]
        public string Denied() { return "denied"; }

        /// <summary>
        /// Plain has no Security attribute, and the tests expect it to run unchanged on both
        /// services.
        /// </summary>
        public string Plain() { return "plain"; }

        [Security]
        public string Checked() { return "checked"; }

        /// <summary>
        /// The Denied attribute sits on a generic method so the tests can show the check also
        /// covers generic methods: Generic(1) is expected to give null.
        /// </summary>
        [Security(SecurityState.Denied)]
        public string Generic<T>(T value) { return "generic " + value; }
    }

    public class ConfigService : ISampleService
    {
        public string Allowed() { return "allowed"; }
        public string Denied() { return "denied"; }
        public string Plain() { return "plain"; }
        public string Checked() { return "checked"; }
        public string Generic<T>(T value) { return "generic " + value; }
    }

    [Secure]
    public class NonVirtualService
    {
        [Security(SecurityState.Allowed)]
        public string Run() { return "run"; }
    }
}
