/* 
 * FILE: OLB/PelsaLin/Root/PelsaLin/UI/Controller/Source/UICtrl_PelsaLin.cs
 * 
 * SUBSYSTEM:		Workflow and UI Presentation Layer
 * FILE DESCRIPTION:
 *		Manages the PelsaLin UI customer control.
 *		All buttons and menus are provided with handlers in this controller class.
 */

using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Permissions;
using Sage.DalreZo.CommonUtilities;
using Sage.DalreZo.CommonUtilities.Log4Net;
using Sage.DalreZo.CoreBusinessComponent;
using Sage.DalreZo.LedgerBusinessComponent;
using Sage.DalreZo.AliasesManagement;
using OLBUICustomControlLibrary;
using Sage.DalreZo.DalreZoCOMServer;
using Sage.DalreZo.DalreZoSchemas;
using Sage.DalreZo.RootFrame;
using Sage.DalreZo.RootFrame.Interface;
using Sage.DalreZo.OLBAnalytics;
using Sage.DalreZo.Utilities;


namespace PelsaLin
{
    public partial class UICtrl_PelsaLin : UserControl
    {
        /// <summary>
        /// Handle on Tab or shift-Tab among grid cells
        /// </summary>
        /// <param name="bForward">True for forward</param>
        /// <param name="ctrl">Control that gets tabbed</param>
        /// <param name="ctrlCurrent">Current control</param>
        /// <returns></returns>
        private void HandleGridTabbing(bool bForward, ref Control ctrl, ref Control ctrlCurrent)
        {
            // Which grid is handled depends on m_bCurrentTabbingGrid, set earlier by
            // SetCurrentGridForTabbing or InGrid. Each case first refreshes the cell remembered
            // for that grid and then asks the matching GetNext method. A true result keeps focus
            // in the grid by handing the grid back through ctrl. A false result sets ctrl to null,
            // which tells the caller that tabbing has left the grid.
            switch (m_bCurrentTabbingGrid)
            {
                // With no grid chosen, ctrl is left exactly as the caller passed it.
                case CurrentGridForTabbing.None:
                    break;
                case CurrentGridForTabbing.SimpleTxnGrid:
                    {
                        // The remembered cell is null on first entry and again after the GetNext
                        // method clears it on leaving, so a fresh entry starts at row 0, column 0.
                        // Otherwise the grid's CurrentCell is used, so a cell the user reached by
                        // mouse or arrow keys since the last Tab becomes the starting point.
                        if (m_CurrentSimpleTxnGridCellForTabbing == null)
                        {
                            m_CurrentSimpleTxnGridCellForTabbing = m_ctrlSimpleTransaction.m_DataGridViewExpenses.Rows[0].Cells[0];
                        }
                        else
                        {
                            m_CurrentSimpleTxnGridCellForTabbing = m_ctrlSimpleTransaction.m_DataGridViewExpenses.CurrentCell;
                        }

                        // Besides deciding whether focus stays, GetNextSimpleTxnTabbingCell may
                        // clear the grid's CurrentCell when it reports leaving.
                        if (GetNextSimpleTxnTabbingCell(bForward))
                        {
                            ctrl = m_ctrlSimpleTransaction.m_DataGridViewExpenses;
                        }
                        else
                        {
                            ctrl = null;
                        }
                        break;
                    }

                case CurrentGridForTabbing.BillPaymentGrid:
                    {
                        if (m_CurrentBillPaymentGridCellForTabbing == null)
                        {
                            // Unlike the expenses grid, this grid is checked for rows first. With
                            // no rows the remembered cell stays null,
                            // GetNextBillPaymentTabbingCell returns false at once, and Tab passes
                            // straight over the empty grid.
                            if (m_ctrlBillPaymentTable.m_DataGridView.Rows.Count > 0)
                            {
                                m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[0].Cells[0];
                            }
                        }
                        else
                        {
                            m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.CurrentCell;
                        }

                        if (GetNextBillPaymentTabbingCell(bForward))
                        {
                            ctrl = m_ctrlBillPaymentTable.m_DataGridView;
                        }
                        else
                        {
                            ctrl = null;
                        }
                        break;
                    }

                case CurrentGridForTabbing.DepositListGrid:
                    {
                        if (m_CurrentDepositListGridCellForTabbing == null)
                        {
                            // The deposit list grid is entered at row 0, column 0 without a row
                            // count check, the same as the expenses grid.
                            m_CurrentDepositListGridCellForTabbing = m_ctrlDeposit.m_DataGridViewDepositList.Rows[0].Cells[0];
                        }
                        else
                        {
                            m_CurrentDepositListGridCellForTabbing = m_ctrlDeposit.m_DataGridViewDepositList.CurrentCell;
                        }

                        if (GetNextDepositListTabbingCell(bForward))
                        {
                            ctrl = m_ctrlDeposit.m_DataGridViewDepositList;
                        }
                        else
                        {
                            ctrl = null;
                        }
                        break;
                    }

                case CurrentGridForTabbing.DepositOpenInvoicesGrid:
                    {
                        // Same empty-grid guard as the bill payment grid: with no rows the cell
                        // stays null and GetNextDepositOpenInvoicesTabbingCell reports false.
                        if (m_CurrentDepositOpenInvoiceGridCellForTabbing == null)
                        {
                            if (m_ctrlDeposit.m_DataGridViewOpenInvoices.Rows.Count > 0)
                            {
                                m_CurrentDepositOpenInvoiceGridCellForTabbing = m_ctrlDeposit.m_DataGridViewOpenInvoices.Rows[0].Cells[0];
                            }
                        }
                        else
                        {
                            m_CurrentDepositOpenInvoiceGridCellForTabbing = m_ctrlDeposit.m_DataGridViewOpenInvoices.CurrentCell;
                        }

                        if (GetNextDepositOpenInvoicesTabbingCell(bForward))
                        {
                            ctrl = m_ctrlDeposit.m_DataGridViewOpenInvoices;
                        }
                        else
                        {
                            ctrl = null;
                        }
                        break;
                    }

                case CurrentGridForTabbing.DepositUndepositedFundsGrid:
                    {
                        // Same empty-grid guard again: no rows leaves the cell null, and
                        // GetNextDepositUndepositedFundsTabbingCell then returns false.
                        if (m_CurrentDepositUndepositedFundsGridCellForTabbing == null)
                        {
                            if (m_ctrlDeposit.m_DataGridViewUndepositedFunds.Rows.Count > 0)
                            {
                                m_CurrentDepositUndepositedFundsGridCellForTabbing = m_ctrlDeposit.m_DataGridViewUndepositedFunds.Rows[0].Cells[0];
                            }
                        }
                        else
                        {
                            m_CurrentDepositUndepositedFundsGridCellForTabbing = m_ctrlDeposit.m_DataGridViewUndepositedFunds.CurrentCell;
                        }

                        if (GetNextDepositUndepositedFundsTabbingCell(bForward))
                        {
                            ctrl = m_ctrlDeposit.m_DataGridViewUndepositedFunds;
                        }
                        else
                        {
                            ctrl = null;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Get next simple txn tabbing cell
        /// </summary>
        /// <param name="bForward">True for forward</param>
        /// <returns></returns>
        private bool GetNextSimpleTxnTabbingCell(bool bForward)
        {
            // True means "stay in the grid". This method never picks a new cell itself; it only
            // decides when to leave, and on leaving it clears both the remembered cell and the
            // grid's CurrentCell.
            bool functionReturnValue = true;

            string LastColumnName = m_ctrlSimpleTransaction.m_DataGridViewExpenses.Columns[m_CurrentSimpleTxnGridCellForTabbing.ColumnIndex].Name;
            int iSelectedRow = m_CurrentSimpleTxnGridCellForTabbing.RowIndex;
            int iSelectedColumn = m_CurrentSimpleTxnGridCellForTabbing.ColumnIndex;

            if (bForward)
            {
                // Forward tabbing can only leave from the last row, so every earlier row returns
                // true untouched.
                if (m_ctrlSimpleTransaction.m_DataGridViewExpenses.Rows.Count - 1 == iSelectedRow)
                {
                    // Visible columns only, so a hidden trailing column never counts as the exit
                    // point. For example, with 3 rows and the last visible column at index 4, Tab
                    // from (2,4) returns false and Tab from (2,3) returns true.
                    int iLastColumnIndex = m_ctrlSimpleTransaction.m_DataGridViewExpenses.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None).Index;
                    if (iSelectedColumn == iLastColumnIndex)
                    {
                        // Nulling the field makes HandleGridTabbing restart at row 0, column 0 the
                        // next time the grid is entered. Nulling CurrentCell leaves the grid with
                        // no current cell.
                        m_CurrentSimpleTxnGridCellForTabbing = null;
                        functionReturnValue = false;
                        m_ctrlSimpleTransaction.m_DataGridViewExpenses.CurrentCell = m_CurrentSimpleTxnGridCellForTabbing;
                    }

                    // The row the cursor was on stays selected whether or not focus is leaving.
                    m_ctrlSimpleTransaction.m_DataGridViewExpenses.Rows[iSelectedRow].Selected = true;
                }
            }
            else
            {
                // Leaving backwards takes two Shift+Tab presses at the first visible cell of row
                // 0. The first press only sets m_bSimpleTxnGridInFirstRowAndFirstColumn and
                // returns true. The second press clears the flag and returns false.
                if (iSelectedRow == 0)
                {
                    int iFirstColumnIndex = m_ctrlSimpleTransaction.m_DataGridViewExpenses.Columns.GetFirstColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None).Index;
                    if (iSelectedColumn == iFirstColumnIndex)
                    {
                        if (m_bSimpleTxnGridInFirstRowAndFirstColumn)
                        {
                            m_bSimpleTxnGridInFirstRowAndFirstColumn = false;

                            m_CurrentSimpleTxnGridCellForTabbing = null;
                            functionReturnValue = false;
                            m_ctrlSimpleTransaction.m_DataGridViewExpenses.CurrentCell = m_CurrentSimpleTxnGridCellForTabbing;
                        }
                        else
                        {
                            m_bSimpleTxnGridInFirstRowAndFirstColumn = true;
                        }
                    }

                    // As in the forward branch, row 0 is re-selected on both the first and the
                    // second press.
                    m_ctrlSimpleTransaction.m_DataGridViewExpenses.Rows[iSelectedRow].Selected = true;

                }
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Get next bill payment tabbing cell
        /// </summary>
        /// <param name="bForward">True for forward</param>
        /// <returns></returns>
        private bool GetNextBillPaymentTabbingCell(bool bForward)
        {
            // The remembered cell stays null when the grid has no rows, so that case returns false
            // before anything else is read.
            bool functionReturnValue = true;

            bool bPaySelected = false;
            int iSelectedRow = 0;
            int iSelectedColumn = 0;
            int iLastColumnIndex = 0;
            int iFirstColumnIndex = 0;

            try
            {
                if (m_CurrentBillPaymentGridCellForTabbing != null)
                {
                    string LastColumnName = m_ctrlBillPaymentTable.m_DataGridView.Columns[m_CurrentBillPaymentGridCellForTabbing.ColumnIndex].Name;
                    iSelectedRow = m_CurrentBillPaymentGridCellForTabbing.RowIndex;
                    iSelectedColumn = m_CurrentBillPaymentGridCellForTabbing.ColumnIndex;
                    // The first and last columns are looked up by the names held in UIData, not by
                    // visible position as in the other grids. The first named column is also read
                    // as the row's pay flag.
                    iLastColumnIndex = m_ctrlBillPaymentTable.m_DataGridView.Columns[UIData.strLastColumnNameBillPayments].Index;
                    iFirstColumnIndex = m_ctrlBillPaymentTable.m_DataGridView.Columns[UIData.strFirstColumnNameBillPayments].Index;
                    // An empty pay cell counts as unchecked. Any other value is compared as text
                    // with "True", so both a bool true and the string "True" count as checked.
                    if (m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[UIData.strFirstColumnNameBillPayments].Value == null)
                    {
                        bPaySelected = false;
                    }
                    else
                    {
                        bPaySelected = Convert.ToString(m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[UIData.strFirstColumnNameBillPayments].Value) == "True";
                    }
                }
                else
                {
                    return false;
                }

                // Forward tabbing in this grid depends on three things: whether the row is checked
                // for payment, the current column, and two flags that remember an earlier jump to
                // the last column.
                if (bForward)
                {
                    // The last-row branch always returns below, so the code after it only handles
                    // earlier rows.
                    if (m_ctrlBillPaymentTable.m_DataGridView.Rows.Count - 1 == iSelectedRow)
                    {
                        // From the pay column of the last row, the outcome depends on the Enter
                        // preference. When the preference is off, nothing changes and true is
                        // returned.
                        if (iSelectedColumn == iFirstColumnIndex)
                        {
                            // Press Enter Moves Between Fields preference check
                            if (IsPressingEnterMovesBetweenFieldsPreferenceOn())
                            {
                                // An unchecked last row has nothing further to edit, so focus
                                // leaves the grid. A checked row first jumps to the last named
                                // column, and m_bBillPaymentGridInLastRowAndLastColumn marks that
                                // the jump has happened.
                                if (!bPaySelected)
                                {
                                    m_bBillPaymentGridInLastRowAndLastColumn = false;
                                    m_CurrentBillPaymentGridCellForTabbing = null;
                                    functionReturnValue = false;
                                    m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                                }
                                else
                                {
                                    m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[iLastColumnIndex];
                                    m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                                    m_bBillPaymentGridInLastRowAndLastColumn = true;
                                    functionReturnValue = true;
                                }
                            }
                        }
                        else
                        {
                            // In any other column of the last row, an unchecked row leaves at
                            // once. A checked row leaves only from the last column, and only after
                            // the flag shows the jump was already made. For example, a checked row
                            // at the last column with the flag false stays in the grid and nothing
                            // changes.
                            if ((!bPaySelected) || (iSelectedColumn == iLastColumnIndex))
                            {
                                if ((!bPaySelected) || (m_bBillPaymentGridInLastRowAndLastColumn))
                                {
                                    m_bBillPaymentGridInLastRowAndLastColumn = false;
                                    m_CurrentBillPaymentGridCellForTabbing = null;
                                    functionReturnValue = false;
                                    m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                                }
                            }
                            else
                            {
                                // A checked row in a middle column jumps straight to the last
                                // named column and sets the flag, so the next Tab leaves.
                                m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[iLastColumnIndex];
                                m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                                m_bBillPaymentGridInLastRowAndLastColumn = true;
                                functionReturnValue = true;
                            }
                        }

                        // The row is re-selected and the method returns here, so the earlier-row
                        // logic below is not applied to the last row.
                        m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Selected = true;
                        return functionReturnValue;
                    }

                    // For an earlier checked row, Tab alternates. The first press moves to the
                    // row's last named column and sets m_bBillPaymentGridPreviouslyInLastColumn.
                    // The next press only clears that flag and sets no cell here.
                    if (bPaySelected)
                    {
                        if (!m_bBillPaymentGridPreviouslyInLastColumn)
                        {
                            m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[iLastColumnIndex];
                            m_bBillPaymentGridPreviouslyInLastColumn = true;
                            m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                        }
                        else
                        {
                            m_bBillPaymentGridPreviouslyInLastColumn = false;
                        }
                    }
                    else
                    {
                        // For an unchecked earlier row, the move depends on the flag. If the
                        // cursor had just been on the last column, it goes back to the first
                        // column of the same row and the flag is cleared. Otherwise it goes to the
                        // first column of the next row; for example, from row 1 of 4 it moves to
                        // row 2's pay column.
                        if (m_ctrlBillPaymentTable.m_DataGridView.Rows.Count - 1 >= iSelectedRow + 1)
                        {
                            if (m_bBillPaymentGridPreviouslyInLastColumn)
                            {
                                m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[iFirstColumnIndex];
                                m_bBillPaymentGridPreviouslyInLastColumn = false;
                                m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                            }
                            else
                            {
                                m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow + 1].Cells[iFirstColumnIndex];
                                m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                            }
                        }
                    }
                }
                else
                {
                    // Backward tabbing reuses m_bBillPaymentGridInLastRowAndLastColumn as a
                    // "already at the start" marker for row 0.
                    if (iSelectedRow == 0)
                    {
                        // At row 0's pay column, the first Shift+Tab re-applies the same cell and
                        // sets the marker. The second Shift+Tab clears the marker and leaves the
                        // grid.
                        if (iSelectedColumn == iFirstColumnIndex)
                        {
                            if (m_bBillPaymentGridInLastRowAndLastColumn)
                            {
                                m_bBillPaymentGridInLastRowAndLastColumn = false;
                                m_CurrentBillPaymentGridCellForTabbing = null;
                                functionReturnValue = false;
                                m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                            }
                            else
                            {
                                m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                                m_bBillPaymentGridInLastRowAndLastColumn = true;
                            }
                        }
                        else
                        {
                            // Elsewhere in row 0, a checked row sitting on the last column stays
                            // there and clears the marker. Any other cell goes to the pay column
                            // and sets the marker, so the next Shift+Tab leaves the grid.
                            if (bPaySelected && (iSelectedColumn == iLastColumnIndex))
                            {
                                m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[iLastColumnIndex];
                                m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                                m_bBillPaymentGridInLastRowAndLastColumn = false;
                            }
                            else
                            {
                                m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[iFirstColumnIndex];
                                m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                                m_bBillPaymentGridInLastRowAndLastColumn = true;
                            }
                        }

                        // Row 0 also re-selects its row and returns early.
                        m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Selected = true;
                        return functionReturnValue;
                    }
                    else
                    {
                        // On rows below 0, a checked row on its last column stays put. Every other
                        // cell is sent to the same row's pay column. The move to the previous row
                        // is not set here.
                        if (bPaySelected && (iSelectedColumn == iLastColumnIndex))
                        {
                            m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[iLastColumnIndex];
                            m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                        }
                        else
                        {
                            m_CurrentBillPaymentGridCellForTabbing = m_ctrlBillPaymentTable.m_DataGridView.Rows[iSelectedRow].Cells[iFirstColumnIndex];
                            m_ctrlBillPaymentTable.m_DataGridView.CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups is shown to the user in a message box. The method
                // then reports false, so focus is released from the grid.
                MessageBox.Show(ex.ToString());
                functionReturnValue = false;
            }

            return functionReturnValue;
        }
        /// <summary>
        /// Get next deposit list tabbing cell
        /// </summary>
        /// <param name="bForward">True for forward</param>
        /// <returns></returns>
        private bool GetNextDepositListTabbingCell(bool bForward)
        {
            bool functionReturnValue = true;

            // The grid's CurrentCell is preferred over the remembered cell when the two differ.
            // That way a cell reached by mouse or keyboard since the last Tab is the one measured.
            string LastColumnName = m_ctrlDeposit.m_DataGridViewDepositList.Columns[m_CurrentDepositListGridCellForTabbing.ColumnIndex].Name;
            int cCurColumn = m_ctrlDeposit.m_DataGridViewDepositList.CurrentCell.ColumnIndex;
            int cCurRow = m_ctrlDeposit.m_DataGridViewDepositList.CurrentCell.RowIndex;
            if (cCurColumn != m_CurrentDepositListGridCellForTabbing.ColumnIndex || cCurRow != m_CurrentDepositListGridCellForTabbing.RowIndex)
            {
                m_CurrentDepositListGridCellForTabbing = m_ctrlDeposit.m_DataGridViewDepositList.CurrentCell;
            }
            int iSelectedRow = m_CurrentDepositListGridCellForTabbing.RowIndex;
            int iSelectedColumn = m_CurrentDepositListGridCellForTabbing.ColumnIndex;
            // Both ends are taken from visible columns only. With no excluded states, any visible
            // column qualifies.
            int iLastColumnIndex = m_ctrlDeposit.m_DataGridViewDepositList.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None).Index;
            int iFirstColumnIndex = m_ctrlDeposit.m_DataGridViewDepositList.Columns.GetFirstColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None).Index;
            if (bForward)
            {
                // Forward tabbing leaves only from the last visible column of the last row. It
                // also clears m_bDepositListGridInLastRowAndLastColumn, so a later backward exit
                // again needs two presses.
                if (m_ctrlDeposit.m_DataGridViewDepositList.Rows.Count - 1 == iSelectedRow)
                {
                    if (iSelectedColumn == iLastColumnIndex)
                    {
                        m_bDepositListGridInLastRowAndLastColumn = false;
                        m_CurrentDepositListGridCellForTabbing = null;
                        functionReturnValue = false;
                        m_ctrlDeposit.m_DataGridViewDepositList.CurrentCell = m_CurrentDepositListGridCellForTabbing;
                    }

                    // The last row stays selected whether or not focus leaves.
                    m_ctrlDeposit.m_DataGridViewDepositList.Rows[iSelectedRow].Selected = true;
                }

            }
            else
            {
                // Backward exit works as in the expenses grid. At row 0's first visible column,
                // the first Shift+Tab only sets m_bDepositListGridInLastRowAndLastColumn, and the
                // second clears it and returns false.
                if (iSelectedRow == 0)
                {
                    if (iSelectedColumn == iFirstColumnIndex)
                    {
                        if (m_bDepositListGridInLastRowAndLastColumn)
                        {
                            m_bDepositListGridInLastRowAndLastColumn = false;
                            m_CurrentDepositListGridCellForTabbing = null;
                            functionReturnValue = false;
                            m_ctrlDeposit.m_DataGridViewDepositList.CurrentCell = m_CurrentDepositListGridCellForTabbing;
                        }
                        else
                        {
                            m_bDepositListGridInLastRowAndLastColumn = true;
                        }
                    }
                }
            }

            return functionReturnValue;
        }
        /// <summary>
        /// Get next deposit open invoices tabbing cell
        /// </summary>
        /// <param name="bForward">True for forward</param>
        /// <returns></returns>
        private bool GetNextDepositOpenInvoicesTabbingCell(bool bForward)
        {
            bool functionReturnValue = true;

            // A null cell means HandleGridTabbing found no rows, so Tab passes over this grid.
            if (m_CurrentDepositOpenInvoiceGridCellForTabbing == null)
            {
                return false;
            }

            string LastColumnName = m_ctrlDeposit.m_DataGridViewOpenInvoices.Columns[m_CurrentDepositOpenInvoiceGridCellForTabbing.ColumnIndex].Name;
            int iSelectedRow = m_CurrentDepositOpenInvoiceGridCellForTabbing.RowIndex;
            int iSelectedColumn = m_CurrentDepositOpenInvoiceGridCellForTabbing.ColumnIndex;
            int iLastColumnIndex = m_ctrlDeposit.m_DataGridViewOpenInvoices.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None).Index;
            int iFirstColumnIndex = m_ctrlDeposit.m_DataGridViewOpenInvoices.Columns.GetFirstColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None).Index;
            // A single-row grid lets Shift+Tab leave on the first press instead of the usual two.
            bool bOnlyOneRow = m_ctrlDeposit.m_DataGridViewOpenInvoices.Rows.Count == 1;
            if (bForward)
            {
                // Forward Tab walks row by row through the first visible column and leaves from
                // the last row in any column. For example, with 3 rows, Tab from row 0 goes to row
                // 1's first column, and Tab from row 2 returns false with no current cell.
                if (m_ctrlDeposit.m_DataGridViewOpenInvoices.Rows.Count - 1 == iSelectedRow)
                {
                    m_bDepositOpenInvoicesGridInLastRowAndLastColumn = false;
                    m_CurrentDepositOpenInvoiceGridCellForTabbing = null;
                    functionReturnValue = false;
                    m_ctrlDeposit.m_DataGridViewOpenInvoices.CurrentCell = m_CurrentDepositOpenInvoiceGridCellForTabbing;
                }
                else
                {
                    m_CurrentDepositOpenInvoiceGridCellForTabbing = m_ctrlDeposit.m_DataGridViewOpenInvoices.Rows[iSelectedRow + 1].Cells[iFirstColumnIndex];
                    m_ctrlDeposit.m_DataGridViewOpenInvoices.CurrentCell = m_CurrentDepositOpenInvoiceGridCellForTabbing;
                }
            }
            else
            {
                // Shift+Tab from row 0's first column leaves at once when there is only one row.
                // Otherwise the first press sets m_bDepositOpenInvoicesGridInLastRowAndLastColumn
                // and returns true, and the second press leaves.
                if (iSelectedRow == 0)
                {
                    if (iSelectedColumn == iFirstColumnIndex)
                    {
                        if (bOnlyOneRow || m_bDepositOpenInvoicesGridInLastRowAndLastColumn)
                        {
                            m_bDepositOpenInvoicesGridInLastRowAndLastColumn = false;
                            m_CurrentDepositOpenInvoiceGridCellForTabbing = null;
                            functionReturnValue = false;
                            m_ctrlDeposit.m_DataGridViewOpenInvoices.CurrentCell = m_CurrentDepositOpenInvoiceGridCellForTabbing;
                        }
                        else
                        {
                            m_bDepositOpenInvoicesGridInLastRowAndLastColumn = true;
                        }
                    }
                    else
                    {
                        // From any other column of row 0, Shift+Tab first returns to that row's
                        // first visible column.
                        m_CurrentDepositOpenInvoiceGridCellForTabbing = m_ctrlDeposit.m_DataGridViewOpenInvoices.Rows[iSelectedRow].Cells[iFirstColumnIndex];
                        m_ctrlDeposit.m_DataGridViewOpenInvoices.CurrentCell = m_CurrentDepositOpenInvoiceGridCellForTabbing;
                    }
                }
                else
                {
                    // Below row 0, Shift+Tab moves up one row to its first visible column. For
                    // example, from row 2 it goes to row 1's first column.
                    m_CurrentDepositOpenInvoiceGridCellForTabbing = m_ctrlDeposit.m_DataGridViewOpenInvoices.Rows[iSelectedRow - 1].Cells[iFirstColumnIndex];
                    m_ctrlDeposit.m_DataGridViewOpenInvoices.CurrentCell = m_CurrentDepositOpenInvoiceGridCellForTabbing;
                }
            }

            return functionReturnValue;
        }
        /// <summary>
        /// Get next deposit undeposited funds tabbing cell
        /// </summary>
        /// <param name="bForward">True for forward</param>
        /// <returns></returns>
        private bool GetNextDepositUndepositedFundsTabbingCell(bool bForward)
        {
            bool functionReturnValue = true;

            // A null cell means the grid had no rows when it was entered, so focus moves on.
            if (m_CurrentDepositUndepositedFundsGridCellForTabbing == null)
            {
                return false;
            }

            string LastColumnName = m_ctrlDeposit.m_DataGridViewUndepositedFunds.Columns[m_CurrentDepositUndepositedFundsGridCellForTabbing.ColumnIndex].Name;
            int iSelectedRow = m_CurrentDepositUndepositedFundsGridCellForTabbing.RowIndex;
            int iSelectedColumn = m_CurrentDepositUndepositedFundsGridCellForTabbing.ColumnIndex;
            int iLastColumnIndex = m_ctrlDeposit.m_DataGridViewUndepositedFunds.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None).Index;
            int iFirstColumnIndex = m_ctrlDeposit.m_DataGridViewUndepositedFunds.Columns.GetFirstColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None).Index;
            bool bOnlyOneRow = m_ctrlDeposit.m_DataGridViewUndepositedFunds.Rows.Count == 1;
            // This is the same row-by-row walk as the open invoices grid, with its own flag
            // m_bDepositUndepositedFundsGridInLastRowAndLastColumn. Forward Tab steps to the next
            // row's first visible column and leaves from the last row.
            if (bForward)
            {
                if (m_ctrlDeposit.m_DataGridViewUndepositedFunds.Rows.Count - 1 == iSelectedRow)
                {
                    m_bDepositUndepositedFundsGridInLastRowAndLastColumn = false;
                    m_CurrentDepositUndepositedFundsGridCellForTabbing = null;
                    functionReturnValue = false;
                    m_ctrlDeposit.m_DataGridViewUndepositedFunds.CurrentCell = m_CurrentDepositUndepositedFundsGridCellForTabbing;
                }
                else
                {
                    m_CurrentDepositUndepositedFundsGridCellForTabbing = m_ctrlDeposit.m_DataGridViewUndepositedFunds.Rows[iSelectedRow + 1].Cells[iFirstColumnIndex];
                    m_ctrlDeposit.m_DataGridViewUndepositedFunds.CurrentCell = m_CurrentDepositUndepositedFundsGridCellForTabbing;
                }
            }
            else
            {
                // Backward exit from row 0's first column takes one press with a single row and
                // two presses otherwise. Other columns of row 0 go to its first column, and lower
                // rows go to the previous row.
                if (iSelectedRow == 0)
                {
                    if (iSelectedColumn == iFirstColumnIndex)
                    {
                        if (bOnlyOneRow || m_bDepositUndepositedFundsGridInLastRowAndLastColumn)
                        {
                            m_bDepositUndepositedFundsGridInLastRowAndLastColumn = false;
                            m_CurrentDepositUndepositedFundsGridCellForTabbing = null;
                            functionReturnValue = false;
                            m_ctrlDeposit.m_DataGridViewUndepositedFunds.CurrentCell = m_CurrentDepositUndepositedFundsGridCellForTabbing;
                        }
                        else
                        {
                            m_bDepositUndepositedFundsGridInLastRowAndLastColumn = true;
                        }
                    }
                    else
                    {
                        m_CurrentDepositUndepositedFundsGridCellForTabbing = m_ctrlDeposit.m_DataGridViewUndepositedFunds.Rows[iSelectedRow].Cells[iFirstColumnIndex];
                        m_ctrlDeposit.m_DataGridViewUndepositedFunds.CurrentCell = m_CurrentDepositUndepositedFundsGridCellForTabbing;
                    }
                }
                else
                {
                    m_CurrentDepositUndepositedFundsGridCellForTabbing = m_ctrlDeposit.m_DataGridViewUndepositedFunds.Rows[iSelectedRow - 1].Cells[iFirstColumnIndex];
                    m_ctrlDeposit.m_DataGridViewUndepositedFunds.CurrentCell = m_CurrentDepositUndepositedFundsGridCellForTabbing;
                }
            }

            return functionReturnValue;
        }
        /// <summary>
        /// Update current control for tabbing
        /// </summary>
        /// <param name="ctrl"></param>
        private void UpdateCurrentControlForTabbing(Control ctrl)
        {
            // The control list returned by GetCurrentPanelsControlList is told to take ctrl as its
            // current control.
            GetCurrentPanelsControlList().SetCurrentControl(ctrl);
        }

