/*
 * String keys and type labels: the id names label entries in the dictionary built from a returned
 * realm and double as preference keys when ECONEDWrapper stores those ids, while the rest tag
 * phone, address and email types.
 */
namespace DRATETIAIntegrator
{
    class IDLMConstants
    {
        public const string REALMID = "RealmId";
        public const string WORK = "WORK";
        public const string BUSINESS = "BUSINESS";
        public const string PHONE_ID = "PhoneID";
        public const string LANDLINE = "LANDLINE";
        public const string UNKNOWN = "UNKNOWN";
        public const string OTHER = "OTHER";
        public const string FAX = "FAX";
        public const string FAX_ID = "FaxID";
        public const string LEGAL_ADD_ID = "LegalAddressID";
        public const string COMP_ADD_ID = "CompanyAddressID";
        public const string TAX_IDENTIFIER_ID = "TaxIdentifierId";
    }
}
