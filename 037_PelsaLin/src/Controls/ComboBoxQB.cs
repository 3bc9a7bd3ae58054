/*
 * Gives the host's lists a combo box whose item 0 opens the host's add-new form, in code and in
 * grid cells. ComboBoxUserData turns the workflow the owner sets into the name the add-new
 * handlers switch on. ComboBoxQB tracks the text the user types and starts the add-new in two
 * ways: after item 0 is chosen, deferred with BeginInvoke, or at once when Enter is pressed on
 * non-empty text that is not on the list. The owner supplies the handler and the key callbacks
 * through the setter methods. The editing-control, cell and column types let a DataGridView edit
 * its cells with the same combo box.
 */
using System;
using System.Data;
using System.Windows.Forms;
using OLBUICustomControlLibrary;

namespace PelsaLin
{
    /// <summary>
    /// Which add-new form a combo box asks the host for, and with which default.
    /// </summary>
    public class ComboBoxUserData
    {
        /// <summary>
        /// Each value picks an add-new workflow. Several map to the same name in
        /// GetAddNewQBItemWorkflowType.
        /// </summary>
        public enum enumAddNewQBItemWorkflowType
        {
            Account,
            BillPaymentAccount,
            BillPaymentName,
            CCPaymentAccount,
            CCPaymentName,
            Class,
            DepositName,
            FenrivexBankAccountOnly,
            FenrivexClass,
            SimpleTransactionGridAccount,
            SimpleTransactionGridName,
            SimpleTransactionName,
            TaxNumberWithDisplayAddMultiple,
        }

        /// <summary>
        /// Defaults to Account, the first member, until set. Account falls to the default branch
        /// below, so an unset instance asks for the default account type.
        /// </summary>
        private enumAddNewQBItemWorkflowType m_eWorkflowType;

        public void SetAddNewQBItemWorkflowType(enumAddNewQBItemWorkflowType eWorkflowType)
        {
            m_eWorkflowType = eWorkflowType;
        }

        /// <summary>The workflow name the add-new handlers switch on.</summary>
        public string GetAddNewQBItemWorkflowType()
        {
            // Values with no case of their own, such as Account and SimpleTransactionGridAccount,
            // fall to the default account-type name.
            switch (m_eWorkflowType)
            {
                case enumAddNewQBItemWorkflowType.SimpleTransactionName:
                    return "AddNewQBItemNameFindSimpleViewContext";
                case enumAddNewQBItemWorkflowType.SimpleTransactionGridName:
                case enumAddNewQBItemWorkflowType.DepositName:
                case enumAddNewQBItemWorkflowType.TaxNumberWithDisplayAddMultiple:
                    return "AddNewQBItemNameFindGridContext";
                case enumAddNewQBItemWorkflowType.BillPaymentName:
                    return "AddNewQBItemNameVendorViewType";
                case enumAddNewQBItemWorkflowType.CCPaymentName:
                    return "AddNewQBItemNameVendorSelection";
                case enumAddNewQBItemWorkflowType.BillPaymentAccount:
                    return "AddNewQBItemAccountTypeAccountsPayable";
                case enumAddNewQBItemWorkflowType.CCPaymentAccount:
                    return "AddNewQBItemAccountTypeBank";
                case enumAddNewQBItemWorkflowType.FenrivexBankAccountOnly:
                    return "AddNewQBItemAccountFindGridContextAddMultiple";
                case enumAddNewQBItemWorkflowType.Class:
                case enumAddNewQBItemWorkflowType.FenrivexClass:
                    return "AddNewQBItemClass";
                default:
                    return "AddNewQBItemAccountTypeDefault";
            }
        }
    }

    /// <summary>
    /// A combo box over one of the host's lists (names, accounts, classes) whose first item is "&lt;Add New&gt;":
    /// choosing it, or pressing Enter on text that is not on the list, runs the add-new handler with the typed text.
    /// </summary>
    public class ComboBoxQB : ComboBox
    {
        /// <summary>
        /// The combo box reports keys and add-new progress only through these delegates, set by the
        /// owner. Each one is optional and skipped when null.
        /// </summary>
        public delegate void D_AddNew(ComboBoxQB ctrl);
        public delegate void D_AddNewInProgress(bool bAddNewInProgress);
        public delegate void D_SetIgnoreKey(Keys key);
        public delegate void D_SetEnterKeyPressed();
        public delegate void D_SetPostponeHandlingSaveTransaction();
        public delegate void D_SetControlEnterKeyPressed();

