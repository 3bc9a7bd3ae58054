/*
 * Plain data containers describing realms and what is attached to them: personas, grants,
 * products, contact details and tax identifiers. A Realm gathers these as arrays. RealmInfo and
 * GrantInfo are slimmer summaries held by RealmsList and GrantList, while the full Grant and
 * Persona records have their own list wrappers. No class has constructors or field initializers,
 * so every field starts as null until assigned.
 */
namespace IxroRel
{
    using System;

    public class RealmAttributeList
    {
        public string name;
        public string value;
    }

    public class Product
    {
        public string productId;
        /// <summary>
        /// Attributes are kept as a name/value array, so finding one by name means scanning the
        /// array.
        /// </summary>
        public RealmAttributeList[] attribute;
    }

    /// <summary>
    /// Wraps full Realm records; RealmsList, by contrast, wraps only RealmInfo summaries.
    /// </summary>
    public class RealmList
    {
        public Realm[] realm;
    }

    public class Realm
    {
        public string realmId;
        public string realmType;
        public string realmName;
        public Persona[] persona;
        public string[] displayName;
        public Phone[] phone;
        public Address[] address;
        public Email email;
        public Product[] product;
        public Grant[] grant;
        public _taxIdentifier[] taxIdentifier;

        /// <summary>
        /// This is a nested type, so outside code refers to it as Realm._taxIdentifier.
        /// </summary>
        public class _taxIdentifier
        {
            public string taxIdentifierId;
            public string taxRegion;
            public string taxIdentifierType;
            public string taxIdentifierValue;
        }
    }

    public class RealmInfo
    {
        public string[] displayName;
        public string realmId;
    }

    public class RealmsList
    {
        public RealmInfo[] realm;
    }

    public class GrantInfo
    {
        public string grantId;
        public string realmId;
        public string grantType;
        public string assetId;
        public string offeringId;
        public string status;
        public string licenseNumber;
    }
    public class GrantList
    {
        public GrantInfo[] grant;
    }



    public class Grant
    {
        public string grantId;
        public string offeringId;
        public string realmId;
        public string status;
        public string authId;
        public String grantType;
        public String versionNumber;
        public String releaseNumber;
        public String flavor;
        public String licenseNumber;
        /// <summary>
        /// Open-ended name/value entries, typed by the nested namevaluepair class below.
        /// </summary>
        public namevaluepair[] entitlementInfo;
                


        public class namevaluepair
        {
        public string name;
        public string value;
        }
    }

    /// <summary>
    /// Holds full Grant records, unlike GrantList, which holds GrantInfo summaries.
    /// </summary>
    public class GrantListForGrant
    {
        public Grant[] grant;
    }

    public class Persona
    {
        public string realmId;
        public string userId;
        public string personaId;
        public string personaName;
        public string personaType;
        public string qbnRole;
        public Role[] role;
        public FullName[] fullName;
        public Email email;
        public string pseudonymID;
    }

    public class PersonaList
    {
        public Persona[] persona;
    }


    public class Role
    {
        public string roleType;
        public string name;
    }


}
