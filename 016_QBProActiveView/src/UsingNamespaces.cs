// Namespaces that the part's files name only in their usings (AlertsUserControl, AlertTemplateReader); none of their
// members is used, so they hold nothing.
namespace ProActiveAlertsEngine.Serializer
{
}

namespace ManagedCommon.Utils.FileElementParser
{
}
