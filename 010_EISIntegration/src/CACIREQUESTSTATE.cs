/*
 * Declares the set of states a request can be in, each bound to a fixed integer value.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;

using System.Web.Script.Serialization;
using CFG;
using System.Web;
using System.Xml.Serialization;

namespace EISIntegration
{
    /// <summary>
    /// Values are explicit, so reordering members leaves each state's stored or converted number
    /// unchanged.
    /// </summary>
    public enum CACIREQUESTSTATE
    {
        ACTIVE = 0,
        EXPIRED = 1,
        PROVISIONAL = 2,
        NOT_FOUND = 3,
        NO_PRIMARY = 4,
        EMAIL_SENT = 5,
        STAMPED = 6
    };
}
