/*
 * Installation details deserialized from the installation JSON; every field starts empty, so any
 * the JSON omits reads as an empty string in ReadCompanyInfo and the getters.
 */
using System;

namespace DRATETIAIntegrator
{
    class InstallInfo
    {
        public string VersionYear;
        public string Release;
        public string EOC;
        public string LicenseNumber;
        public string NoOfUsers;
        public string ProductName;

        public InstallInfo()
        {
            VersionYear = String.Empty;
            Release = String.Empty;
            EOC = String.Empty;
            LicenseNumber = String.Empty;
            NoOfUsers = String.Empty;
            ProductName = String.Empty;
        }
    }
}
