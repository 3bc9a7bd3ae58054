/*
 * Holds the main control's handling of right-hand-side (RHS) screen switching, account and payee
 * lookups, custom panel painting, button placement and layout saving; most queries are passed
 * straight to m_MasterController. Switching RHS screens goes through the four radio handlers. They
 * do nothing while m_InitializingRightHandSide is set. When a button reports unchecked, its number
 * goes into m_PreviousRHSRadioButtonSelection, so a cancelled dirty-state prompt can put that
 * selection back. Lookups scan the DataViews from m_DataProvider's bindings and swallow any
 * exception, returning a fallback value. SaveLayout writes each grid's widths and sort state into
 * Settings.Default and then calls Save once, so the separate Save methods only change settings
 * held in memory.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;

using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using OLBDataService;
using OLBUICustomControlLibrary;

namespace PelsaLin
{
	/// <summary>
	///  This is the main user control, it holds the majority of the application GUI
	///  As well as responding to the majority of it's events.  It's also responsible
	///  for creating and maintaining an instance of the main controller.  The UIData
	///  interface is used to populate controls with data at various points during the
	///  workflow process.  
	/// </summary>
	public partial class UICtrl_PelsaLin : System.Windows.Forms.UserControl
	{
        #region Non-PInvoke private methods

        /// <summary>
        /// Used when the user picks a different RHS radio button. If the RHS is clean, or the user
        /// agrees to lose the changes, the UI is swapped and the show options are displayed. If the
        /// user declines, the radio control is set back to the stored previous selection, so the
        /// screen and its selection stay in step.
        /// </summary>
        private void HandleRHSDirtyStateWhenTogglingBetweenRHSScreens()
        {
            // IsRHSDirty is checked first, so the user is only prompted when there is something to
            // lose.
            if (IsRHSDirty())
            {
                if (DoesUserWantToContinue())
                {
                    m_MasterController.SwapUI();
                    m_MasterController.DisplayShowOptions();
                }
                else
                {
                    // m_PreviousRHSRadioButtonSelection holds 1 to 4. It is written by the radio
                    // handlers when their button reports unchecked.
                    m_ctrlTransactionOptions.SetSelection(m_PreviousRHSRadioButtonSelection);
                }
            }
            else
            {
                // There's nothing we need to do
                m_MasterController.SwapUI();
                m_MasterController.DisplayShowOptions();
            }
        }

        /// <summary>
        /// This method will be called by wpf just before the form close, if RHS is dirty
        ///  then prompt the user to so they can decide wether to continue, which will
        ///  cancel any changes on the RHS
        /// </summary>
        /// <returns>bool - false if user cancels</returns>
        public bool HandleRHSDirtyStateWhenClosingWPF()
        {
            // The dirty check and prompt come first, so that a refusal can leave the RHS as it is.
            // On both accepting paths, SwapUI runs before ResetRHSToInitialData.
            if (IsRHSDirty())
            {
                // If the user continues, the edits on the RHS are thrown away by the reset that
                // follows. They are not saved.
                if (DoesUserWantToContinue())
                {
                    // Swap the UI back cause it's about to close
                    m_MasterController.SwapUI();
                    // This resets the Right Hand Side
                    m_MasterController.ResetRHSToInitialData();

                    // Finally close the window
                    return true; 
                }
                else
                {
                    // False tells the caller not to close. No swap or reset is done on this path,
                    // so the user's RHS edits are still there.
                    return false;
                }
            }
            else
            {
                // Swap the UI back cause it's about to close
                m_MasterController.SwapUI();
                // This resets the Right Hand Side
                m_MasterController.ResetRHSToInitialData();

                // There's nothing we need to do
                return true;
            }

        }


        #endregion

        #region Events


        /// <summary>
        /// These methods respond to Right Hand Side UI transitions between
        ///  Simple expense entry, deposit entry, and manual match.
        /// </summary>
        private void transactionOptions1_Radio1ButtonChanged()
        {
            // Don't allow anything to happen while initializing the RHS
            if ( IsRHSInitializing())
                return;

            // Checked means this button has just become the selection, so the dirty-state prompt
            // runs. Unchecked means the user is leaving this button, so its number (1 here) is
            // kept as the selection to restore if the prompt is cancelled.
            if (m_ctrlTransactionOptions.IsButton1Checked())
            {
                // If any changes are made to the RHS display a prompt
                HandleRHSDirtyStateWhenTogglingBetweenRHSScreens();
            }
            else
                m_PreviousRHSRadioButtonSelection = 1;
        }
        /// <summary>
        /// Same as the button 1 handler, but for button 2. When unchecked, it stores 2 as the
        /// selection to restore.
        /// </summary>
        private void transactionOptions1_Radio2ButtonChanged()
        {
            // Don't allow anything to happen while initializing the RHS
            if (IsRHSInitializing())
                return;

            if (m_ctrlTransactionOptions.IsButton2Checked())
            {
                // If any changes are made to the RHS display a prompt
                HandleRHSDirtyStateWhenTogglingBetweenRHSScreens();
            }
            else
                m_PreviousRHSRadioButtonSelection = 2;
        }
        /// <summary>
        /// Same as the button 1 handler, but for button 3. When unchecked, it stores 3 as the
        /// selection to restore.
        /// </summary>
        private void transactionOptions1_Radio3ButtonChanged()
        {
            // Don't allow anything to happen while initializing the RHS
            if (IsRHSInitializing())
                return;

            if (m_ctrlTransactionOptions.IsButton3Checked())
            {
                // If any changes are made to the RHS display a prompt
                HandleRHSDirtyStateWhenTogglingBetweenRHSScreens();
            }
            else
                m_PreviousRHSRadioButtonSelection = 3;
        }

        /// <summary>
        /// Same as the button 1 handler, but for button 4. When unchecked, it stores 4 as the
        /// selection to restore.
        /// </summary>
        private void transactionOptions1_Radio4ButtonChanged()
        {
            // Don't allow anything to happen while initializing the RHS
            if (IsRHSInitializing())
                return;

            if (m_ctrlTransactionOptions.IsButton4Checked())
            {
                // If any changes are made to the RHS display a prompt
                HandleRHSDirtyStateWhenTogglingBetweenRHSScreens();
            }
            else
                m_PreviousRHSRadioButtonSelection = 4;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method is meant to be called when the main screen
        ///  is being closed.  Resetting the option to hide is
        ///  some times got missed when the user happened to have
        ///  a show screen selected and exited OLB.  This will
        ///  ensure that the show options are hidden so the next
        ///  launch of the app, is looking better
        /// </summary>
        public void SetOptionToDefaultState()
        {
            // Hide all the show options
            m_MasterController.SetOptionsToHidden();
        }


        public TransactionOption GetMainFormCurrentOptionSelection()
        {
            // Passed straight to the controller, which holds the current option selection.
            return m_MasterController.GetMainFormCurrentOptionSelection();
        }
        /// <summary>
        /// This method is used to determine when the dirty flag get set 
        ///  during the Initializing of the RHS screen
        /// </summary>
        /// <returns>true if the RHS is being initialized</returns>
        public bool IsRHSInitializing()
        {
            // This flag is only written through SetRHSInitilizing. While it is true, all four
            // radio handlers return at once, so changes made in code during setup never trigger
            // the dirty-state prompt.
            return m_InitializingRightHandSide;
        }

        /// <summary>
        /// This method is used to manually set the 
        ///  Initializing Flag for the RHS
        /// </summary>
        /// <param name="bInitilizing">true if wanting to Initialize</param>
        public void SetRHSInitilizing(bool bInitilizing)
        {
            // Callers must set this back to false after setup. Until they do, the user's radio
            // button clicks are ignored.
            m_InitializingRightHandSide = bInitilizing;
        }
        public string GetLastProxyError()
        {
            // Returns the controller's record of the most recent proxy failure. It does not call
            // the proxy.
            return m_MasterController.GetLastProxyError();
        }

        #endregion

        private void MatchedTxnLink_LinkClicked(object sender,LinkLabelLinkClickedEventArgs e)
        {
            // The single element is the help topic passed to the OpenHelp command.
            string[] param = new string[] { "MatchedTransactions" };
            // The array is passed by ref, so the command may replace it. Nothing reads it
            // afterwards.
            ProxyQBOLB.ExecuteQBCommand("OpenHelp", ref param);
        }

        /// <summary>
        /// This method will handle the calling of the OLB Help when the F1 key is
        ///  pressed.  UIPropertyDictionary and UIDataProvider work together to provide
        ///  a separate Help system for each FI.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void UICtrl_PelsaLin_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            // Controller looks at Current state of the GUI and calls QBContext with
            //  that information
            m_MasterController.HandleHelp();
        }

        #region ShowButtons event handlers
        private void ShowOptionsLink_Enter(object sender, System.EventArgs e)
        {
        }

        private void ShowOptionsLink_Leave(object sender, System.EventArgs e)
        {
        }

        private void AcceptAdd2QBButton_Enter(object sender, System.EventArgs e)
        {
            // Moves keyboard focus to the accept button whenever this Enter event fires.
            m_BtnAcceptAddToQB.Focus();
        }
        private void AcceptAdd2QBButton_Leave(object sender, System.EventArgs e)
        {
        }
        #endregion

        public bool IsAccountRequired()
        {
            // Passed straight to the controller, with no checks at this level.
            return m_MasterController.IsAccountRequired();
        }

		#region UIData Members

		/// <summary>
		/// Shows the institution's logo if the file exists; otherwise shows the built-in generic
		/// logo. File.Exists returns false for a null, empty or badly formed path rather than
		/// throwing, so those paths also get the generic logo.
		/// </summary>
		public void SetFILogo(string strFILogoPath)
		{
            try
            {
                // With ImageLocation, the PictureBox loads the image from the path itself. A file
                // that exists but cannot be decoded is therefore not caught here.
                if (System.IO.File.Exists(strFILogoPath))
                {
                    m_PictureBoxFILogo.ImageLocation = strFILogoPath;
                }
                else
                {
                    m_PictureBoxFILogo.Image = Resource.QBOLBC_GenericFI;
                }
            }
            catch (System.ArgumentException)
            {
                // ArgumentException and all other exceptions get the same treatment: the generic
                // logo replaces whatever was shown.
                m_PictureBoxFILogo.Image = Resource.QBOLBC_GenericFI;

            }
            catch (System.Exception)
            {
                m_PictureBoxFILogo.Image = Resource.QBOLBC_GenericFI;
            }
		}

		/// <summary>
		/// Scans the accounts DataView for the row whose long-name column matches strAccountName,
		/// after trimming leading whitespace from the cell. It returns that row's value from the
		/// column named by Resource.StrType, again trimmed. This is the same lookup GetAccountType
		/// performs. The first matching row wins.
		/// </summary>
		public string GetAccountLongNameFromBindingSource(string strAccountName)
		{
			string strAccountLongName ="";
            
			try
			{
                // The binding's DataSource is cast to DataView. Any other source type throws
                // InvalidCastException, which the catch below turns into an empty result.
                System.Data.DataView QBAccounts = (System.Data.DataView)m_DataProvider.GetQBAccountsDataBinding().DataSource;
			
				string strType = Resource.StrType;
				string strColumnName = OLBUIUtility.GetDataSourceColumnLongName();

                foreach (DataRowView row in QBAccounts)
                {
                    // The comparison is exact and case-sensitive. Only the cell's leading
                    // whitespace is removed, so trailing spaces in either string prevent a match.
                    // A null strAccountName throws here and ends with "" being returned.
                    if (strAccountName.Equals(row.Row[strColumnName].ToString().TrimStart()))
                    {
                        return (row.Row[strType].ToString().TrimStart());
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text is built and then thrown away, so every failure is silent and
                // looks the same as "not found".
                ex.ToString() ;
            }
			// Reached when no row matches, or when the scan failed. In both cases the result is
			// the empty string.
			return strAccountLongName;
		}

        /// <summary>
        /// Returns the Resource.StrType column of the first accounts row whose trimmed long name
        /// equals strAccountName exactly. It returns "" when nothing matches or when anything in
        /// the scan throws.
        /// </summary>
        public string GetAccountType(string strAccountName)
		{
			string strAccountType ="";
            
			try
			{
                System.Data.DataView QBAccounts = (System.Data.DataView)m_DataProvider.GetQBAccountsDataBinding().DataSource;
			
				string strType = Resource.StrType;
				string strColumnName = OLBUIUtility.GetDataSourceColumnLongName();

                foreach (DataRowView row in QBAccounts)
                {
                    if (strAccountName.Equals(row.Row[strColumnName].ToString().TrimStart()))
                    {
                        return (row.Row[strType].ToString().TrimStart()); 
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString() ;
            }
			return strAccountType;
		}

        /// <summary>
        /// Same lookup as GetAccountType, but against the payees DataView. For example, a payee row
        /// whose long-name cell is "  Acme" matches strPayeeName "Acme", and that row's type cell
        /// is returned with its leading spaces trimmed.
        /// </summary>
        public string GetPayeeType(string strPayeeName)
        {
            string strPayeeType = "";

            try
            {
                // A different binding from the account lookups, but it must also hold a DataView
                // with both the long-name column and the type column.
                System.Data.DataView QBPayees = (System.Data.DataView)m_DataProvider.GetQBPayeesDataBinding().DataSource;

                string strType = Resource.StrType;
                string strColumnName = OLBUIUtility.GetDataSourceColumnLongName();

                foreach (DataRowView row in QBPayees)
                {
                    if (strPayeeName.Equals(row.Row[strColumnName].ToString().TrimStart()))
                    {
                        return (row.Row[strType].ToString().TrimStart());
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return strPayeeType;
        }

        public string GetQBRetainedEarningsAccountName()
        {
            return m_MasterController.GetQBRetainedEarningsAccountName();
        }

        public string GetQBAccountNameForUncategorizedExpense()
        {
            // The controller may append the "::::CREATED" marker to the name. Everything from the
            // marker on is cut off, and the accounts binding is refreshed so the lists include the
            // account.
            string strQBAccName = m_MasterController.GetQBAccountNameForUncategorizedExpense();
            int nIndex = strQBAccName.IndexOf("::::CREATED");
            // The test is > 0, not >= 0, so a marker at the very start is left in place and causes
            // no refresh. Example: "Uncategorized Expenses::::CREATED" has the marker at index 22,
            // so Remove(22) returns "Uncategorized Expenses".
            if (nIndex > 0)
            {
                strQBAccName = strQBAccName.Remove(nIndex);
                m_DataProvider.RefreshQBAccountsDataBinding();
            }
            return strQBAccName;
        }

        public string GetQBAccountNameForUncategorizedIncome()
        {
            // Same marker handling as the expense variant. The suffix is stripped and the accounts
            // binding refreshed only when the marker appears after the first character.
            string strQBAccName = m_MasterController.GetQBAccountNameForUncategorizedIncome();
            int nIndex = strQBAccName.IndexOf("::::CREATED");
            if (nIndex > 0)
            {
                strQBAccName = strQBAccName.Remove(nIndex);
                m_DataProvider.RefreshQBAccountsDataBinding();
            }
            return strQBAccName;
        }

        public string GetQBAccountIsBalanceSheet(string strAccountName)
        {
            // Passed through unchanged. The result is a string, not a bool, so callers compare its
            // text.
            return m_MasterController.GetQBAccountIsBalanceSheet(strAccountName);
        }
        public string GetAccountSpecialType(string strAccountName)
        {
            // The UI method name and the controller method name differ, but the call is a direct
            // pass-through.
            return m_MasterController.GetQBAccountSpecialType(strAccountName);
        }

		public string GetOLBAccountName()
		{
            // Returns the QB account name of the current OLB account, as held by the controller.
            return m_MasterController.GetQBAccountName();
        }

        public string GetOLBAccountLongName()
		{
            // The controller works out the long name. This method adds no lookup of its own.
            return m_MasterController.FindQBAccountLongName();
        }
        /// <summary>
        /// Finds the accounts row whose short name ends with strMatchedTxnAccount and returns that
        /// row's trimmed long name. If none matches, or anything throws, the input comes back
        /// unchanged. The combo box Items check gates the whole scan.
        /// </summary>
        public string GetAccountLongName(string strMatchedTxnAccount)
        {
            string strAccountName = null;
            string strShortName = null;
            try
            {
                if (this.m_ctrlSimpleTransaction.m_ComboBoxAccounts.Items != null)
                {
                    System.Data.DataView QBAccounts = (System.Data.DataView)m_DataProvider.GetQBAccountsDataBinding().DataSource;

                    string strColumnName = OLBUIUtility.GetDataSourceColumnName();
                    string strColumnLongName = OLBUIUtility.GetDataSourceColumnLongName();
                    foreach (DataRowView row in QBAccounts)
                    {
                        strAccountName = row.Row[strColumnName].ToString().TrimStart();
                        // Only the first occurrence is tried. Example: name "Office Supplies" and
                        // input "Supplies" give nPos 7, and Substring(7) is "Supplies", which
                        // matches. If the first occurrence is not at the end, the substring keeps
                        // the trailing text and fails the equality test.
                        int nPos = strAccountName.IndexOf(strMatchedTxnAccount);
                        // A position of 0 or -1 (found at the start, or not found) falls through
                        // to comparing the whole name, so those cases match only on exact
                        // equality.
                        if (nPos > 0)
                        {
                            strShortName = strAccountName.Substring(nPos);
                        }
                        else
                        {
                            strShortName = strAccountName;
                        }
                        if ( strMatchedTxnAccount.Equals(strShortName) )
                        {
                            return (row.Row[strColumnLongName].ToString().TrimStart());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString() ;
            }
            // Falling back to the input lets callers display the short name when no long name can
            // be found.
            return strMatchedTxnAccount;
        }

        #endregion

        #region paint events
        /// <summary>
        /// Draws a white box with a thin outline behind the downloaded transactions grid. The box's
        /// height is the grid's bottom edge, not the panel's height. Example: grid at Y 40 with
        /// height 300 gives a 340-high box starting at (1,1).
        /// </summary>
        private void m_MainSplitContainer_Panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();

            Pen pen;
 
            pen = new Pen(Color.FromArgb(114,156,178), 1);
            
            int nTempHeight = m_ctrlDownloadedTransactions.Height;
            int nYLocation = m_ctrlDownloadedTransactions.Location.Y;
            int nTempPanelHeight = nTempHeight + nYLocation;

            // Width is Panel1.Width - 3, so with the 1-pixel offset the right edge stays inside
            // the panel and the 1-pixel pen is not clipped.
            Rectangle rectGrid = new Rectangle(1,1,m_MainSplitContainer.Panel1.Width-3,nTempPanelHeight);
        
            // The four lines trace the rectangle clockwise from the top-left corner. CloseFigure
            // then joins the end back to the start.
            gp.AddLine(rectGrid.Location.X, rectGrid.Location.Y, rectGrid.Location.X + rectGrid.Size.Width, rectGrid.Location.Y);
            gp.AddLine(rectGrid.Location.X + rectGrid.Size.Width, rectGrid.Location.Y, rectGrid.Location.X + rectGrid.Size.Width, rectGrid.Location.Y + rectGrid.Size.Height);
            gp.AddLine(rectGrid.Location.X + rectGrid.Size.Width, rectGrid.Location.Y + rectGrid.Size.Height, rectGrid.Location.X, rectGrid.Location.Y + rectGrid.Size.Height);
            gp.AddLine(rectGrid.Location.X, rectGrid.Location.Y + rectGrid.Size.Height, rectGrid.Location.X, rectGrid.Location.Y);

            gp.CloseFigure();

            // Filling before stroking keeps the outline on top of the white fill.
            g.FillPath(Brushes.White, gp);
            g.DrawPath(pen, gp);


            // The pen and the path are created on every paint, so they are disposed here to
            // release their GDI+ handles.
            pen.Dispose();
            gp.Dispose();
        }
        private void m_PanelMain_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        
            // Covers the whole panel, from (0,0) to its width and height.
            Rectangle rectBackground = new Rectangle(0, 0, m_PanelMain.Width, m_PanelMain.Height);
			Color clrTop = Color.FromArgb(154, 185, 201);
			Color clrBottom = Color.White;
			Brush linbrGroup;
			// A vertical gradient runs from the blue-grey colour at the top to white at the
			// bottom. Panel2 uses the same two colours in reverse order.
			linbrGroup = new System.Drawing.Drawing2D.LinearGradientBrush(rectBackground, clrTop, clrBottom, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            e.Graphics.FillRectangle(linbrGroup, rectBackground);

            linbrGroup.Dispose();
        }
        /// <summary>
        /// Draws a rounded rectangle with a 2-pixel border and fills it with a white-to-blue-grey
        /// vertical gradient. The shape is inset one pixel and made three pixels smaller than
        /// Panel2, so the border stays inside the panel.
        /// </summary>
        private void m_MainSplitContainer_Panel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle rectBackground = new Rectangle(1,1,m_MainSplitContainer.Panel2.Width-3, m_MainSplitContainer.Panel2.Height-3);
            Color clrTop = Color.White;
            Color clrBottom = Color.FromArgb(154,185,201);
            Brush linbrGroup = new System.Drawing.Drawing2D.LinearGradientBrush(rectBackground,clrTop,clrBottom,System.Drawing.Drawing2D.LinearGradientMode.Vertical);
			
			Graphics g = e.Graphics;
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();

			// The corner radius. Each corner arc sits in a 13 by 13 square (r * 2).
			float r = 6.5f;
			Pen pen;
 
			pen = new Pen(Color.FromArgb(156,187,203), 2);

			// The edges stop r or 2r short of each corner, and AddArc adds the curves.
			// GraphicsPath joins each segment to the next with a straight line, so the outline has
			// no gaps.
			gp.AddLine(rectBackground.Location.X + r, rectBackground.Location.Y, rectBackground.Location.X + rectBackground.Size.Width - r * 2, rectBackground.Location.Y);
			// GDI+ measures angles clockwise from the positive x axis. The arcs start at 270, 0,
			// 90 and 180 degrees and each sweeps 90, giving the top-right, bottom-right,
			// bottom-left and top-left corners in order.
			gp.AddArc(rectBackground.Location.X + rectBackground.Size.Width - r * 2, rectBackground.Location.Y, r * 2, r * 2, 270, 90);
			gp.AddLine(rectBackground.Location.X + rectBackground.Size.Width, rectBackground.Location.Y + r, rectBackground.Location.X + rectBackground.Size.Width, rectBackground.Location.Y + rectBackground.Size.Height - r * 2);     
 
			gp.AddArc(rectBackground.Location.X + rectBackground.Size.Width - r * 2, rectBackground.Location.Y + rectBackground.Size.Height - r * 2, r * 2, r * 2, 0, 90);
			gp.AddLine(rectBackground.Location.X + rectBackground.Size.Width - r * 2, rectBackground.Location.Y + rectBackground.Size.Height, rectBackground.Location.X + r, rectBackground.Location.Y + rectBackground.Size.Height);
			gp.AddArc(rectBackground.Location.X, rectBackground.Location.Y + rectBackground.Size.Height - r * 2, r * 2, r * 2, 90, 90);
			gp.AddLine(rectBackground.Location.X, rectBackground.Location.Y + rectBackground.Size.Height - r * 2, rectBackground.Location.X, rectBackground.Location.Y + r);
			gp.AddArc(rectBackground.Location.X, rectBackground.Location.Y, r * 2, r * 2, 180, 90);

			gp.CloseFigure();

			// The border is drawn before the fill, so the gradient paints over the inner half of
			// the 2-pixel stroke.
			g.DrawPath(pen, gp);

			g.FillPath(linbrGroup, gp);

			// The pen, the path and the gradient brush are created on every paint and are all
			// disposed here.
			pen.Dispose();
			gp.Dispose();
			linbrGroup.Dispose();
        }

        #endregion

        #region scroll and resize events
        private void m_MainSplitContainer_Panel1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Refresh repaints at once, so the hand-drawn outline is redrawn for the new scroll
            // position instead of being left as smeared pixels.
            m_MainSplitContainer.Panel1.Refresh();
        }
        
        private void m_MainSplitContainer_Panel2_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Same immediate repaint as Panel1, so the rounded gradient border follows the scroll
            // position.
            m_MainSplitContainer.Panel2.Refresh();
        }
        
        /// <summary>
        /// This refreshes panel1 and the left hand panel when it is resized.
        /// </summary>
        /// <remarks>This also redraws the outline around the grid</remarks>
        private void m_MainSplitContainer_Panel1_Resize(object sender, System.EventArgs e)
        {      
            // The outline depends on Panel1's width, so both panels repaint as soon as the size
            // changes.
            panel1.Refresh();
            m_MainSplitContainer.Panel1.Refresh();
        }
        
        /// <summary>
        /// This adjust the panels size when it is resized
        /// </summary>
        private void m_MainSplitContainer_Panel2_Resize(object sender, System.EventArgs e)
        {
            // Panel2's new size is copied, but the bill payment table keeps its own height. Only
            // the width follows the panel. Example: Panel2 at 500x400 and the table 250 high give
            // a table of 500x250.
            Size newPanelSize = m_MainSplitContainer.Panel2.Size;
            newPanelSize.Height = m_ctrlBillPaymentTable.Height;
            m_ctrlBillPaymentTable.Size = newPanelSize;
            
            m_MainSplitContainer.Panel2.Refresh();
        }

        /// <summary>
        /// This is a call back for RHS control panels/viewable parts to tell
        ///  the parent control to move the RHS buttons if the viewable control is
        ///  sized differently.
        /// </summary>
        public void MoveRHSButtons()
        {
            Size panelSize = GetCurrentEnabledPanelSize();

            Point Location = GetCurrentEnabledPanelLocation();

            int nYLocation = panelSize.Height + Location.Y + 10;
            
            // Point is a value type, so reusing it for the second button does not move the first
            // one.
            Point buttonLocation = new Point();
            buttonLocation.Y = nYLocation;
            buttonLocation.X = m_BtnAcceptAddToQB.Location.X;
            m_BtnAcceptAddToQB.Location = buttonLocation;

            buttonLocation.Y = nYLocation;
            buttonLocation.X = m_BtnNotAMatch.Location.X;
            m_BtnNotAMatch.Location = buttonLocation;
        }

        /// <summary>
        /// The first visible control in a fixed order gives the size. If none is visible, the
        /// deposit control's size is used.
        /// </summary>
        private Size GetCurrentEnabledPanelSize()
        {
            Size Size;
            // This order must stay the same as the one in GetCurrentEnabledPanelLocation.
            // Otherwise, when two controls are visible together, the size and location could come
            // from different controls.
            if (m_ctrlSimpleTransaction.Visible)
                Size = this.m_ctrlSimpleTransaction.Size;
            else if (m_ctrlDeposit.Visible)
                Size = this.m_ctrlDeposit.Size;
            else if (m_ctrlBillPaymentTable.Visible)
                Size = this.m_ctrlBillPaymentTable.Size;
            else if (m_ctrlManualMatch.Visible)
                Size = this.m_ctrlManualMatch.Size;
            else if (m_ctrlCCPaymentTransaction.Visible)
                Size = this.m_ctrlCCPaymentTransaction.Size;
            else if (m_ctrlMatchedTransaction.Visible) //Matched Transactions Table
                Size = this.m_ctrlMatchedTransaction.Size;
            else // We should only get here if the RHS is close to being redrawn with another screen
                Size = this.m_ctrlDeposit.Size;

            return Size;
        }
        /// <summary>
        /// Same order and fallback as GetCurrentEnabledPanelSize, returning the Location of that
        /// control instead of its Size.
        /// </summary>
        private Point GetCurrentEnabledPanelLocation()
        {
            Point Location;
            if (m_ctrlSimpleTransaction.Visible)
                Location = this.m_ctrlSimpleTransaction.Location;
            else if (m_ctrlDeposit.Visible)
                Location = this.m_ctrlDeposit.Location;
            else if (m_ctrlBillPaymentTable.Visible)
                Location = this.m_ctrlBillPaymentTable.Location;
            else if (m_ctrlManualMatch.Visible)
                Location = this.m_ctrlManualMatch.Location;
            else if (m_ctrlCCPaymentTransaction.Visible)
                Location = this.m_ctrlCCPaymentTransaction.Location;
            else if (m_ctrlMatchedTransaction.Visible) //Matched Transactions Table
                Location = this.m_ctrlMatchedTransaction.Location;
            else // We should only get here if the RHS is close to being redrawn with another screen
                Location = this.m_ctrlDeposit.Location;

            return Location;
        }


        #endregion
        /// <summary>
        /// Change handler for the Expnese account
        /// </summary>
        private void billPaymentTable_AccountComboBoxChanged()
        {
            // Account combo changes are routed to the same handler used for vendor changes.
            DoBillPaymentTableVendorORAccntChanged();
        }

        /// <summary>
        /// Event Handler for selection changes in the manual match grid, the master controller 
        ///  updates the UI accordingly
        /// </summary>
        private void m_ctrlManualMatch_GridSelectionChanged()
        {
            // The controller reads the new selection and updates the rest of the UI. This handler
            // adds no logic.
            m_MasterController.ManualMatchGridSelectionChanged();
        }
        private void m_ctrlManualMatch_ShowAllCheckBoxChanged()
        {
            // The controller first rebuilds the grid's contents for the new filter, and then the
            // control is repainted.
            m_MasterController.ManualMatchShowAllCheckBoxChanged();
            this.m_ctrlManualMatch.Refresh();
        }

        private void m_ctrlManualMatch_ThirtyDayCheckBoxChanged()
        {
            // Same pattern as the show-all filter: the controller updates first, then the manual
            // match control is redrawn.
            m_MasterController.ManualMatchThirtyDayCheckBoxChanged();
            this.m_ctrlManualMatch.Refresh();
        }

        #region Layout mgmt methods
        /// <summary>
        /// Each section only writes values into Settings.Default in memory. The single Save at the
        /// end is what writes them to the user-level store, so calling the public section methods
        /// alone persists nothing.
        /// </summary>
        private void SaveLayout()
        {
            //Save to settings.
            SaveLayoutGeneralLHSandRHS();
            // The LHS widths are read by column name. The grid must still have all six named
            // columns when this runs.
            SaveLayoutLHS();
            SaveLayoutRHSDeposit();
            SaveLayoutRHSExpenses();
            SaveLayoutRHSManualMatch();
            SaveLayoutRHSBillPayments();

            //After settings are changed, save to user level.
            PelsaLin.Properties.Settings.Default.Save();
        }

        public void SaveLayoutRHSBillPayments()
        {
            // The settings value starts out null until a table is first created here. Clearing it
            // before refilling means widths of columns that no longer exist are dropped.
            // Hashtable.Add throws if two columns share a name.
            if (PelsaLin.Properties.Settings.Default.DlgMainRHSBillPaymentTableGridColumnSizes == null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSBillPaymentTableGridColumnSizes = new Hashtable();
            }
            PelsaLin.Properties.Settings.Default.DlgMainRHSBillPaymentTableGridColumnSizes.Clear();

            foreach (DataGridViewColumn col in m_ctrlBillPaymentTable.m_DataGridView.Columns)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSBillPaymentTableGridColumnSizes.Add(col.Name.ToString(), col.Width);
            }
            // Sort direction and sort column are saved separately. With no sort column, the date
            // column name is stored, so a restore always has a column to sort by.
            PelsaLin.Properties.Settings.Default.DlgMainRHSBillPaymentTableGridSortOrder = m_ctrlBillPaymentTable.m_DataGridView.GetCurrentSortDirection();

            DataGridViewColumn column = m_ctrlBillPaymentTable.m_DataGridView.GetCurrentSortColumn();

            if (column != null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSBillPaymentTableGridSortedColumn = column.Name;
            }
            else
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSBillPaymentTableGridSortedColumn = UIData.strDepositBillPaymentTableColumnNameDate;
            }
        }

        public void SaveLayoutRHSManualMatch()
        {
            if (PelsaLin.Properties.Settings.Default.DlgMainRHSManualMatchGridColumnSizes == null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSManualMatchGridColumnSizes = new Hashtable();
            }
            PelsaLin.Properties.Settings.Default.DlgMainRHSManualMatchGridColumnSizes.Clear();

            // Every manual match column's width is stored under its column name, so the restore
            // can match widths to columns whatever their order.
            foreach (DataGridViewColumn col in m_ctrlManualMatch.m_DataGridView.Columns)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSManualMatchGridColumnSizes.Add(col.Name.ToString(), col.Width);
            }
            PelsaLin.Properties.Settings.Default.DlgMainRHSManualMatchGridSortOrder = m_ctrlManualMatch.m_DataGridView.GetCurrentSortDirection();

            DataGridViewColumn column = m_ctrlManualMatch.m_DataGridView.GetCurrentSortColumn();

            if (column != null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSManualMatchGridSortedColumn = column.Name;
            }
            else
            {
                // With no current sort column, the manual match date column is stored as the
                // default.
                PelsaLin.Properties.Settings.Default.DlgMainRHSManualMatchGridSortedColumn = UIData.strDepositManualMatchColumnNameDate;
            }
        }

        public void SaveLayoutRHSExpenses()
        {
            if (PelsaLin.Properties.Settings.Default.DlgMainRHSSimpleTransactionGridColumnSizes == null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSSimpleTransactionGridColumnSizes = new Hashtable();
            }
            PelsaLin.Properties.Settings.Default.DlgMainRHSSimpleTransactionGridColumnSizes.Clear();

            // Widths are saved for the expenses grid only. No sort state is kept for it.
            foreach (DataGridViewColumn col in m_ctrlSimpleTransaction.m_DataGridViewExpenses.Columns)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSSimpleTransactionGridColumnSizes.Add(col.Name.ToString(), col.Width);
            }

            // What is stored is the visibility of ShowDetailsLink, under the ShowSplit setting.
            PelsaLin.Properties.Settings.Default.DlgMainRHSSimpleTransactionShowSplit = m_ctrlSimpleTransaction.ShowDetailsLink.Visible;

        }

        public void SaveLayoutRHSDeposit()
        {

            // Three deposit grids are saved in turn. The undeposited funds and open invoices grids
            // store widths and sort state. The deposit list stores widths only.
            if (PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridColumnSizes == null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridColumnSizes = new Hashtable();
            }
            PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridColumnSizes.Clear();

            foreach (DataGridViewColumn col in m_ctrlDeposit.m_DataGridViewUndepositedFunds.Columns)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridColumnSizes.Add(col.Name.ToString(), col.Width);
            }
            PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridSortOrder = m_ctrlDeposit.m_DataGridViewUndepositedFunds.GetCurrentSortDirection();

            DataGridViewColumn column = m_ctrlDeposit.m_DataGridViewUndepositedFunds.GetCurrentSortColumn();

            if (column != null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridSortedColumn = column.Name;
            }
            else
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositUndepositedFundsGridSortedColumn = UIData.strDepositUndepositedFundsColumnNameDate;
            }


            if (PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridColumnSizes == null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridColumnSizes = new Hashtable();
            }
            PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridColumnSizes.Clear();

            foreach (DataGridViewColumn col in m_ctrlDeposit.m_DataGridViewOpenInvoices.Columns)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridColumnSizes.Add(col.Name.ToString(), col.Width);
            }
            PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridSortOrder = m_ctrlDeposit.m_DataGridViewOpenInvoices.GetCurrentSortDirection();

            // The column variable is reused for the second grid. Its null check falls back to the
            // open invoices date column.
            column = m_ctrlDeposit.m_DataGridViewOpenInvoices.GetCurrentSortColumn();

            if (column != null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridSortedColumn = column.Name;
            }
            else
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositOpenInvoicesGridSortedColumn = UIData.strDepositOpenInvoicesColumnNameDate;
            }

            if (PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositListGridColumnSizes == null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositListGridColumnSizes = new Hashtable();
            }
            PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositListGridColumnSizes.Clear();

            // No sort direction or sort column is saved for the deposit list grid.
            foreach (DataGridViewColumn col in m_ctrlDeposit.m_DataGridViewDepositList.Columns)
            {
                PelsaLin.Properties.Settings.Default.DlgMainRHSMoneyInDepositListGridColumnSizes.Add(col.Name.ToString(), col.Width);
            }
        }

        private void SaveLayoutLHS()
        {
            // Column names come from UIData: some are methods and some are constants, depending on
            // the column.
            PelsaLin.Properties.Settings.Default.DlgMainLHSGridColumnSizesDate = m_ctrlDownloadedTransactions.m_DataGridView.Columns[UIData.GetDownloadedPayeeDateColumnName()].Width;
            PelsaLin.Properties.Settings.Default.DlgMainLHSGridColumnSizesStatus = m_ctrlDownloadedTransactions.m_DataGridView.Columns[UIData.strLHSDataColumnNameStatus].Width;
            PelsaLin.Properties.Settings.Default.DlgMainLHSGridColumnSizesNumber = m_ctrlDownloadedTransactions.m_DataGridView.Columns[UIData.GetDownloadedPayeeNumberColumnName()].Width;
            PelsaLin.Properties.Settings.Default.DlgMainLHSGridColumnSizesDescription = m_ctrlDownloadedTransactions.m_DataGridView.Columns[UIData.GetDownloadedPayeeDescriptionColumnName()].Width;
            PelsaLin.Properties.Settings.Default.DlgMainLHSGridColumnSizesPayment = m_ctrlDownloadedTransactions.m_DataGridView.Columns[UIData.strLHSDataColumnNamePayment].Width;
            PelsaLin.Properties.Settings.Default.DlgMainLHSGridColumnSizesDeposit = m_ctrlDownloadedTransactions.m_DataGridView.Columns[UIData.strLHSDataColumnNameDeposit].Width;
            // The sort direction is stored even when there is no sort column. In that case the
            // date column name is stored next to it.
            PelsaLin.Properties.Settings.Default.DlgMainLHSGridSortOrder = m_ctrlDownloadedTransactions.m_DataGridView.GetCurrentSortDirection();

            DataGridViewColumn column = m_ctrlDownloadedTransactions.m_DataGridView.GetCurrentSortColumn();

            if (column != null)
            {
                PelsaLin.Properties.Settings.Default.DlgMainLHSGridSortedColumn = column.Name;
            }
            else
            {
                PelsaLin.Properties.Settings.Default.DlgMainLHSGridSortedColumn = UIData.GetDownloadedPayeeDateColumnName();
            }
        }

        private void SaveLayoutGeneralLHSandRHS()
        {
            // The splitter position is saved as a pixel distance, so it is restored as the same
            // number of pixels regardless of the window's size.
            PelsaLin.Properties.Settings.Default.DlgMainSplitterDistance = m_MainSplitContainer.SplitterDistance;

            // Link text of exactly "Show" means renamed items are currently hidden, so false is
            // stored. Any other text, including a different case, stores true.
            if (m_LinkShowRenamed.Text == "Show")
            {
                PelsaLin.Properties.Settings.Default.DlgMainLHSShowRenamed = false;

            }
            else
            {
                PelsaLin.Properties.Settings.Default.DlgMainLHSShowRenamed = true;
            }
            // Same rule for matched items: only the exact text "Show" stores false.
            if (m_LinkShowMatched.Text == "Show")
            {
                PelsaLin.Properties.Settings.Default.DlgMainLHSShowMatched = false;
            }
            else
            {
                PelsaLin.Properties.Settings.Default.DlgMainLHSShowMatched = true;
            }

            // What is stored is whether the show-options link is visible, not its text.
            PelsaLin.Properties.Settings.Default.DlgMainRHSShowOptions = m_LinkShowOptions.Visible;
        }

        private void RestoreLayout()
        {
            // The LHS grid state is captured first. The main UI and LHS layout are then restored,
            // and the show/hide step for matched or prefilled transactions runs last.
            SaveLHSGridState();
            RestoreLayoutMainUI();
            RestoreLayoutLHS();
            RestoreLHSGridStateWhenHandlingShowHideMatchedOrPrefilledTransactions();
        }

        #endregion
    }
}
