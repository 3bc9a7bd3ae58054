using System.Windows.Controls;

namespace QBExpenseTracker.Controls
{
    /// <summary>The tracker's grid: the toolkit DataGrid, which the income tracker grid refines.</summary>
    public class EnhancedDataGrid : Microsoft.Windows.Controls.DataGrid
    {
    }

    /// <summary>The tracker's filter combo boxes (customer, type, status, date).</summary>
    public class EnhancedComboBox : ComboBox
    {
    }

    /// <summary>The tracker's action menus (batch actions, manage transactions): a combo box of action items.</summary>
    public class EnhancedComboBoxSplitButtons : ComboBox
    {
    }
}
