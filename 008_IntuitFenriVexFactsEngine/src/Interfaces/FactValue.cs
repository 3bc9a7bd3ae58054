/*
 * Holds a fact's value together with whether evaluation succeeded. The one-argument constructor
 * marks the value Evaluated with a null message; the three-argument one lets a source record
 * Failed and say why.
 */
namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// The value of a fact, or why it has none.
    /// </summary>
    public class FactValue
    {
        public FactValue(string value)
            : this(value, FactValueStatus.Evaluated, null)
        {
        }

        public FactValue(string value, FactValueStatus status, string statusMessage)
        {
            Value = value;
            Status = status;
            StatusMessage = statusMessage;
        }

        public string Value { get; private set; }

        public FactValueStatus Status { get; private set; }

        public string StatusMessage { get; private set; }
    }

    public enum FactValueStatus
    {
        /// <summary>
        /// Evaluated is the first member and so the enum's default value.
        /// </summary>
        Evaluated,
        Failed
    }
}