        /// <summary>
        /// Set current grid for tabbing
        /// </summary>
        private void SetCurrentGridForTabbing()
        {
            // The name comes from GetCurrentPaneName, which has already folded several pane types
            // into the expense and deposit names tested here.
            string CurrentPaneName = GetCurrentPaneName();

            // Both the summary and the details form of the expense pane tab through the expenses
            // grid.
            if (CurrentPaneName.Equals(Resource.StrExpense) || CurrentPaneName.Equals(Resource.StrExpenseDetails))
            {
                m_bCurrentTabbingGrid = CurrentGridForTabbing.SimpleTxnGrid;
            }
            else if (CurrentPaneName.Equals(Resource.StrPayQBBill))
            {
                m_bCurrentTabbingGrid = CurrentGridForTabbing.BillPaymentGrid;
            }
            else if (CurrentPaneName.Equals(Resource.StrDeposit))
            {
                m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositListGrid;
            }
            else if (CurrentPaneName.Equals(Resource.StrDepositWithLinkableTransactions))
            {
                // When the deposit pane shows linkable transactions, three grids are candidates.
                // The one holding the deposit control's ActiveControl is chosen.
                Control ChildContainerActiveControl = m_ctrlDeposit.ActiveControl;
                if (ChildContainerActiveControl.Equals(m_ctrlDeposit.m_DataGridViewOpenInvoices))
                {
                    m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositOpenInvoicesGrid;
                    return;
                }
                else if (ChildContainerActiveControl.Equals(m_ctrlDeposit.m_DataGridViewUndepositedFunds))
                {
                    m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositUndepositedFundsGrid;
                    return;
                }
                else if (ChildContainerActiveControl.Equals(m_ctrlDeposit.m_DataGridViewDepositList))
                {
                    m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositListGrid;
                    return;
                }
                else
                {
                    // Going two levels up reaches the grid when the active control is a cell's
                    // editing control, since DataGridView hosts it inside its own editing panel.
                    Control ParentContainerActiveControl = ChildContainerActiveControl.Parent.Parent;
                    if (ParentContainerActiveControl.Equals(m_ctrlDeposit.m_DataGridViewOpenInvoices))
                    {
                        m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositOpenInvoicesGrid;
                        return;
                    }
                    else if (ParentContainerActiveControl.Equals(m_ctrlDeposit.m_DataGridViewUndepositedFunds))
                    {
                        m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositUndepositedFundsGrid;
                        return;
                    }
                    else if (ParentContainerActiveControl.Equals(m_ctrlDeposit.m_DataGridViewDepositList))
                    {
                        m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositListGrid;
                        return;
                    }
                    else
                    {
                        // An active control that is in none of the three grids clears the choice.
                        // Pane names matching no branch here, such as the credit card ones, leave
                        // m_bCurrentTabbingGrid at its previous value.
                        m_bCurrentTabbingGrid = CurrentGridForTabbing.None;
                    }
                }
            }
        }