        private D_AddNew m_FuncAddNew;
        private D_AddNewInProgress m_FuncAddNewInProgress;
        private D_GetPreference m_FuncGetPreference;
        private D_SetIgnoreKey m_FuncSetIgnoreKey;
        private D_SetEnterKeyPressed m_FuncSetEnterKeyPressed;
        private D_SetPostponeHandlingSaveTransaction m_FuncSetPostponeHandlingSaveTransaction;
        private D_SetControlEnterKeyPressed m_FuncSetControlEnterKeyPressed;
        /// <summary>
        /// A default instance, so GetComboBoxUserData never returns null before SetAddNewHandler
        /// replaces it.
        /// </summary>
        private ComboBoxUserData m_ComboBoxUserData = new ComboBoxUserData();
        /// <summary>
        /// Updated on every user edit. The add-new started from item 0 reads it, because choosing
        /// an item does not raise TextUpdate.
        /// </summary>
        private string m_strUserTypedText = string.Empty;
        /// <summary>
        /// Guards against starting a second add-new while the handler is still running, for example
        /// from a key pressed inside it.
        /// </summary>
        private bool m_bInAddNew;

        public ComboBoxQB()
        {
            // DropDown style lets the user type text that is not on the list, which is what
            // triggers add-new on Enter.
            DropDownStyle = ComboBoxStyle.DropDown;
        }

        public void SetAddNewHandler(D_AddNew funcAddNew, ComboBoxUserData userData)
        {
            m_FuncAddNew = funcAddNew;
            m_ComboBoxUserData = userData;
        }

        public void SetAddNewInProgressHandler(D_AddNewInProgress func) { m_FuncAddNewInProgress = func; }
        public void SetDelegateGetPreference(D_GetPreference func) { m_FuncGetPreference = func; }
        public void SetDelegateSetIgnoreKey(D_SetIgnoreKey func) { m_FuncSetIgnoreKey = func; }
        public void SetDelegateSetEnterKeyPressed(D_SetEnterKeyPressed func) { m_FuncSetEnterKeyPressed = func; }
        public void SetDelegateSetPostponeHandlingSaveTransaction(D_SetPostponeHandlingSaveTransaction func) { m_FuncSetPostponeHandlingSaveTransaction = func; }
        public void SetDelegateSetControlEnterKeyPressed(D_SetControlEnterKeyPressed func) { m_FuncSetControlEnterKeyPressed = func; }

        public ComboBoxUserData GetComboBoxUserData()
        {
            return m_ComboBoxUserData;
        }

        /// <summary>The text the user typed when the add-new started.</summary>
        public string GetUserTypedTextForAddNew()
        {
            return m_strUserTypedText;
        }

        /// <summary>A combo box of a grid cell; only the grids' editing control answers true.</summary>
        public virtual bool IsInsideGrid()
        {
            return false;
        }

        /// <summary>Puts text in the edit portion; bSelectAll selects it, else the caret goes to its end.</summary>
        public void SetEditPortionText(string strText, bool bSelectAll)
        {
            // Null becomes an empty string. Without bSelectAll the caret is placed after the last
            // character.
            Text = strText ?? string.Empty;
            if (bSelectAll)
                SelectAll();
            else
                Select(Text.Length, 0);
        }

        /// <summary>Shows a list value: the matching item is selected, else the text is set as it is.</summary>
        public void SetFormattedText(string strText)
        {
            // Item 0 is the add-new entry, so only an index above 0 counts as a real match.
            // FindStringExact ignores case, so "rent" selects the item "Rent".
            int nIndex = string.IsNullOrEmpty(strText) ? -1 : FindStringExact(strText);
            if (nIndex > 0)
                SelectedIndex = nIndex;
            else
                Text = strText ?? string.Empty;
        }

        /// <summary>True when the text names an item of the list (the add-new item aside).</summary>
        public bool IsTextOnList()
        {
            // Text equal to the add-new entry itself (index 0) counts as not on the list.
            return FindStringExact(Text) > 0;
        }

        /// <summary>Runs the add-new handler for the typed text (the host's new item form).</summary>
        public void InvokeAddNew(string strTypedText)
        {
            // Does nothing with no handler set or while an add-new is already running.
            if (m_FuncAddNew == null || m_bInAddNew)
                return;
            m_bInAddNew = true;
            m_strUserTypedText = strTypedText ?? string.Empty;
            // The owner hears true before the handler runs. The finally block sends false and
            // clears the guard even if the handler throws.
            m_FuncAddNewInProgress?.Invoke(true);
            try
            {
                m_FuncAddNew(this);
            }
            finally
            {
                m_FuncAddNewInProgress?.Invoke(false);
                m_bInAddNew = false;
            }
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            // Choosing item 0 defers the add-new with BeginInvoke until the selection event is
            // over, and returns without the base call, so no SelectionChangeCommitted is raised
            // for the add-new entry. The text typed before the choice is captured first.
            if (SelectedIndex == 0 && Items.Count > 0 && m_FuncAddNew != null)
            {
                string strTyped = m_strUserTypedText;
                BeginInvoke(new Action(() => InvokeAddNew(strTyped)));
                return;
            }
            base.OnSelectionChangeCommitted(e);
        }

