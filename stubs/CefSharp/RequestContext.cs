// Stand-in for the CefSharp browser library (renderer not rebuilt): request contexts and their cookies.
using System;
using System.Net;
using System.Threading.Tasks;
using CefSharp.Wpf;

namespace CefSharp
{
    public class RequestContextSettings
    {
        public string CachePath { get; set; }
    }

    /// <summary>A browser's requests share one context and its cookies; the stand-in keeps them in memory.</summary>
    public class RequestContext
    {
        public RequestContext(RequestContextSettings settings)
        {
        }

        internal CookieManager CookieManager { get; } = new CookieManager();
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public bool Secure { get; set; }
        public DateTime? Expires { get; set; }
    }

    /// <summary>Keeps a request context's cookies; the stand-in browser sends them with its requests.</summary>
    public class CookieManager
    {
        internal CookieContainer Container { get; } = new CookieContainer();

        /// <summary>Sets the cookie for the URL; false when the cookie does not fit the URL (e.g. another domain).</summary>
        public Task<bool> SetCookieAsync(string url, Cookie cookie)
        {
            var netCookie = new System.Net.Cookie(cookie.Name, cookie.Value, cookie.Path) { Secure = cookie.Secure };
            if (!string.IsNullOrEmpty(cookie.Domain))
                netCookie.Domain = cookie.Domain;
            if (cookie.Expires.HasValue)
                netCookie.Expires = cookie.Expires.Value;
            try
            {
                Container.Add(new Uri(url), netCookie);
                return Task.FromResult(true);
            }
            catch (CookieException)
            {
                return Task.FromResult(false);
            }
        }
    }

    public static class WebBrowserExtensions
    {
        /// <summary>The cookie manager of the browser's request context.</summary>
        public static CookieManager GetCookieManager(this ChromiumWebBrowser browser)
        {
            return browser.RequestContext.CookieManager;
        }
    }
}
