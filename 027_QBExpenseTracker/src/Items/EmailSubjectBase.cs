/*
 * Read-only contract exposing a subject string, with no setter declared.
 */
namespace QBExpenseTracker.Items
{
    interface EmailSubjectBase
    {
         string Subject { get; }
    }
}
