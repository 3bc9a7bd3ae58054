using FenriVex.Shared.Resources;
using System;
using System.Linq;
using System.Drawing;
using OLBAliasesMgmt;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Win32;
using OLBUICustomControlLibrary;
using System.Resources;

namespace PelsaLin
{   
    public partial class UICtrl_PelsaLin : UserControl
    {
        #region Layout Related

        private void RestoreLayoutLHS()
        {
            //------------------------------------------------------------------
            // Restore Column Sizes
            //------------------------------------------------------------------
            ((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Columns[UIData.GetDownloadedPayeeDateColumnName()].Width = Properties.Settings.Default.DlgMainLHSGridColumnSizesDate;
            ((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Columns[UIData.strLHSDataColumnNameStatus].Width = Properties.Settings.Default.DlgMainLHSGridColumnSizesStatus;
            ((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Columns[UIData.GetDownloadedPayeeNumberColumnName()].Width = Properties.Settings.Default.DlgMainLHSGridColumnSizesNumber;
            ((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Columns[UIData.GetDownloadedPayeeDescriptionColumnName()].Width = Properties.Settings.Default.DlgMainLHSGridColumnSizesDescription;
            ((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Columns[UIData.strLHSDataColumnNamePayment].Width = Properties.Settings.Default.DlgMainLHSGridColumnSizesPayment;
            ((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Columns[UIData.strLHSDataColumnNameDeposit].Width = Properties.Settings.Default.DlgMainLHSGridColumnSizesDeposit;

            //------------------------------------------------------------------
            // Restore Sort Column
            //------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainLHSGridSortedColumn != null)
            {
                String strSortColumn = Properties.Settings.Default.DlgMainLHSGridSortedColumn;
                if (((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Columns.Contains(strSortColumn))
                {
                    DataGridViewColumn oDataGridViewColumn = ((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Columns[strSortColumn];
                    if (Properties.Settings.Default.DlgMainLHSGridSortOrder.Equals(ListSortDirection.Descending))
                    {
                        ((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Descending);
                    }
                    else
                    {
                        ((DataGridView)m_ctrlDownloadedTransactions.m_DataGridView).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Ascending);
                    }
                }
            }

            //------------------------------------------------------------------
            // Restore Visibility
            //------------------------------------------------------------------

            RestoreView(Properties.Settings.Default.DlgMainLHSShowMatched, Properties.Settings.Default.DlgMainLHSShowRenamed);
        }
  
        private void RestoreLayoutMainUI()
        {
            RestoreLayoutShowOptions();

            //----------------------------------------------------------------------
            // Restore Splitter Position
            //----------------------------------------------------------------------
            m_MainSplitContainer.SplitterDistance = Properties.Settings.Default.DlgMainSplitterDistance;
        }
       
        public void RestoreLayoutShowOptions()
        {
            if (Properties.Settings.Default.DlgMainRHSShowOptions)
            {
                m_MasterController.SetOptionsToShown();
            }
            else
            {
                m_MasterController.SetOptionsToHidden();
            }
        }

        public void HideShowOptions()
        {
            m_MasterController.SetOptionsToHidden();
        }

        public void RestoreLayoutRHSExpenses()
        {
            //--------------------------------------------------------------------------
            // Restore RHS Simple Transaction Expenses Grid Column Widths
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSSimpleTransactionGridColumnSizes != null)
            {
                foreach (DataGridViewColumn oDataGridViewColumn in ((DataGridView)m_ctrlSimpleTransaction.m_DataGridViewExpenses).Columns)
                {
                    oDataGridViewColumn.Width = (int)Properties.Settings.Default.DlgMainRHSSimpleTransactionGridColumnSizes[oDataGridViewColumn.Name.ToString()];
                }
            }

            //--------------------------------------------------------------------------
            // Restore RHS Simple Transaction Expenses Split Visibility
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSSimpleTransactionShowSplit)
            {
                m_ctrlSimpleTransaction.HideDetailsGrid();
            }
            else
            {
                m_ctrlSimpleTransaction.ShowDetailsGrid();
            }
        }

        public void RestoreLayoutRHSDeposit()
        {
            //--------------------------------------------------------------------------
            // Restore RHS Money In Deposit List Grid Column Widths
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSMoneyInDepositListGridColumnSizes != null)
            {
                foreach (DataGridViewColumn oDataGridViewColumn in ((DataGridView)m_ctrlDeposit.m_DataGridViewDepositList).Columns)
                {
                    oDataGridViewColumn.Width = (int)Properties.Settings.Default.DlgMainRHSMoneyInDepositListGridColumnSizes[oDataGridViewColumn.Name.ToString()];
                }
            }

            //--------------------------------------------------------------------------
            // Restore RHS Money In Deposit OpenInvoices Grid Sort Column
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridSortedColumn != null)
            {
                String strSortColumn = Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridSortedColumn;
                if (((DataGridView)m_ctrlDeposit.m_DataGridViewOpenInvoices).Columns.Contains(strSortColumn))
                {
                    DataGridViewColumn oDataGridViewColumn = ((DataGridView)m_ctrlDeposit.m_DataGridViewOpenInvoices).Columns[strSortColumn];
                    if (Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridSortOrder.Equals(ListSortDirection.Descending))
                    {
                        ((DataGridView)m_ctrlDeposit.m_DataGridViewOpenInvoices).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Descending);
                    }
                    else
                    {
                        ((DataGridView)m_ctrlDeposit.m_DataGridViewOpenInvoices).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Ascending);
                    }
                }
            }

            //--------------------------------------------------------------------------
            // Restore RHS Money In Deposit OpenInvoices Grid Columns Width
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridColumnSizes != null)
            {
                foreach (DataGridViewColumn oDataGridViewColumn in ((DataGridView)m_ctrlDeposit.m_DataGridViewOpenInvoices).Columns)
                {
                    oDataGridViewColumn.Width = (int)Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridColumnSizes[oDataGridViewColumn.Name.ToString()];
                }
            }

            //--------------------------------------------------------------------------
            // Restore RHS Money In Deposit UndepositedFunds Grid Sort Column
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridSortedColumn != null)
            {
                String strSortColumn = Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridSortedColumn;
                if (((DataGridView)m_ctrlDeposit.m_DataGridViewUndepositedFunds).Columns.Contains(strSortColumn))
                {
                    DataGridViewColumn oDataGridViewColumn = ((DataGridView)m_ctrlDeposit.m_DataGridViewUndepositedFunds).Columns[strSortColumn];
                    if (Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridSortOrder.Equals(ListSortDirection.Descending))
                    {
                        ((DataGridView)m_ctrlDeposit.m_DataGridViewUndepositedFunds).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Descending);
                    }
                    else
                    {
                        ((DataGridView)m_ctrlDeposit.m_DataGridViewUndepositedFunds).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Ascending);
                    }
                }
            }

            //--------------------------------------------------------------------------
            // Restore RHS Money In Deposit UndepositedFunds Grid Columns Width
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridColumnSizes != null)
            {
                foreach (DataGridViewColumn oDataGridViewColumn in ((DataGridView)m_ctrlDeposit.m_DataGridViewUndepositedFunds).Columns)
                {
                    oDataGridViewColumn.Width = (int)Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridColumnSizes[oDataGridViewColumn.Name.ToString()];
                }
            }
        }

        public void RestoreLayoutRHSBillPayment()
        {
            //--------------------------------------------------------------------------
            // Restore Sort Column
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSBillPaymentTableGridSortedColumn != null)
            {
                String strSortColumn = Properties.Settings.Default.DlgMainRHSBillPaymentTableGridSortedColumn;
                if (((DataGridView)m_ctrlBillPaymentTable.m_DataGridView).Columns.Contains(strSortColumn))
                {
                    DataGridViewColumn oDataGridViewColumn = ((DataGridView)m_ctrlBillPaymentTable.m_DataGridView).Columns[strSortColumn];
                    if (Properties.Settings.Default.DlgMainRHSBillPaymentTableGridSortOrder.Equals(ListSortDirection.Descending))
                    {
                        ((DataGridView)m_ctrlBillPaymentTable.m_DataGridView).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Descending);
                    }
                    else
                    {
                        ((DataGridView)m_ctrlBillPaymentTable.m_DataGridView).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Ascending);
                    }
                }
            }

            //--------------------------------------------------------------------------
            // Restore Column Sizes
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSBillPaymentTableGridColumnSizes != null)
            {
                foreach (DataGridViewColumn oDataGridViewColumn in ((DataGridView)m_ctrlBillPaymentTable.m_DataGridView).Columns)
                {
                    oDataGridViewColumn.Width = (int)Properties.Settings.Default.DlgMainRHSBillPaymentTableGridColumnSizes[oDataGridViewColumn.Name.ToString()];
                }
            }
        }

        public void RestoreLayoutRHSManualMatch()
        {
            //--------------------------------------------------------------------------
            // Restore Sort Column
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSManualMatchGridSortedColumn != null)
            {
                String strSortColumn = Properties.Settings.Default.DlgMainRHSManualMatchGridSortedColumn;
                if (((DataGridView)m_ctrlManualMatch.m_DataGridView).Columns.Contains(strSortColumn))
                {
                    DataGridViewColumn oDataGridViewColumn = ((DataGridView)m_ctrlManualMatch.m_DataGridView).Columns[strSortColumn];
                    if (Properties.Settings.Default.DlgMainRHSManualMatchGridSortOrder.Equals(ListSortDirection.Descending))
                    {
                        ((DataGridView)m_ctrlManualMatch.m_DataGridView).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Descending);
                    }
                    else
                    {
                        ((DataGridView)m_ctrlManualMatch.m_DataGridView).Sort(oDataGridViewColumn, System.ComponentModel.ListSortDirection.Ascending);
                    }
                }
            }

