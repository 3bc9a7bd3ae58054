/*
 * Enumerates success, error and timeout outcomes; StatusSuccess is the default value, zero.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel
{
    public enum ResponseStatusCodes
    {
        StatusSuccess,
        StatusError,
        StatusTimeout
    }

}
