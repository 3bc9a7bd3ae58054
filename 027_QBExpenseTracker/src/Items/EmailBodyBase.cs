/*
 * Read-only contract exposing a body string through a getter alone.
 */
namespace QBExpenseTracker.Items
{
    interface EmailBodyBase
    {
         string Body { get;}
    }
}
