namespace ManagedCommon.Utils
{
    /// <summary>
    /// The host's ACE (application configuration) expressions (028).
    /// </summary>
    public partial class ProxyToQb
    {
        /// <summary>True when the host evaluates the expression to true ("1" / "true").</summary>
        public bool EvaluateAceExpression(string expression)
        {
            string value = GetHostValue("AceExpression." + expression);
            return value == "1" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
