using System;
using System.Linq;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// Provides the metadata of the current company file.
    /// </summary>
    public class CFMetadataProvider : ICFMetadataProvider
    {
        #region Constructors
        
        /// <summary>
        /// Constructor with Company File Meta Data as parameters
        /// </summary>
        /// <param name="companyGUID">companyGUID</param>
        /// <param name="companyRealmId">companyRealmId</param>
        public CFMetadataProvider(string companyGUID, string companyRealmId)
        {
            CompanyGUID = companyGUID;
            CompanyRealmID = companyRealmId;
        }

        /// <summary>
        /// The parameterless form sets both identifiers to empty strings rather than null, so
        /// callers can read them without a null check.
        /// </summary>
        public CFMetadataProvider()
        {
            CompanyGUID = string.Empty;
            CompanyRealmID = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the CompanyFileGUID for current company instance
        /// </summary>
        public String CompanyGUID { get; private set; }

        /// <summary>
        /// Gets the CompanyRealmID for current company instance
        /// </summary>
        public String CompanyRealmID { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Replaces only the GUID. The realm ID set at construction stays as it was.
        /// </summary>
        public void UpdateCompanyGUID(string companyFileGUID)
        {
            //Debug Only: Used when info is not populated from companyProvider .
            CompanyGUID = companyFileGUID;
        }

        #endregion
    }
}
