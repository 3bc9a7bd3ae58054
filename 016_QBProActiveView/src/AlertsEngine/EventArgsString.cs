using System;

namespace QBProActiveView.AlertsEngine {
    // Used for moving a string Event Argument
    public class EventArgsString<T> : EventArgs {
        /// <summary>
        /// Generic despite the name; the alert view models only use it with T = String to carry an
        /// alert ID.
        /// </summary>
        public T Value { get; set; }

        public EventArgsString(T input) {
            Value = input;
        }
    }
}