            //--------------------------------------------------------------------------
            // Restore Column Sizes
            //--------------------------------------------------------------------------
            if (Properties.Settings.Default.DlgMainRHSManualMatchGridColumnSizes != null)
            {
                foreach (DataGridViewColumn oDataGridViewColumn in ((DataGridView)m_ctrlManualMatch.m_DataGridView).Columns)
                {
                    oDataGridViewColumn.Width = (int)Properties.Settings.Default.DlgMainRHSManualMatchGridColumnSizes[oDataGridViewColumn.Name.ToString()];
                }
            }
        }
        #endregion

        #region Event Handlers

        private void UICtrl_PelsaLin_KeyPress(object sender, KeyPressEventArgs e)
        {
            char chKeyPressed = e.KeyChar;
        }

        private void MatchedLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_bAddNewWorkflowInProgress)
            {
                return;
            }
            if (m_LinkShowMatched.Text == "Show")
            {
                DoShowMatchedTransactions();
            }
            else
            {
                DoHideMatchedTransactions();
            }
        }

        private void PreFillLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_bAddNewWorkflowInProgress)
            {
                return;
            }
            if (m_LinkShowRenamed.Text == "Show")
            {
                DoShowPreFilledTransactions();
            }
            else
            {
                DoHidePrefilledTransactions();
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(Color.FromArgb(156, 187, 203), 1F);
            Graphics g = panel1.CreateGraphics();
            int grpYlocationPlaces = m_LabelNumberUnMatched.Location.Y + m_LabelNumberUnMatched.Height + 10;
            g.DrawLine(pen, 10, grpYlocationPlaces, 385, grpYlocationPlaces);
            pen.Dispose();
            g.Dispose();
        }

        private void panel1_Scroll(object sender, ScrollEventArgs e)
        {
            panel1.Refresh();
        }

        private void panel2_Scroll(object sender, ScrollEventArgs e)
        {
            panel2.Refresh();
        }

        private void LinkShowOptions_MouseHover(object sender, EventArgs e)
        {
            if ((m_LinkShowOptions.Visible) && (m_LinkShowOptions.Enabled))
            {
                if (m_LinkShowOptions.Text.Equals(UIData.strShowOptionsShowMsg))
                {
                    m_ToolTipUICtrl.SetToolTip(m_LinkShowOptions, Resource.StrShowOptionsToolTip);
                }
                else
                {
                    m_ToolTipUICtrl.SetToolTip(m_LinkShowOptions, Resource.StrHideOptionsToolTip);
                }
            }
        }

        #region RHS-RECP-Expenses

        private void m_ctrlSimpleTransaction_LeaveGrid()
        {
            m_CurrentSimpleTxnGridCellForTabbing = null;
        }

        private void m_ctrlSimpleTransaction_GridCellEnter()
        {
            UpdateCurrentControlForTabbing(this.m_ctrlSimpleTransaction.m_DataGridViewExpenses);

            if (this.IsHandleCreated)
            {
                this.BeginInvoke(this.m_DoResetSimpleTxnGridCellToZeroZero);
            }
            else
            {
                try
                {
                    ResetSimpleTxnGridCellToZeroZero();
                }
                catch (Exception ex)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error(ex.ToString());
                }
            }
        }

        private void m_ctrlSimpleTransaction_EnterControlforTabbing(Control ctrl)
        {
            UpdateCurrentControlForTabbing(ctrl);
        }

        private event D_DoResetSimpleTxnGridCellToZeroZero m_DoResetSimpleTxnGridCellToZeroZero;
        private void ResetSimpleTxnGridCellToZeroZero()
        {
            if (((DataGridView)(m_ctrlSimpleTransaction.m_DataGridViewExpenses)).Rows != null)
            {
                if (m_bAddNewWorkflowJustCompleted)
                {
                    m_bAddNewWorkflowJustCompleted = false;
                    return;
                }

                DataGridViewCell DstCell = ((DataGridView)(m_ctrlSimpleTransaction.m_DataGridViewExpenses)).Rows[0].Cells[0];
                ((DataGridView)(m_ctrlSimpleTransaction.m_DataGridViewExpenses)).CurrentCell = DstCell;
                ((DataGridView)(m_ctrlSimpleTransaction.m_DataGridViewExpenses)).BeginEdit(true);
                m_CurrentSimpleTxnGridCellForTabbing = DstCell;
                if (((DataGridView)(m_ctrlSimpleTransaction.m_DataGridViewExpenses)).EditingControl != null)
                {
                    ((DataGridView)(m_ctrlSimpleTransaction.m_DataGridViewExpenses)).EditingControl.Focus();
                }
            }
        }

        #endregion

        #region RHS-RECP-MoneyInDeposit

        private void m_ctrlDeposit_DepositListEnter()
        {
            UpdateCurrentControlForTabbing(this.m_ctrlDeposit.m_DataGridViewDepositList);

            object[] oParametersZeroZero = new object[] { this.m_ctrlDeposit.m_DataGridViewDepositList, m_CurrentDepositListGridCellForTabbing };

            if (this.IsHandleCreated)
            {
                this.BeginInvoke(this.m_DoResetDepositListGridCellToZeroZero, oParametersZeroZero);
            }
            else
            {
                try
                {
                    ResetDepositListGridCellToZeroZero(this.m_ctrlDeposit.m_DataGridViewDepositList, m_CurrentDepositListGridCellForTabbing);
                }
                catch (Exception ex)
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error(ex.ToString());
                }
            }
        }

        private event D_DoResetDepositGridCellToZeroZero m_DoResetDepositListGridCellToZeroZero;
        private void ResetDepositListGridCellToZeroZero(DataGridView DGV, DataGridViewCell DGVC)
        {
            ResetGridToZeroZero(this.m_ctrlDeposit.m_DataGridViewDepositList, m_CurrentDepositListGridCellForTabbing);
        }

        private void m_ctrlDeposit_DepositListLeave()
        {
            m_CurrentDepositListGridCellForTabbing = null;
        }

        private void m_ctrlDeposit_UndepositedFundsGridEnter()
        {
            UpdateCurrentControlForTabbing(this.m_ctrlDeposit.m_DataGridViewUndepositedFunds);
            m_bDepositUndepositedFundsGridInLastRowAndLastColumn = true;
        }

        private void m_ctrlDeposit_UndepositedFundsGridLeave()
        {
        }

        private void m_ctrlDeposit_OpenInvoicesGridEnter()
        {
            UpdateCurrentControlForTabbing(this.m_ctrlDeposit.m_DataGridViewOpenInvoices);
            m_bDepositOpenInvoicesGridInLastRowAndLastColumn = true;

            object[] oParametersZeroZero = new object[2] { this.m_ctrlDeposit.m_DataGridViewOpenInvoices, m_CurrentDepositOpenInvoiceGridCellForTabbing };
        }

        private void m_ctrlDeposit_OpenInvoicesGridLeave()
        {
        }

        #endregion

        private void ResetGridToZeroZero(DataGridView DGV, DataGridViewCell DGVC)
        {
            if (DGV.Rows != null)
            {
                if (m_bAddNewWorkflowJustCompleted)
                {
                    m_bAddNewWorkflowJustCompleted = false;
                    return;
                }
                DataGridViewCell DstCell = DGV.Rows[0].Cells[0];
                DGV.Focus();
                DGVC = DstCell;
                DGV.CurrentCell = DstCell;
                DGV.BeginEdit(true);
                if (DGV.EditingControl != null)
                {
                    DGV.EditingControl.Focus();
                }
            }
        }
        #endregion

        #region RHS-RECP-BillPayments

        private void m_ctrlBillPaymentTable_BillPaymentGridEnter()
        {
            UpdateCurrentControlForTabbing(this.m_ctrlBillPaymentTable.m_DataGridView);

            if (((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows.Count > 0)
            {
                DataGridViewCell DstCell = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[0].Cells[UIData.strFirstColumnNameBillPayments];

                m_CurrentBillPaymentGridCellForTabbing = DstCell;
                ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).CurrentCell = m_CurrentBillPaymentGridCellForTabbing;

                m_bBillPaymentGridInLastRowAndLastColumn = true;
            }
        }

        private void m_ctrlBillPaymentTable_BillPaymentGridLeave()
        {
            m_CurrentBillPaymentGridCellForTabbing = null;
        }

        private event D_DoBillPaymentGridMouseClicked m_DoBillPaymentGridMouseClicked;
        private void m_ctrlBillPaymentTable_BillPaymentGridMouseCellClicked( int nRowIndex, int nColIndex )
        {
            object[] oParameters = new object[2] { nRowIndex, nColIndex };

            if ( this.IsHandleCreated )
            {
                this.BeginInvoke( this.m_DoBillPaymentGridMouseClicked, oParameters );
            }
            else
            {
                try
                {
                    DoBillPaymentGridMouseClicked( nRowIndex, nColIndex );
                }
                catch ( Exception ex )
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Error( ex.ToString() );
                }
            }
        }

        private void DoBillPaymentGridMouseClicked( int nRowIndex, int nColIndex )
        {
            try
            {
                if ( ( ( DataGridView )( m_ctrlBillPaymentTable.m_DataGridView ) ).Rows.Count > 0 )
                {
                  if (nRowIndex > -1 && nColIndex > -1 )
                  {
                      bool bRecipientRow = false;
                      if ( ( ( DataGridView )( m_ctrlBillPaymentTable.m_DataGridView ) ).Rows[nRowIndex].Cells[UIData.strFirstColumnNameBillPayments].Value == null )
                      {
                        bRecipientRow = false;
                      }
                      else
                      {
                        bRecipientRow = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nRowIndex].Cells[UIData.strFirstColumnNameBillPayments].Value.ToString() == "True";
                      }

                      if ( bRecipientRow && ( nColIndex == ( ( DataGridView )( m_ctrlBillPaymentTable.m_DataGridView ) ).Columns[UIData.strLastColumnNameBillPayments].Index ) )
                      {
                        m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nRowIndex].Cells[nColIndex];
                      }
                      else
                      {
                        m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nRowIndex].Cells[UIData.strFirstColumnNameBillPayments];
                      }

                      ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                    }
                }
            }
            catch
            {
            }
        }

        public void SetAddNewWorkflowJustCompleted( bool bAddNewWorkflowJustCompleted )
        {
            m_bAddNewWorkflowJustCompleted = bAddNewWorkflowJustCompleted;
        }

        private void m_ctrlBillPaymentTable_BillPaymentGridArrowKeyDown( bool bForward, int nRowIndex, int nColIndex )
        {
            try
            {
                if ( ( ( DataGridView )m_ctrlBillPaymentTable.m_DataGridView ).Rows.Count > 0 )
                {
                    bool bRecipientRow = false;
                    if ( ( ( DataGridView )( m_ctrlBillPaymentTable.m_DataGridView ) ).Rows[nRowIndex].Cells[UIData.strFirstColumnNameBillPayments].Value == null )
                    {
                      bRecipientRow = false;
                    }
                    else
                    {
                      bRecipientRow = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nRowIndex].Cells[UIData.strFirstColumnNameBillPayments].Value.ToString() == "True";
                    }

                    if ( bForward )
                    {
                        int nLastColIndex = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Columns[UIData.strLastColumnNameBillPayments].Index;
                        if ( nRowIndex > -1 && nColIndex > -1 )
                        {
                          if ( bRecipientRow && nColIndex != nLastColIndex )
                          {
                            m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nRowIndex].Cells[nLastColIndex];
                          }
                          else
                          {
                            int nrow = nRowIndex + 1;
                            if (nrow <= ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows.Count - 1)
                            {
                              m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nrow].Cells[UIData.strFirstColumnNameBillPayments];
                            }
                            else
                            {
                              m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nRowIndex].Cells[UIData.strFirstColumnNameBillPayments];
                            }
                          }

                          ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                        }
                    }
                    else
                    {
                        int nFirstColIndex = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Columns[UIData.strFirstColumnNameBillPayments].Index;
                        int nPrevRowIndex = nRowIndex - 1;
                        bool bPrevRecipientRow = false;
                        if (nPrevRowIndex >= 0)
                        {
                          if ( ( ( DataGridView )( m_ctrlBillPaymentTable.m_DataGridView ) ).Rows[nPrevRowIndex].Cells[UIData.strFirstColumnNameBillPayments].Value == null )
                          {
                            bPrevRecipientRow = false;
                          }
                          else
                          {
                            bPrevRecipientRow = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nPrevRowIndex].Cells[UIData.strFirstColumnNameBillPayments].Value.ToString() == "True";
                          }
                        }
                        else
                        {
                          bPrevRecipientRow = bRecipientRow;
                        }

                        if ( nRowIndex > -1 && nColIndex > -1 )
                        {
                          if ( bRecipientRow )
                          {
                            if ( nColIndex == nFirstColIndex )
                            {
                              int nrow = nRowIndex - 1;
                              if ( nrow >= 0 )
                              {
                                if ( bPrevRecipientRow )
                                {
                                  m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nrow].Cells[UIData.strLastColumnNameBillPayments];
                                }
                                else
                                {
                                  m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nrow].Cells[UIData.strFirstColumnNameBillPayments];
                                }
                              }
                              else
                              {
                                m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nRowIndex].Cells[UIData.strFirstColumnNameBillPayments];
                              }
                            }
                            else
                            {
                              m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nRowIndex].Cells[UIData.strFirstColumnNameBillPayments];
                            }
                          }
                          else
                          {
                            int nrow = nRowIndex - 1;
                            if ( nrow >= 0 )
                            {
                              if ( bPrevRecipientRow )
                              {
                                m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nrow].Cells[UIData.strLastColumnNameBillPayments];
                              }
                              else
                              {
                                m_CurrentBillPaymentGridCellForTabbing = ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).Rows[nrow].Cells[UIData.strFirstColumnNameBillPayments];
                              }
                            }
                          }

                          ((DataGridView)(m_ctrlBillPaymentTable.m_DataGridView)).CurrentCell = m_CurrentBillPaymentGridCellForTabbing;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        public void OnTextSelected()
        {
            this.m_MasterController.SetCutMenuItemEnabledState( true );
            this.m_MasterController.SetCopyMenuItemEnabledState( true );
        }

        public void OnTextUnSelected()
        {
            this.m_MasterController.SetCutMenuItemEnabledState( false );
            this.m_MasterController.SetCopyMenuItemEnabledState( false );
        }

        private void OnPastableComponentEnter()
        {
            m_MasterController.SetPasteMenuItemEnabledState( true );
        }

        private void OnPastableComponentLeave()
        {
            m_MasterController.SetPasteMenuItemEnabledState( false );
        }

      #region ManualMatch Autoscroll Helper

      /// <summary>
      /// Gets the index of the first item of the given list type view.
      /// </summary>
      /// <param name="strListType">Type of the list: Names or Accounts</param>
      /// <param name="strListTypeView">Type of the list view: 
      /// for Names: All Names or Vendors; for Accounts: All Accounts or Expenses</param>
      /// <returns>The index of the first item, or -1 if none applies.</returns>
      public int GetTopIndex( string strListType, string strListTypeView )
      {
        int idx = -1;
        if ( strListType == UIData.strAutoScrollNamesType && strListTypeView == UIData.strAutoScrollNameListTypeVendors )
        {
          idx = m_DataProvider.GetIndexOfFirstVendor(); 
        }
        if ( strListType == UIData.strAutoScrollAccountsType && strListTypeView == UIData.strAutoScrollAccountListTypeExpense )
        {
          idx = m_DataProvider.GetIndexOfFirstExpense(); 
        }
        return idx;
      }

      #endregion

      private void m_LinkShowMatched_MouseHover(object sender, System.EventArgs e)
      {
        if ((m_LinkShowMatched.Visible) && (m_LinkShowMatched.Enabled))
        {
          if (m_LinkShowMatched.Text.Equals("Show"))
          {
            m_ToolTipMatchedTxnLink.SetToolTip(m_LinkShowMatched, Resource.StrShowMatchedTxnToolTip);
          }
          else
          {
            m_ToolTipMatchedTxnLink.SetToolTip(m_LinkShowMatched, Resource.StrHideMatchedTxnToolTip);
          }
        }
      }

      private void m_LinkShowRenamed_MouseHover(object sender, System.EventArgs e)
      {
        if ((m_LinkShowRenamed.Visible) && (m_LinkShowRenamed.Enabled))
        {
          if (m_LinkShowRenamed.Text.Equals("Show"))
          {
            m_ToolTipRenamedTxnLink.SetToolTip(m_LinkShowRenamed, Resource.StrShowRenamedTxnToolTip);
          }
          else
          {
            m_ToolTipRenamedTxnLink.SetToolTip(m_LinkShowRenamed, Resource.StrHideRenamedTxnToolTip);
          }
        }
      }

      private void m_ctrlDownloadedTransactions_Enter(object sender, System.EventArgs e)
      {
        m_bTransactionAdded = false;
      }

      private void m_ctrlDownloadedTransactions_Leave(object sender, System.EventArgs e)
      {
        m_bTransactionAdded = true;
      }

      public bool GetNonPrintableCharactersDetected()
      {
        return m_MasterController.GetNonPrintableCharactersDetected();
      }

      private void ShowOLBModePreference()
      {
        try
        {
          m_MasterController.ShowOLBModePreference();
        }
        catch ( Exception ex )
        {
          MessageBox.Show( ex.ToString() );
        }
      }

      private void ChangeOLBMode_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
      {
        m_ProxyQBOLB.SendTrackingMsgInt16( (Int16)WebClient.clsWebClient.enumTrackingFeatureID.clickSETTINGS_OLBMode );
        BeginInvoke( m_FuncShowOLBModePreference );
      }

      public void SetSelectedRow( String transId )
      {
        m_ctrlDownloadedTransactions.SetSelectedRow( transId );
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose( bool disposing )
      {
        if ( disposing && ( components != null ) )
        {
          components.Dispose();
        }
        base.Dispose( disposing );
      }
    }
}
