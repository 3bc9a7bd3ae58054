/*
 * Public enumeration of two feature grant types, QBDT_WC_3 and QBDT_Enterprise_Approvals.
 */
using System.Net.Http;
using ROAHelper;
using System.Web.Script.Serialization;
using System.Dynamic;
using System.Net.Http.Headers;
using System.Transactions;
using IDLMWrapper.Utils;
using IDLMWrapper.Account;
using IDLMWrapper.Grant;

namespace IxroRel
{
    public enum FeatureGrantType 
    {
        QBDT_WC_3, QBDT_Enterprise_Approvals
    };
}
