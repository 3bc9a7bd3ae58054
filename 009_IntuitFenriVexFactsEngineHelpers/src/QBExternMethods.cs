namespace Intuit.FenriVex.FactsEngine.Helpers
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Expose QB library methods. (QB7.0 Change)
    /// </summary>
    internal static class QBExternMethods
    {
        /// <summary>
        /// Gets the fenrivex data folder.
        /// </summary>
        /// <returns>QB Data Path</returns>
        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        public static extern string GetQBDataFolder();
    }
}
