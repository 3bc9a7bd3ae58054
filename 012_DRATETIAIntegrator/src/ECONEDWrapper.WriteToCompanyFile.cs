using DRATETIAIntegrator;

namespace ECONEDWrapper
{
    partial class ECONEDWrapper
    {
        /// <summary>
        /// Saves the realm's server-side IDs (phone, fax, addresses, tax identifier, grants) that the realm carries
        /// into the company file's preferences, under the keys ReadCompanyInfo reads them from. Empty IDs are not
        /// written, so a stored ID is never cleared.
        /// </summary>
        public void writeToCompanyFile(IRealm irm)
        {
            if (irm == null)
            {
                return;
            }
            UpdateGrantIDinDB(IDLMConstants.PHONE_ID, irm.PhoneID);
            UpdateGrantIDinDB(IDLMConstants.FAX_ID, irm.FaxID);
            UpdateGrantIDinDB(IDLMConstants.LEGAL_ADD_ID, irm.LegalAddressID);
            UpdateGrantIDinDB(IDLMConstants.COMP_ADD_ID, irm.CompanyAddressID);
            if (irm.taxIdentifier != null && irm.taxIdentifier.Length > 0)
            {
                UpdateGrantIDinDB("TaxIdentifierID", irm.taxIdentifier[0].taxIdentifierId);
            }
            UpdateGrantIDinDB(DRATETIAGrantProvider.QBDTGrantId.ToString(), irm.QBDTGrantId);
            UpdateGrantIDinDB(DRATETIAGrantProvider.PayrollGrantId.ToString(), irm.PayrollGrantId);
        }
    }
}
