using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace OnlineBackup.Utilities
{
    /// <summary>
    /// Evaluates the server's expressions (e.g. "true", "TotalMachines > 1"): the global parameters' values stand for
    /// their names, the rest is read as a data-column expression (literals, comparisons, AND / OR / NOT, arithmetic).
    /// </summary>
    public class ExpressionEvaluator
    {
        private static readonly ExpressionEvaluator s_instance = new ExpressionEvaluator();
        private readonly Dictionary<string, string> m_globalParams = new Dictionary<string, string>();

        public static ExpressionEvaluator GetInstance()
        {
            return s_instance;
        }

        public void AddGlobalParam(string name, string value)
        {
            lock (m_globalParams)
            {
                m_globalParams[name] = value;
            }
        }

        /// <summary>The expression's value (bool, number or string); FormatException when it is not an expression.</summary>
        public object EvaluateExpression(string expression)
        {
            string text;
            lock (m_globalParams)
            {
                text = Regex.Replace(expression, @"\b[A-Za-z_]\w*\b", m =>
                {
                    string value;
                    return m_globalParams.TryGetValue(m.Value, out value) ? value : m.Value;
                });
            }
            try
            {
                return new DataTable().Compute(text, null);
            }
            catch (InvalidExpressionException e)
            {
                throw new System.FormatException(e.Message, e);
            }
        }
    }
}
