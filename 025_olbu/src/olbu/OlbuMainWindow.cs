using System;
using System.Threading;
using System.Windows;

namespace olbu
{
    /// <summary>The online backup's main window, which holds the wizard pages; its pages ask it for strings and pool work.</summary>
    public class OlbuMainWindow : Window
    {
        private static OlbuMainWindow s_instance;

        public OlbuMainWindow()
        {
            // The window last made is the one the pages ask.
            s_instance = this;
        }

        public static OlbuMainWindow GetInstance()
        {
            return s_instance ?? new OlbuMainWindow();
        }

        /// <summary>The string resource of the key (the window's or the application's resources); the key when there is none.</summary>
        public string GetStringResource(string key)
        {
            return TryFindResource(key) as string ?? key;
        }

        /// <summary>Runs work with its data on the thread pool.</summary>
        public static class ThreadPoolHelper
        {
            public static void QueueUserWorkItem<T>(T data, Action<T> work)
            {
                ThreadPool.QueueUserWorkItem(state => work((T)state), data);
            }
        }
    }
}
