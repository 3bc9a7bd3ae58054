/*
 * Holds shared string constants: identity GraphQL endpoints and grant bulk-lookup endpoints, each
 * in an e2e and a production form; the bulk-lookup path alone; response field names; the
 * authorization header name; and feature labels.
 */
using System;

namespace IDLMWrapper.Utils
{
    public static class IDLMConstants
    {
        public const String IDLM_E2E_GRAPHQL_ENDPOINT = "https://identity-e2e.api.vendor.example/v2/graphql";

        public const String IDLM_PRD_GRAPHQL_ENDPOINT = "https://identity.api.vendor.example/v2/graphql";

        public const String AUTHZ_E2E_GRANT_ENDPOINT = "https://grants-e2e.api.vendor.example/v1/realms/bulk_lookup_realm_grants";

        public const String AUTHZ_PRD_GRANT_ENDPOINT = "https://grants.api.vendor.example/v1/realms/bulk_lookup_realm_grants";

        /// <summary>
        /// Matches the path that ends both full grant endpoints above, for use against another base
        /// address.
        /// </summary>
        public const String AUTHZ_BULK_LOOKUP_GRANT = "/v1/realms/bulk_lookup_realm_grants";

        public const String CONST_DATA = "data";

        public const String CONST_ACCOUNT = "account";

        public const String CONST_ID_BUSINESS_ACCOUNT = "identityDesktopSignUpBusinessAccount";

        public const String CONST_BUSINESS_ACCOUNT_INFO = "businessAccountInfo";

        public const String CONST_AUTHORIZATION_HEALDER = "Authorization";

        public const String CONST_IDENTITY2_0 = "Identity2.0";

        public const String CONST_ENABLE_IDLM_FEATURE = "EnableIDLMFeature";
    }
}
