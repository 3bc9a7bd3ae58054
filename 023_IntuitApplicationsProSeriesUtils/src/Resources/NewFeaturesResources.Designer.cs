using System.Resources;

namespace Intuit.Applications.ProSeries.Utils.Resources
{
    /// <summary>
    /// The New Features dialog's strings (NewFeaturesResources.resx).
    /// </summary>
    internal class NewFeaturesResources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                return resourceMan ?? (resourceMan = new ResourceManager("Intuit.Applications.ProSeries.Utils.Resources.NewFeaturesResources", typeof(NewFeaturesResources).Assembly));
            }
        }

        internal static string TrustedCustomerSetupFirmUrl
        {
            get { return ResourceManager.GetString("TrustedCustomerSetupFirmUrl"); }
        }
    }
}
