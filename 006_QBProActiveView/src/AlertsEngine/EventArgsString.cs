/*
 * Event arguments carrying one value of any type; the alert view model uses it to send alert IDs.
 */
namespace QBProActiveView.AlertsEngine
{
    public class EventArgsString<T> : System.EventArgs
    {
        public T Value { get; set; }
        public EventArgsString(T input)
        {
            this.Value = input;
        }
    }
}
