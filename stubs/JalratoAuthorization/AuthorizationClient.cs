// Plain stand-in for the sign-in library (the sign-in service is not rebuilt): the client's state that the sign-in
// browser reads, and the library's exceptions.
using System;
using System.Threading.Tasks;

namespace Intuit.Jalrato.Authorization
{
    public enum IdentityEnvironment
    {
        RealmQA,
        RealmProduction
    }

    public static class AuthorizationClient
    {
        /// <summary>The identity environment the app signs in against.</summary>
        public static IdentityEnvironment IdentityEnvironment { get; set; } = IdentityEnvironment.RealmProduction;

        /// <summary>The user name of the most recent sign-in; the stand-in signs no one in, so the app sets it.</summary>
        public static string Username { get; set; }

        public static Task<string> GetUsernameAsync()
        {
            return Task.FromResult(Username);
        }
    }

    public class AuthorizationException : Exception
    {
        public AuthorizationException(string message) : base(message)
        {
        }
    }

    /// <summary>A page could not be had: a network error's message, or an HTTP status other than success.</summary>
    public class NetworkCommunicationException : AuthorizationException
    {
        public NetworkCommunicationException(string message) : base(message)
        {
        }

        public NetworkCommunicationException(int httpStatusCode) : base("The server answered with HTTP status " + httpStatusCode + ".")
        {
        }
    }
}

namespace Intuit.Jalrato.Authorization.Internal.Tracing
{
    /// <summary>The library's trace source (System.Diagnostics, source name "Intuit.Jalrato.Authorization").</summary>
    public sealed class CustomTraceSource
    {
        private readonly System.Diagnostics.TraceSource m_source = new System.Diagnostics.TraceSource("Intuit.Jalrato.Authorization", System.Diagnostics.SourceLevels.All);

        public static CustomTraceSource Instance { get; } = new CustomTraceSource();

        public void Error(string message)
        {
            m_source.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, message);
        }

        public void Error(Exception ex)
        {
            Error(ex.ToString());
        }

        public void Info(string message)
        {
            m_source.TraceEvent(System.Diagnostics.TraceEventType.Information, 0, message);
        }
    }
}

namespace Intuit.Jalrato.Authorization.Internal.Utilities
{
    public static class ConfigurationUtilities
    {
        /// <summary>
        /// The accounts web server of an identity environment; the setting JALRATO_ACCOUNTS_URL_&lt;environment&gt;
        /// (an environment variable, e.g. JALRATO_ACCOUNTS_URL_RealmQA) points it elsewhere, e.g. at this machine.
        /// </summary>
        public static Uri GetAccountsWebServerBaseUrl(IdentityEnvironment environment)
        {
            var configured = Environment.GetEnvironmentVariable("JALRATO_ACCOUNTS_URL_" + environment);
            if (!string.IsNullOrEmpty(configured))
                return new Uri(configured);
            return new Uri(environment == IdentityEnvironment.RealmProduction ? "https://accounts.signin.example/" : "https://accounts-qa.signin.example/");
        }
    }
}
