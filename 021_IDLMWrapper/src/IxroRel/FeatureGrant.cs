/*
 * Plain data holders for a feature grant record: a grant tied to a realm, asset and offering,
 * carrying its feature sets both as bare code strings and as objects that list each feature's code
 * and type. Every member is a public auto-property with no logic.
 */
namespace IxroRel
{
    public class FeatureGrant
    {
        public string grantId { get; set; }
        public string realmId { get; set; }
        public string grantType { get; set; }
        public string assetId { get; set; }
        public string offeringId { get; set; }
        public string status { get; set; }
        public string versionNumber { get; set; }
        public string releaseNumber { get; set; }
        public string flavor { get; set; }
        public string[] featureSet { get; set; }
        public Featuresetobj[] featureSetObjs { get; set; }
    }
    public class Featuresetobj
    {
        public string featureSetCode { get; set; }
        public Feature[] features { get; set; }
    }
    public class Feature
    {
        public string code { get; set; }
        public string type { get; set; }
    }
}
