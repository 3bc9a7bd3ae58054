using System;
using System.Data;
using System.Globalization;
using System.Security;
using System.Text;
using System.Xml;

namespace PelsaLin
{
    /// <summary>
    /// Helpers shared by the window's parts: the host lists' column names, combo box filling, dates and XML text.
    /// </summary>
    public static class OLBUIUtility
    {
        private static string m_strThisAccountLongName = string.Empty;

        public static string GetDataSourceColumnName() { return "Name"; }
        public static string GetDataSourceColumnLongName() { return "LongName"; }
        public static string GetStrPayeeGridComboBox() { return "Payee"; }
        public static string GetStrAccountGridComboBox() { return "Account"; }
        public static string GetStrClassGridComboBox() { return "Class"; }

        /// <summary>Long name of the register account whose downloaded transactions are reviewed.</summary>
        public static string GetThisAccountLongName() { return m_strThisAccountLongName; }
        public static void SetThisAccountLongName(string strLongName) { m_strThisAccountLongName = strLongName ?? string.Empty; }

        /// <summary>Reads a host date (month first, as the host writes them); an unreadable one gives DateTime.MinValue.</summary>
        public static DateTime GetDateTime(string strDate)
        {
            DateTime date;
            string[] formats = { "MM/dd/yyyy", "M/d/yyyy", "MM-dd-yyyy", "M-d-yyyy", "yyyy-MM-dd" };
            if (DateTime.TryParseExact(strDate, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)
                || DateTime.TryParse(strDate, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date))
                return date;
            return DateTime.MinValue;
        }

        /// <summary>Escapes a value for a DataView LIKE expression: quotes doubled, wildcard characters bracketed.</summary>
        public static string EscapeSpecialCharacters(string strValue)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in strValue ?? string.Empty)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Encodes text for an XML element (&amp;, &lt;, &gt;, quotes).</summary>
        public static string SpecialXMLencode(string strValue)
        {
            return SecurityElement.Escape(strValue ?? string.Empty);
        }

        /// <summary>True for the error XML raises on characters it cannot hold (control characters in names).</summary>
        public static bool IsXMLInvalidCharacterException(Exception ex)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (e is XmlException || (e is ArgumentException && e.Message.IndexOf("invalid character", StringComparison.OrdinalIgnoreCase) >= 0))
                    return true;
            }
            return false;
        }

        /// <summary>A combo box's rows: "&lt;Add New&gt;" first, then the list's names.</summary>
        public static DataTable CreateComboBoxTable(DataView dataView)
        {
            DataTable dt = new DataTable("ComboBoxList");
            dt.Columns.Add(GetDataSourceColumnName());
            dt.Columns.Add(GetDataSourceColumnLongName());
            dt.Columns.Add(Resource.StrType);
            dt.Rows.Add(string.Empty, Resource.StrAddNewText, string.Empty);
            bool bHasType = dataView.Table.Columns.Contains(Resource.StrType);
            foreach (DataRowView row in dataView)
            {
                dt.Rows.Add(row[GetDataSourceColumnName()], row[GetDataSourceColumnLongName()], bHasType ? row[Resource.StrType] : string.Empty);
            }
            return dt;
        }

        public static void BindComboBox(DataTable dt, ComboBoxQB ctrl)
        {
            string strText = ctrl.Text;
            ctrl.BeginUpdate();
            ctrl.DisplayMember = GetDataSourceColumnLongName();
            ctrl.ValueMember = GetDataSourceColumnLongName();
            ctrl.DataSource = dt;
            ctrl.EndUpdate();
            ctrl.SelectedIndex = -1;
            if (ctrl.Text != strText)
                ctrl.Text = strText;
        }

        public static void InitializeComboBox(DataView dataView, ComboBoxQB ctrl)
        {
            if (dataView == null || ctrl == null)
                return;
            BindComboBox(CreateComboBoxTable(dataView), ctrl);
        }

        /// <summary>As InitializeComboBox, for long lists filled after the cell has shown its text.</summary>
        public static void InitializeComboBoxAsync(DataView dataView, ComboBoxQB ctrl)
        {
            InitializeComboBox(dataView, ctrl);
        }
    }
}