        protected override void OnTextUpdate(EventArgs e)
        {
            // TextUpdate follows user edits, so text set in code (Text =, selecting an item) does
            // not overwrite the typed text.
            m_strUserTypedText = Text;
            base.OnTextUpdate(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Masking with KeyCode makes Ctrl+Enter match too. The control bit is then tested to
            // report which Enter it was.
            if ((keyData & Keys.KeyCode) == Keys.Return)
            {
                bool bControl = (keyData & Keys.Control) == Keys.Control;
                if (bControl)
                    m_FuncSetControlEnterKeyPressed?.Invoke();
                else
                    m_FuncSetEnterKeyPressed?.Invoke();
                // Enter on non-empty text not on the list starts add-new and is consumed (returns
                // true). Enter on empty or listed text goes on to the base handling.
                if (!string.IsNullOrEmpty(Text) && !IsTextOnList() && m_FuncAddNew != null)
                {
                    // The Enter that starts the add-new must not also save the transaction.
                    m_FuncSetIgnoreKey?.Invoke(Keys.Return);
                    m_FuncSetPostponeHandlingSaveTransaction?.Invoke();
                    InvokeAddNew(Text);
                    return true;
                }
            }
            else if (keyData == Keys.Escape && DroppedDown)
            {
                m_FuncSetIgnoreKey?.Invoke(Keys.Escape);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Opens the list on focus only if the auto-open preference is on, the list has items
            // and the box is not a grid cell's editor.
            if (m_FuncGetPreference != null && m_FuncGetPreference(UIDataProvider.strPrefAutoOpenDropDowns) && Items.Count > 0 && !IsInsideGrid())
                DroppedDown = true;
        }

        /// <summary>The list's rows (first column the short name, second the long name shown).</summary>
        public DataTable GetListTable()
        {
            // Null when the data source is not a DataTable.
            return DataSource as DataTable;
        }
    }

    /// <summary>
    /// The combo box a grid's list column edits its cells with.
    /// </summary>
    public class ComboBoxQBEditingControl : ComboBoxQB, IDataGridViewEditingControl
    {
        /// <summary>
        /// Set by the grid when it hosts the control. The row index and the changed flag follow the
        /// IDataGridViewEditingControl contract.
        /// </summary>
        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }
        public Cursor EditingPanelCursor { get { return Cursors.Default; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }

        /// <summary>
        /// The formatted value is the plain text. A non-string value sets the text to empty.
        /// </summary>
        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { Text = value as string ?? string.Empty; }
        }

        public override bool IsInsideGrid()
        {
            return true;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Text;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
        }

        /// <summary>
        /// Arrow, Home, End and Enter keys stay with the combo box, so Enter reaches ProcessCmdKey
        /// for add-new. Any other key goes to the grid when the grid wants it; Tab, for example,
        /// returns false when dataGridViewWantsInputKey is true.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Home:
                case Keys.End:
                case Keys.Left:
                case Keys.Right:
                case Keys.Return:
                    return true;
            }
            return !dataGridViewWantsInputKey;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                SelectAll();
        }

        /// <summary>
        /// Every text change marks the cell dirty, so the grid commits typed text and not only list
        /// picks.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditingControlValueChanged = true;
            EditingControlDataGridView?.NotifyCurrentCellDirty(true);
        }
    }

    /// <summary>A grid cell edited with a ComboBoxQB over one of the host's lists.</summary>
    public class DataGridViewComboBoxQBCell : DataGridViewCell
    {
        /// <summary>
        /// Tells the grid to host ComboBoxQBEditingControl when the cell is edited, with string
        /// values in and out.
        /// </summary>
        public override Type EditType { get { return typeof(ComboBoxQBEditingControl); } }
        public override Type ValueType { get { return typeof(string); } }
        public override Type FormattedValueType { get { return typeof(string); } }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            ((ComboBoxQBEditingControl)DataGridView.EditingControl).SetFormattedText(Convert.ToString(initialFormattedValue));
        }

        /// <summary>
        /// Paints a flat cell with no drop-down button: the background and text use the selection
        /// colors when selected, and the text is left-aligned, vertically centered and cut with an
        /// ellipsis.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool bSelected = (cellState & DataGridViewElementStates.Selected) != 0;
            using (System.Drawing.Brush back = new System.Drawing.SolidBrush(bSelected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                graphics.FillRectangle(back, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            TextRenderer.DrawText(graphics, Convert.ToString(formattedValue), cellStyle.Font, cellBounds, bSelected ? cellStyle.SelectionForeColor : cellStyle.ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>A grid column of list cells; ListName says which list (payee, account, class) it shows.</summary>
    public class DataGridViewComboBoxQBColumn : DataGridViewColumn
    {
        /// <summary>
        /// Every cell of the column is cloned from this template cell.
        /// </summary>
        public DataGridViewComboBoxQBColumn()
            : base(new DataGridViewComboBoxQBCell())
        {
        }

        /// <summary>
        /// ListName is only stored here and is not read in this file.
        /// </summary>
        public string ListName { get; set; }
    }
}
