using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;

namespace PelsaLin
{
    internal static class PaneLayout
    {
        /// <summary>Adds a child at a fixed place (the plain layout of the window's panes).</summary>
        public static T Place<T>(Control parent, T ctrl, int x, int y, int width, int height) where T : Control
        {
            ctrl.SetBounds(x, y, width, height);
            parent.Controls.Add(ctrl);
            return ctrl;
        }

        public static Label Caption(Control parent, string strText, int x, int y, int width = 90)
        {
            return Place(parent, new Label { Text = strText, AutoSize = false }, x, y + 3, width, 18);
        }

        /// <summary>
        /// The head of an entry pane: a name or account and the downloaded amount, a second name or account, the date
        /// and number, the memo; the pane's grid goes below (y 128). Returns the second field's caption.
        /// </summary>
        public static Label EntryFields(Control pane, string strFirst, ComboBoxQB first, string strSecond, ComboBoxQB second,
            out TextBox amount, out DateTimePicker date, out TextBox number, out TextBox memo)
        {
            Caption(pane, strFirst, 8, 8);
            Place(pane, first, 100, 8, 260, 22);
            Caption(pane, "Amount", 390, 8, 50);
            amount = Place(pane, new TextBox { ReadOnly = true, TextAlign = HorizontalAlignment.Right }, 440, 8, 72, 22);
            Label secondCaption = Caption(pane, strSecond, 8, 38);
            Place(pane, second, 100, 38, 260, 22);
            Caption(pane, "Date", 8, 68);
            date = Place(pane, new DateTimePicker { Format = DateTimePickerFormat.Short }, 100, 68, 120, 22);
            Caption(pane, "Number", 240, 68, 60);
            number = Place(pane, new TextBox(), 300, 68, 80, 22);
            Caption(pane, "Memo", 8, 98);
            memo = Place(pane, new TextBox(), 100, 98, 412, 22);
            return secondCaption;
        }

        public static DataGridViewTextBoxColumn TextColumn(string strName, string strHeader, int nWidth, bool bReadOnly = false)
        {
            return new DataGridViewTextBoxColumn { Name = strName, DataPropertyName = strName, HeaderText = strHeader, Width = nWidth, ReadOnly = bReadOnly };
        }

        public static DataGridViewComboBoxQBColumn ListColumn(string strName, string strHeader, int nWidth)
        {
            return new DataGridViewComboBoxQBColumn { Name = strName, DataPropertyName = strName, HeaderText = strHeader, Width = nWidth, ListName = strName };
        }
    }

    /// <summary>
    /// The left-hand list of downloaded transactions with its Add Multiple and Delete buttons.
    /// </summary>
    public class OLBFIDataTable : UserControl
    {
        public delegate void UpdateStartDataHandler();
        public delegate void UpdateCompletedDataHandler();
        public delegate void RowSelectionChangedHandler();
        public delegate void ButtonClickedHandler();

        public UpdateStartDataHandler m_FuncUpdateStarted;
        public UpdateCompletedDataHandler m_FuncUpdateCompleted;
        public event RowSelectionChangedHandler RowSelectionChanged;
        public event ButtonClickedHandler Button1Clicked;
        public event ButtonClickedHandler Button2Clicked;

        public DataGridViewCustomSort m_DataGridView;
        public Button m_BtnAddMultiple;
        public Button m_BtnSelectItemsToDelete;
        private BindingSource m_Binding;
        private DataGridViewRow m_LastSelectedRow;
        private bool m_bNotifyPending;
        // The grid makes its columns from the data again when it binds again (its window is created): the settings
        // made to them are kept here, by column name, and made again then.
        private readonly System.Collections.Generic.List<Action> m_ColumnSettings = new System.Collections.Generic.List<Action>();
        private bool m_bApplyingColumnSettings;

        public OLBFIDataTable()
        {
            m_DataGridView = new DataGridViewCustomSort
            {
                Name = "m_DataGridView",
                Dock = DockStyle.Fill,
                ReadOnly = true,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
            };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            m_BtnAddMultiple = PaneLayout.Place(buttons, new Button { Name = "m_BtnAddMultiple" }, 4, 5, 110, 24);
            m_BtnSelectItemsToDelete = PaneLayout.Place(buttons, new Button { Name = "m_BtnSelectItemsToDelete" }, 120, 5, 110, 24);
            Controls.Add(m_DataGridView);
            Controls.Add(buttons);
            m_DataGridView.SelectionChanged += (sender, e) =>
            {
                // Moving to another row raises the grid's event more than once (the selection cleared, the cell, the
                // row): the list reports once the grid is done, and only for a row newly selected by the user.
                if (Disposing || m_DataGridView.Disposing || m_bNotifyPending)
                    return;
                m_bNotifyPending = true;
                if (IsHandleCreated)
                    BeginInvoke(new Action(NotifyRowSelectionChanged));
                else
                    NotifyRowSelectionChanged();
            };
            m_DataGridView.DataBindingComplete += (sender, e) => ApplyColumnSettings();
            m_DataGridView.ColumnWidthChanged += (sender, e) =>
            {
                string strName = e.Column.Name;
                int nWidth = e.Column.Width;
                if (!m_bApplyingColumnSettings)
                    m_ColumnSettings.Add(() => SetColumn(strName, column => column.Width = nWidth));
            };
            m_BtnAddMultiple.Click += (sender, e) => Button1Clicked?.Invoke();
            m_BtnSelectItemsToDelete.Click += (sender, e) => Button2Clicked?.Invoke();
        }

