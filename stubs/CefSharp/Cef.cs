// Stand-in for the CefSharp browser library (renderer not rebuilt): the engine's process-wide start.
using System;
using System.Collections.Generic;
using System.IO;

namespace CefSharp
{
    /// <summary>
    /// The engine, started once per process. The stand-in has no native engine files to check: starting it creates
    /// the cache folder, as the engine does, and fails when that folder can't be made.
    /// </summary>
    public static class Cef
    {
        public static bool? IsInitialized { get; private set; }

        public static string CefSharpVersion => typeof(Cef).Assembly.GetName().Version.ToString();

        public static string ChromiumVersion => "none (stand-in, no renderer)";

        public static bool Initialize(CefSettingsBase settings, bool performDependencyCheck = true)
        {
            if (IsInitialized == true)
                return false;
            try
            {
                if (!string.IsNullOrEmpty(settings.CachePath))
                    Directory.CreateDirectory(settings.CachePath);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                IsInitialized = false;
                return false;
            }
            IsInitialized = true;
            return true;
        }
    }

    public abstract class CefSettingsBase
    {
        public string CachePath { get; set; }

        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }
}

namespace CefSharp.Wpf
{
    public class CefSettings : CefSettingsBase
    {
    }
}