        /// <summary>
        /// Get current grid for tabbing
        /// </summary>
        /// <returns></returns>
        private Control GetCurrentGridForTabbing()
        {
            Control gridCtrl = null;
            // Maps the chosen grid back to its control. None, or any unlisted value, gives null.
            switch (m_bCurrentTabbingGrid)
            {
                case CurrentGridForTabbing.BillPaymentGrid:
                    gridCtrl = m_ctrlBillPaymentTable.m_DataGridView;
                    break;
                case CurrentGridForTabbing.DepositListGrid:
                    gridCtrl = m_ctrlDeposit.m_DataGridViewDepositList;
                    break;
                case CurrentGridForTabbing.DepositOpenInvoicesGrid:
                    gridCtrl = m_ctrlDeposit.m_DataGridViewOpenInvoices;
                    break;
                case CurrentGridForTabbing.DepositUndepositedFundsGrid:
                    gridCtrl = m_ctrlDeposit.m_DataGridViewUndepositedFunds;
                    break;
                case CurrentGridForTabbing.SimpleTxnGrid:
                    gridCtrl = m_ctrlSimpleTransaction.m_DataGridViewExpenses;
                    break;
                default:
                    break;
            }
            return gridCtrl;
        }

        /// <summary>
        /// Check whether a control is a grid
        /// </summary>
        /// <param name="ctrl">Tested control</param>
        /// <returns></returns>
        private bool InGrid(Control ctrl)
        {
            // Besides answering the question, a match also switches m_bCurrentTabbingGrid to that
            // grid, which changes what HandleGridTabbing acts on next. A null or non-grid control
            // returns false and leaves the choice unchanged.
            bool bInGrid = false;
            if (ctrl != null)
            {
                if (ctrl.Equals(m_ctrlSimpleTransaction.m_DataGridViewExpenses))
                {
                    m_bCurrentTabbingGrid = CurrentGridForTabbing.SimpleTxnGrid;
                    bInGrid = true;
                }
                else if (ctrl.Equals(m_ctrlBillPaymentTable.m_DataGridView))
                {
                    m_bCurrentTabbingGrid = CurrentGridForTabbing.BillPaymentGrid;
                    bInGrid = true;
                }
                else if (ctrl.Equals(m_ctrlDeposit.m_DataGridViewDepositList))
                {
                    m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositListGrid;
                    bInGrid = true;
                }
                else if (ctrl.Equals(m_ctrlDeposit.m_DataGridViewOpenInvoices))
                {
                    m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositOpenInvoicesGrid;
                    bInGrid = true;
                }
                else if (ctrl.Equals(m_ctrlDeposit.m_DataGridViewUndepositedFunds))
                {
                    m_bCurrentTabbingGrid = CurrentGridForTabbing.DepositUndepositedFundsGrid;
                    bInGrid = true;
                }
            }
            return bInGrid;
        }

