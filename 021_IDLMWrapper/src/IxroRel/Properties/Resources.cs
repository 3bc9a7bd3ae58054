/*
 * Holds the GraphQL documents and JSON fragments sent to the identity service as verbatim strings,
 * with doubled quotes standing for one quote. Queries that take arguments declare them as
 * $variables, whose values the caller supplies separately.
 */
namespace IxroRel.Properties
{
    /// <summary>
    /// The identity service's request texts: GraphQL documents (their fields are the ones the response mappers read,
    /// their variables the ones the queries set) and the JSON parts of the sign-up request.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Reads the full profile. Its address fields (id, address1 to address3, locality, region,
        /// postalCode, country, addressee) are the ones UpdateAddress copies onto a User.
        /// </summary>
        internal const string queryUserAccountProfile = @"query userAccountProfile {
  myAccount {
    id
    accountProfile {
      accountId
      displayName
      pseudonymId
      personInfo {
        name { givenName middleName familyName prefix suffix }
        contactInfo {
          emails { email variation { ordinal } }
          phoneNumbers { originalNumber kind }
          addresses { id displayAddress { address1 address2 address3 locality region postalCode country addressee } }
        }
      }
    }
  }
  digitalIdentity { username }
}";

        /// <summary>
        /// A smaller profile read: account id, display name and email addresses only.
        /// </summary>
        internal const string queryAccountProfile = @"query accountProfile {
  myAccount {
    id
    accountProfile {
      displayName
      personInfo { contactInfo { emails { email } } }
    }
  }
}";

        /// <summary>
        /// Returns one page of matching profiles; pageInfo.endCursor and hasNextPage let the next
        /// page be asked for by cursor.
        /// </summary>
        internal const string queryProfileSearch = @"query profileSearch($filters: ProfileSearchFilters, $page: PageInput) {
  profileSearch(filters: $filters, page: $page) {
    edges {
      node {
        id
        account {
          id
          accountProfile { accountId profileType }
          entitlementGrants { status entitlementGrantProductOffering { offeringId } }
        }
      }
    }
    pageInfo { endCursor hasNextPage }
  }
}";

        /// <summary>
        /// The trailing ! makes $input required; the request fails without it.
        /// </summary>
        internal const string queryUserProfile = @"query userProfile($input: ProfileInput!) {
  profile(input: $input) { accountId profileStatus displayName }
}";

        /// <summary>
        /// The alias makes the response carry the list under the key "Profiles" rather than
        /// "profiles".
        /// </summary>
        internal const string queryAccountProfiles = @"query accountProfiles($input: AccountInput!, $filterBy: ProfilesFilter) {
  account(input: $input) {
    Profiles: profiles(filterBy: $filterBy) {
      edges {
        node {
          id
          accountId
          profileStatus
          displayName
          metadata { legacyAuthId }
          personInfo { contactInfo { emails { email variation { ordinal } verified } } }
        }
      }
    }
  }
}";

        /// <summary>
        /// Reads as the JSON { "accountType": "ORGANIZATION" } once the doubled quotes are undone.
        /// </summary>
        internal const string accountFilter = @"{ ""accountType"": ""ORGANIZATION"" }";

        /// <summary>
        /// Reads as the JSON { "profileType": "PERSON" }.
        /// </summary>
        internal const string initialPersonProfile = @"{ ""profileType"": ""PERSON"" }";

        /// <summary>
        /// The sign-up input is required and $filter is optional; the response returns only the new
        /// account's id.
        /// </summary>
        internal const string accountMutation = @"mutation createBusinessAccount($identityDesktopSignUpBusinessAccountInput: IdentityDesktopSignUpBusinessAccountInput!, $filter: AccountFilter) {
  identityDesktopSignUpBusinessAccount(input: $identityDesktopSignUpBusinessAccountInput) {
    businessAccountInfo { account(filter: $filter) { id } }
  }
}";

        /// <summary>
        /// The alias renames the result field updateBusinessInfo, and it returns the business
        /// details as stored after the update.
        /// </summary>
        internal const string updateAccountMutation = @"mutation updateBusinessAccount($updateIdentityTargetDetailsInput: UpdateIdentityTargetDetailsInput!) {
  updateBusinessInfo: updateIdentityTargetDetails(input: $updateIdentityTargetDetailsInput) {
    accountId
    businessInfo {
      displayName
      governmentIds { id idType governmentId regionOfIssuingAuthority }
      contactInfo {
        addresses { id displayAddress { address1 address2 address3 locality region postalCode country addressee } }
        emails { email usage { variation } }
        phoneNumbers { id kind originalNumber }
      }
    }
  }
}";
    }
}