        public void LoadData(BindingSource binding)
        {
            m_FuncUpdateStarted?.Invoke();
            m_Binding = binding;
            m_DataGridView.AutoGenerateColumns = true;
            m_DataGridView.DataSource = binding;
            m_FuncUpdateCompleted?.Invoke();
        }

        private void SetColumn(string strName, Action<DataGridViewColumn> setting)
        {
            DataGridViewColumn column = m_DataGridView.Columns[strName];
            if (column != null)
                setting(column);
        }

        private void AddColumnSetting(Action setting)
        {
            m_ColumnSettings.Add(setting);
            ApplyColumnSettings();
        }

        private void ApplyColumnSettings()
        {
            m_bApplyingColumnSettings = true;
            foreach (Action setting in m_ColumnSettings)
                setting();
            m_bApplyingColumnSettings = false;
        }

        /// <summary>Shows the columns the dictionary lists, in its order, with its headers and widths.</summary>
        public void ConfigureTable(XPathNodeIterator columns)
        {
            m_ColumnSettings.Add(() => { foreach (DataGridViewColumn column in m_DataGridView.Columns) column.Visible = false; });
            int nDisplayIndex = 0;
            while (columns.MoveNext())
            {
                XPathNavigator node = columns.Current;
                string strName = node.GetAttribute("Name", "");
                string strHeader = node.GetAttribute("Header", "");
                int nWidth = int.Parse(node.GetAttribute("Width", ""));
                bool bVisible = node.GetAttribute("Visible", "") == "true";
                int nIndex = nDisplayIndex++;
                m_ColumnSettings.Add(() => SetColumn(strName, column =>
                {
                    column.HeaderText = strHeader;
                    column.Width = nWidth;
                    column.Visible = bVisible;
                    column.DisplayIndex = Math.Min(nIndex, m_DataGridView.Columns.Count - 1);
                }));
            }
            ApplyColumnSettings();
        }

        /// <summary>A credit card register names its amounts Charge and Payment instead of Payment and Deposit.</summary>
        public void ChangeColumnHeaderText(string strQBAccountType)
        {
            if (strQBAccountType == "CreditCard")
            {
                AddColumnSetting(() => SetColumn(UIData.strLHSDataColumnNamePayment, column => column.HeaderText = "Charge"));
                AddColumnSetting(() => SetColumn(UIData.strLHSDataColumnNameDeposit, column => column.HeaderText = "Payment"));
            }
        }

        public void SetTableColumnNumeric(string strColumn)
        {
            AddColumnSetting(() => SetColumn(strColumn, column => column.DefaultCellStyle.Format = "N2"));
        }

        public void SetTableColumnRightJustified(string strColumn)
        {
            AddColumnSetting(() => SetColumn(strColumn, column =>
            {
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            }));
        }

        public void SetFilter(string strFilter)
        {
            m_FuncUpdateStarted?.Invoke();
            if (string.IsNullOrEmpty(strFilter))
                m_Binding.RemoveFilter();
            else
                m_Binding.Filter = strFilter;
            m_FuncUpdateCompleted?.Invoke();
        }

        public int GetCount()
        {
            return m_DataGridView.Rows.Count;
        }

        /// <summary>The selected row: the current one when it is selected, else the first selected.</summary>
        public DataGridViewRow GetSelectedRow()
        {
            DataGridViewRow row = m_DataGridView.CurrentRow;
            if (row != null && row.Selected)
                return row;
            return m_DataGridView.SelectedRows.Count > 0 ? m_DataGridView.SelectedRows[0] : null;
        }

        public void SelectFirstRow()
        {
            if (m_DataGridView.Rows.Count > 0)
                SelectRow(m_DataGridView.Rows[0]);
        }

        public void SelectNothing()
        {
            m_DataGridView.ClearSelection();
            m_LastSelectedRow = null;
        }

        public void SetSelectedRow(string strID)
        {
            foreach (DataGridViewRow row in m_DataGridView.Rows)
            {
                if (Convert.ToString(row.Cells[UIData.GetDownloadedPayeeIDColumnName()].Value) == strID)
                {
                    SelectRow(row);
                    return;
                }
            }
        }

        private void NotifyRowSelectionChanged()
        {
            m_bNotifyPending = false;
            DataGridViewRow row = GetSelectedRow();
            if (Disposing || row == null || row == m_LastSelectedRow)
                return;
            m_LastSelectedRow = row;
            RowSelectionChanged?.Invoke();
        }

        /// <summary>Selects a row for the window (not a selection of the user's: it is not reported).</summary>
        private void SelectRow(DataGridViewRow row)
        {
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell.Visible)
                {
                    m_DataGridView.CurrentCell = cell;
                    break;
                }
            }
            m_LastSelectedRow = GetSelectedRow();
        }

        public void SetButton1Text(string strText) { m_BtnAddMultiple.Text = strText; }
        public void SetButton1Display(bool bDisplay) { m_BtnAddMultiple.Visible = bDisplay; }
        public void SetButton2Text(string strText) { m_BtnSelectItemsToDelete.Text = strText; }
    }
}