        /// <summary>
        /// Get first form control that visible and enabled
        /// </summary>
        /// <param name="bForward"></param>
        /// <param name="controlsList"></param>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private Control GetFirstFormCtrlEnabledAndVisible(bool bForward, ListOfControls controlsList, Control ctrl)
        {
            // The start control itself is never returned unless the list leads back to it. The
            // loop skips every control that is hidden or disabled, so only a control that is
            // both visible and enabled ends the search; when the walk comes round to a control
            // it has passed, no such control is in the list and null is returned.
            System.Collections.Generic.List<Control> passed = new System.Collections.Generic.List<Control>();
            // For example, with the list A, B, C, starting from A with B disabled, forward search
            // skips B and returns C. If all three are hidden, the walk passes B, C and A, and
            // returns null on meeting B again.
            if (bForward)
            {
                do
                {
                    ctrl = controlsList.GetNext(ctrl);
                    if (passed.Contains(ctrl))
                        return null;
                    passed.Add(ctrl);
                } while (!(ctrl.Visible) || !(ctrl.Enabled));
                return ctrl;
            }
            else
            {
                // The backward search mirrors the forward one through GetPrevious, with the same
                // record of passed controls deciding when to give up.
                do
                {
                    ctrl = controlsList.GetPrevious(ctrl);
                    if (passed.Contains(ctrl))
                        return null;
                    passed.Add(ctrl);
                } while (!(ctrl.Visible) || !(ctrl.Enabled));
                return ctrl;
            }
        }

