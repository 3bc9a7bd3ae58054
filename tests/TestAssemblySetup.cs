using System.Web.Util;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Tests
{
    /// <summary>
    /// Under Mono, System.Web's first HttpUtility call looks its encoder up in the web configuration, and from then on
    /// ConfigurationManager serves the web configuration instead of Tests.dll.config (the Host's App.config: 010's
    /// endpoint, 022's provider factory). In the program each part runs with its host's configuration; here many parts
    /// share one process, so the encoder that lookup would find is set before any test runs.
    /// </summary>
    internal static class TestAssemblySetup
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseDefaultHttpEncoder()
        {
            HttpEncoder.Current = HttpEncoder.Default;
        }
    }
}
