/*
 * Calls the browser class's private static error-code converter through reflection and checks load
 * error codes against their messages. A code outside the enum falls back to a generic connection
 * message.
 */
using System;
using System.Reflection;
using CefSharp;
using Xunit;

namespace Tests
{
    public class JalratoAuthorizationCefSharpTests
    {
        private static string MessageOf(CefErrorCode code)
        {
            // Passing true makes Type.GetType throw when the assembly or type can't be loaded, so
            // a missing class fails here and not with a null later.
            var type = Type.GetType("Intuit.Jalrato.Authorization.CefSharp.CefSharpWebBrowser, Intuit.Jalrato.Authorization.CefSharp", true);
            var convert = type.GetMethod("ConvertCefErrorCodeToMessage", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)convert.Invoke(null, new object[] { code });
        }

        [Fact]
        public void LoadErrorCodeBecomesItsMessage()
        {
            Assert.Equal("A connection attempt was refused.", MessageOf(CefErrorCode.ConnectionRefused));
            Assert.Equal("The host name could not be resolved.", MessageOf(CefErrorCode.NameNotResolved));
            Assert.Equal("No error occurred.", MessageOf(CefErrorCode.None));
            Assert.Equal("An unexpected Internet connection error occurred.", MessageOf((CefErrorCode)(-1)));
        }
    }
}