        /// <summary>
        /// Get current pane name
        /// </summary>
        /// <returns></returns>
        private string GetCurrentPaneName()
        {
            // The right-hand pane type from the master controller is refined by which parts of the
            // pane are visible, giving the names that SetCurrentGridForTabbing tests.
            string CurrentPaneName = m_MasterController.GetCurrentRHSPaneType();
            // All four of these pane types share the simple transaction control. They become
            // StrExpenseDetails when its HideDetailsLink is visible and StrExpense otherwise.
            if (CurrentPaneName.Equals(Resource.StrExpense) ||
                CurrentPaneName.Equals(Resource.StrRecognizedTransactionMoneyOut) ||
                CurrentPaneName.Equals(Resource.StrJournalMoneyIn) ||
                CurrentPaneName.Equals(Resource.StrJournalMoneyOut))
            {
                if (m_ctrlSimpleTransaction.HideDetailsLink.Visible)
                {
                    return Resource.StrExpenseDetails;
                }
                else
                {
                    return Resource.StrExpense;
                }
            }
            else if (CurrentPaneName.Equals(Resource.StrDeposit))
            {
                // A deposit pane counts as the linkable form only while its linkable-transactions
                // tab control is visible. Otherwise control falls through to return the plain
                // StrDeposit.
                if (m_ctrlDeposit.m_TabControlLinkableTransactions.Visible)
                {
                    return Resource.StrDepositWithLinkableTransactions;
                }
            }
            else if (CurrentPaneName.Equals(Resource.StrRecognizedTransactionMoneyIn))
            {
                // A recognized money-in pane is always treated as a deposit with linkable
                // transactions, whatever is visible.
                return Resource.StrDepositWithLinkableTransactions;
            }
            else if (CurrentPaneName.Equals(Resource.StrCreditCardCredit))
            {
                // A credit card credit pane becomes its details name only when HideDetailsLink is
                // visible. Otherwise it falls through and the raw pane type is returned.
                if (m_ctrlSimpleTransaction.HideDetailsLink.Visible)
                {
                    return Resource.StrCreditCardCreditDetails;
                }
            }
            else if (CurrentPaneName.Equals(Resource.StrRecognizedTransactionCCCredit))
            {
                // The recognized credit card credit pane always maps to the credit details name.
                return Resource.StrCreditCardCreditDetails;
            }
            else if (CurrentPaneName.Equals(Resource.StrCreditCardCharge))
            {
                // This is the same details rule, applied to credit card charges.
                if (m_ctrlSimpleTransaction.HideDetailsLink.Visible)
                {
                    return Resource.StrCreditCardChargeDetails;
                }
            }
            else if (CurrentPaneName.Equals(Resource.StrRecognizedTransactionCCCharge))
            {
                return Resource.StrCreditCardChargeDetails;
            }

            // Pane types with no mapping, and the cases that fell through above, come back
            // unchanged.
            return CurrentPaneName;
        }
    }
}
