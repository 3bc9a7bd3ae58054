/*
 * Dialog that edits login credentials for a client and its files, either as one client-wide login
 * (Same) or as per-file logins in a grid (Vary). On load it asks a PasswordController for a
 * binding list of per-file FileLoginInfo rows and for the client's Vault.ClientEntry, then fills
 * the text boxes and grid with masked text while the real values sit in the Hidden* properties.
 * Grid edits pass through the cell's editing TextBox into HideLoginAndMarkErrors, which stores the
 * typed text in Hidden* and masks the visible cell. A context-menu reveal calls
 * LoginUtilities.ChallengeLogin, then a BackgroundWorker sleeps through the reveal window and
 * re-masks on completion. OK validates the active mode, hashes newly typed passwords, passes
 * everything to the controller's SaveChangedInfo and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QfmController;
using QfmController.ControllerInterface;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;
using QfmModel;
using QfmCommon.Utilities;
using System.Threading;

namespace FenriVexFileManager.Forms
{
    public partial class PasswordEditForm
        : Form
    {
        /// <summary>
        /// Grid column indexes follow the designer's column order (Column1, Column2, Column6,
        /// Column3, Column4, Column5), so index 3 is the user name, 4 the password and 5 the
        /// confirmation, matching positions 3 to 5 of _gridBindings.
        /// </summary>
        private const int _confirmColumnIndex = 5;
        private const char _passwordCharacter = '*';
        private const int _passwordColumnIndex = 4;
        private const int _userNameColumnIndex = 3;

        /// <summary>
        /// The same limits are applied to the client text boxes in the constructor and to the
        /// grid's editing TextBox in InitializeGridTextBox, so both modes accept the same lengths.
        /// </summary>
        private const int _userNameColumnMaxLength = 29;
        private const int _passwordColumnMaxLength = 16;

        #region Data

        private FileLoginInfoBindingList _bindingList;
        private IPasswordController _controller;
        /// <summary>
        /// Data property names listed in grid column order; BindListToGrid assigns entry c to
        /// column c.
        /// </summary>
        private string[] _gridBindings;
        /// <summary>
        /// Reset to false each time an editing control is shown and set by its TextChanged, so a
        /// cell that was entered but not typed into is left untouched by HideLoginAndMarkErrors.
        /// </summary>
        private bool _hasCellChanged;
        /// <summary>
        /// Rows whose password cell was typed into during this session; ValidateForm hashes only
        /// these in Vary mode. Being a set, editing the same row twice still yields one entry.
        /// </summary>
        private readonly HashSet<FileLoginInfo> _passwordEditedRows = new HashSet<FileLoginInfo>();
        private string[] _initialSelectedFiles;
        private bool _isClientLevel;
        private Color _backgroundHighlight = Color.WhiteSmoke;
        private Color _foregroundHighlight = Color.FromArgb(51, 51, 51);
        private Color _selectedBackgroundHighlight = Color.FromArgb(118, 178, 227);
        private Color _selectedForegroundHighlight = Color.Black;
        /// <summary>
        /// Cell being edited, captured in InitializeGridTextBox because the Leave handler receives
        /// only the TextBox and must know which cell the text belongs to.
        /// </summary>
        private int _currentEditColumn = -1;
        private int _currentEditRow = -1;
        /// <summary>
        /// Row index of the last grid cell the pointer entered; it is -1 for the header row, which
        /// ShowUsername rejects.
        /// </summary>
        private int _currentRow = -1;
        /// <summary>
        /// True means the next reveal needs a fresh ChallengeLogin; it stays false while the worker
        /// is sleeping through a reveal window.
        /// </summary>
        private bool _hasExpired = true;
        private Client _selectedClient;
        private Vault.ClientEntry _selectedClientEntry = null;
        /// <summary>
        /// Holds the client-wide login with real values in the Hidden* properties and masked text
        /// in the visible ones.
        /// </summary>
        private FileLoginInfo _selectedClientInfo;
        /// <summary>
        /// Grid row whose real values are currently shown, or -1 when none is; ClearVisibleInfo
        /// uses it to re-mask that row.
        /// </summary>
        private int _visibleRow = -1;

        #endregion Data

        #region Constructors

        /// <summary>
        /// The text boxes get the same length limits as the grid editors so a login typed in either
        /// mode fits the same bounds.
        /// </summary>
        public PasswordEditForm()
        {
            InitializeComponent();

            _gridBindings = new string[] { "Name", "Location", "Version", "UserName", "Password", "Confirm" };
            _selectedClientEntry = null;
            _isClientLevel = false;
            UsernameTextBox.MaxLength = _userNameColumnMaxLength;
            PasswordTextBox.MaxLength = _passwordColumnMaxLength;
            VerifyTextBox.MaxLength = _passwordColumnMaxLength;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// File paths compared case-insensitively with each row's Location in SetVaryRadio to
        /// preselect and scroll to those rows.
        /// </summary>
        public string[] InitialSelectedFiles
        {
            get
            {
                return _initialSelectedFiles;
            }
            set
            {
                _initialSelectedFiles = value;
            }
        }

        /// <summary>
        /// Used only by CheckRadio as the tie-break when the entry is not a default login and no
        /// file has its own login: true picks Same, false picks Vary.
        /// </summary>
        public bool IsClientLevel
        {
            get
            {
                return _isClientLevel;
            }

            set
            {
                _isClientLevel = value;
            }
        }

        /// <summary>
        /// Must be set before the form loads; with null, Load leaves the grid unbound and the
        /// client label empty.
        /// </summary>
        public Client SelectedClient
        {
            get
            {
                return _selectedClient;
            }

            set
            {
                _selectedClient = value;
            }
        }

        /// <summary>
        /// Read-only; assigned from the controller's CurrentClient in BindVaultInfo, or replaced by
        /// an empty entry in CheckRadio when that is null.
        /// </summary>
        public Vault.ClientEntry SelectedClientEntry
        {
            get
            {
                return _selectedClientEntry;
            }
        }

        /// <summary>
        /// If set before Load, BindVaultInfo keeps it instead of building one from the client
        /// entry, and still fills the text boxes from its Hidden* values.
        /// </summary>
        internal FileLoginInfo SelectedClientInfo
        {
            get
            {
                return _selectedClientInfo;
            }

            set
            {
                _selectedClientInfo = value;
            }
        }

        #endregion Properties

        #region Event Handling

        /// <summary>
        /// The controller is created here, not in the constructor, so the designer, which returns
        /// early above, never constructs it.
        /// </summary>
        private void PasswordEditForm_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }



            _controller = new PasswordController();

            UsernameTextBox.Text = string.Empty;
            if (_selectedClient != null)
            {
                ClientNameLabel.Text = QfmMessages.EscapeAmpersand(_selectedClient.Name);
                BindVaultInfo();
            }
            else
            {
                ClientNameLabel.Text = string.Empty;
            }

            // Shown is raised once, after Load, so the version pass and any upgrade notice run
            // when the dialog is already on screen.
            this.Shown += PasswordEditForm_Shown;


		}
		/// <summary>
		/// Pairs the n-th file of the client with the n-th grid row by position and copies its
		/// Version onto that row; files beyond the row count are skipped. If any paired file's
		/// MajorRelease converts to a number below 34, the UpgradeInfo dialog is shown once after
		/// the loop. Any exception, such as a MajorRelease that Convert.ToInt32 cannot parse, stops
		/// the pass and is only logged.
		/// </summary>
		private void PasswordEditForm_Shown(object sender, EventArgs e)
		{
			try
			{
				var count = 0;
				var needUpgradeInfo = false;

				foreach (var file in _selectedClient.ClientFiles)
				{

					if (count < PasswordGridView.Rows.Count)
					{
						var fileLogin = this.PasswordGridView.Rows[count++].DataBoundItem as FileLoginInfo;

						fileLogin.Version = file.Version;

						var majorVersion = Convert.ToInt32(file.MajorRelease);
						if (majorVersion < 34)
						{
							needUpgradeInfo = true;
						}
					}

				}

				// Refresh is needed because the Version values were written onto the bound items
				// directly rather than through the grid cells.
				PasswordGridView.Refresh();

				if (needUpgradeInfo)
				{
					using (var upgradeInfoForm = new UpgradeInfo())
					{
						upgradeInfoForm.ShowDialog(this);
					}
				}
			}
			catch (Exception ioe)
			{
				QfmLogger.LogMessage($"Exception occured in showing info: {ioe.Message}");
			}
		}

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            ValidateForm();
        }

        private void PasswordGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            _currentRow = e.RowIndex;
        }

        /// <summary>
        /// Only an in-range cell is passed on; the edited text is read back from the cell's
        /// committed value.
        /// </summary>
        private void PasswordGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < PasswordGridView.Rows.Count &&
                e.ColumnIndex >= 0 && e.ColumnIndex < PasswordGridView.Columns.Count)
            {
                string text = PasswordGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string;
                HideLoginAndMarkErrors(e.RowIndex, e.ColumnIndex, text);
            }
        }

        /// <summary>
        /// The handler unsubscribes itself so that a TextBox reused for a later cell does not
        /// report to this edit again; the edit's text is applied to the row and column recorded
        /// when the control was shown.
        /// </summary>
        private void PasswordGridView_EditControlLeave(object sender, EventArgs e)
        {
            if (sender is TextBox)
            {
                var t = sender as TextBox;
                t.Leave -= PasswordGridView_EditControlLeave;
                HideLoginAndMarkErrors(_currentEditRow, _currentEditColumn, t.Text);
            }
        }

        private void PasswordGridView_EditControlTextChanged(object sender, EventArgs e)
        {
            _hasCellChanged = true;
        }

        private void PasswordGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            InitializeGridTextBox(e.Control);
        }

        private void PasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            ClientErrorProvider.Clear();
        }

        private void SameRadio_CheckedChanged(object sender, EventArgs e)
        {
            SameLoginView();
        }

        private void UsernameTextBox_TextChanged(object sender, EventArgs e)
        {
            ClientErrorProvider.Clear();
        }

        private void VaryRadio_CheckedChanged(object sender, EventArgs e)
        {
            VaryLoginView();
        }

        /// <summary>
        /// HasChanged is what lets VerifyClientLogin copy the typed password into the entry and
        /// ValidateForm hash it; only edits to the verify box set it.
        /// </summary>
        private void VerifyTextBox_TextChanged(object sender, EventArgs e)
        {
            ClientErrorProvider.Clear();

            _selectedClientEntry.HasChanged = true;
        }

        /// <summary>
        /// Runs on the worker thread. TimeSpan(0, minutes, 0) means hours, minutes, seconds, so
        /// InitialTime is taken as minutes. A setting of 20 is cut to 15 and saved, and the reveal
        /// then lasts 15 minutes.
        /// </summary>
        private void ViewBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            _hasExpired = false;
            var minutes = Settings.Default.InitialTime;

            if (minutes > 15)
            {
                minutes = Settings.Default.InitialTime = 15;
                Settings.Default.Save();
            }
            Thread.Sleep(new TimeSpan(0, minutes, 0));
            _hasExpired = true;
        }

        private void ViewBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            ClearVisibleInfo();
        }

        /// <summary>
        /// The row is taken from the last cell the pointer entered, and any row already revealed is
        /// masked first, so at most one row shows real values at a time.
        /// </summary>
        private void ViewUsernameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = _currentRow;
            ClearVisibleInfo();
            ShowUsername(row);
        }

        /// <summary>
        /// This reveal asks ChallengeLogin every time and starts no timer; the real user name stays
        /// in the box until the next ClearVisibleInfo re-masks it.
        /// </summary>
        private void ViewUsernameToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ClearVisibleInfo();
            if (_selectedClientInfo != null)
            {
                LoginUtilities login = new LoginUtilities();

                if (login.ChallengeLogin())
                {
                    UsernameTextBox.Text = _selectedClientInfo.HiddenUserName;
                }
            }
        }

        #endregion Event Handling

        #region Methods

        /// <summary>
        /// AutoGenerateColumns is turned off before DataSource is assigned so the grid keeps only
        /// the six designer columns, which are then bound by position to _gridBindings. With no
        /// list yet, an empty one is bound.
        /// </summary>
        private void BindListToGrid()
        {
            if (_bindingList == null)
            {
                _bindingList = new FileLoginInfoBindingList();
            }

            PasswordGridView.Visible = false;

            PasswordGridView.AutoGenerateColumns = false;

            PasswordGridView.DataSource = _bindingList;

            for (var c = 0; c < _gridBindings.Length; c++)
            {
                PasswordGridView.Columns[c].DataPropertyName = _gridBindings[c];
            }

            PasswordGridView.Visible = true;
        }

        /// <summary>
        /// _selectedClientEntry must be set before the text boxes are filled, because setting
        /// VerifyTextBox.Text raises VerifyTextBox_TextChanged, which writes HasChanged on that
        /// entry.
        /// </summary>
        private void BindVaultInfo()
        {
            if (_selectedClient != null)
            {
                _bindingList = _controller.CreateFilesBindingInfo(_selectedClient);
                _selectedClientEntry = _controller.CurrentClient;
                if (_selectedClientInfo == null)
                {
                    // The constructor receives the real values; the lines below copy them into the
                    // Hidden* properties and then replace the visible fields with masked text,
                    // with the confirmation mirroring the password.
                    _selectedClientInfo = new FileLoginInfo(_selectedClientEntry.ClientName, string.Empty, _selectedClientEntry.Password, _selectedClientEntry.UserName, _selectedClientEntry.PasswordSHA2, "");
                    _selectedClientInfo.HiddenPassword = _selectedClientEntry.Password;
                    _selectedClientInfo.HiddenPasswordSHA2 = _selectedClientEntry.PasswordSHA2;

                    _selectedClientInfo.HiddenUserName = _selectedClientEntry.UserName;
                    _selectedClientInfo.HiddenConfirm = _selectedClientEntry.Password;
                    _selectedClientInfo.Password = _controller.MaskString(_selectedClientInfo.Password);
                    _selectedClientInfo.UserName = _controller.MaskString(_selectedClientInfo.UserName);
                    _selectedClientInfo.Confirm = _selectedClientInfo.Password;

                }

                UsernameTextBox.Text = _controller.MaskString(_selectedClientInfo.HiddenUserName);
                PasswordTextBox.Text = _selectedClientInfo.HiddenPassword;
                VerifyTextBox.Text = _selectedClientInfo.HiddenConfirm;

                // A client that has a user name but no stored password still gets placeholder text
                // in both password boxes, so VerifyClientLogin does not report a missing password
                // when nothing is retyped.
                if (!(string.IsNullOrEmpty(UsernameTextBox.Text)) && string.IsNullOrEmpty(PasswordTextBox.Text))
                {
                    PasswordTextBox.Text = "********************";
                    VerifyTextBox.Text = "********************";
                }

                // This resets the flag that the TextChanged handlers just set while the boxes were
                // being filled, so only user edits count as changes.
                _selectedClientEntry.HasChanged = false;

                BindListToGrid();

                CheckRadio();
            }
        }

        /// <summary>
        /// Picks the starting mode in priority order: a default login gives Same; otherwise any
        /// file with its own login gives Vary; otherwise IsClientLevel decides. With no entry, an
        /// empty ClientEntry is created first.
        /// </summary>
        private void CheckRadio()
        {
            if (_selectedClientEntry == null)
            {
                _selectedClientEntry = new Vault.ClientEntry();
            }

            if (_selectedClientEntry.IsDefaultLogin)
            {
                SetSameRadio();
            }
            else if (HasFileLevelLogin())
            {
                SetVaryRadio();
            }
            else if (_isClientLevel)
            {
                SetSameRadio();
            }
            else
            {
                SetVaryRadio();
            }
        }

        /// <summary>
        /// Re-masks the row recorded in _visibleRow, then clears the record, and always re-masks
        /// the client user name box from the hidden value. It runs both before a new reveal and
        /// when the reveal window ends.
        /// </summary>
        private void ClearVisibleInfo()
        {
            if (_visibleRow != -1 && _visibleRow < PasswordGridView.Rows.Count)
            {
                var info = (PasswordGridView.Rows[_visibleRow].DataBoundItem as FileLoginInfo);
                if (info != null)
                {
                    info.UserName = _controller.MaskString(info.UserName);
                    info.Password = _controller.MaskString(info.Password);
                }
                _visibleRow = -1;
                PasswordGridView.Refresh();
            }

            UsernameTextBox.Text = _controller.MaskString(_selectedClientInfo.HiddenUserName);
        }

        /// <summary>
        /// True as soon as one file in the client entry overrides the client or carries a user name
        /// of its own; false when there is no entry or no files.
        /// </summary>
        private bool HasFileLevelLogin()
        {
            var hasFileLevelLogin = false;
            if (_selectedClientEntry != null)
            {
                foreach (var file in _selectedClientEntry.Files)
                {
                    if (file.OverridesClient || !string.IsNullOrEmpty(file.UserName))
                    {
                        hasFileLevelLogin = true;
                        break;
                    }
                }
            }

            return hasFileLevelLogin;
        }

        /// <summary>
        /// Acts only when the editing control's text actually changed. It clears the errors on the
        /// three editable cells, flags the row as changed, and hands the text to the three Update
        /// methods; each of these checks the column, so only the one for the edited column does
        /// anything.
        /// </summary>
        private void HideLoginAndMarkErrors(int rowIndex, int columnIndex, string text)
        {
            if (_hasCellChanged && rowIndex >= 0 && rowIndex < PasswordGridView.Rows.Count)
            {
                var row = PasswordGridView.Rows[rowIndex];
                if (row != null)
                {
                    var info = row.DataBoundItem as FileLoginInfo;

                    if (info != null)
                    {
                        PasswordGridView.Rows[rowIndex].Cells[_userNameColumnIndex].ErrorText = string.Empty;
                        PasswordGridView.Rows[rowIndex].Cells[_passwordColumnIndex].ErrorText = string.Empty;
                        PasswordGridView.Rows[rowIndex].Cells[_confirmColumnIndex].ErrorText = string.Empty;

                        info.HasChanged = true;
                        UpdateUserNameCell(info, rowIndex, columnIndex, text);
                        UpdatePasswordCell(info, rowIndex, columnIndex, text);
                        UpdateConfirmCell(info, rowIndex, columnIndex, text);
                    }
                }
            }
        }

        /// <summary>
        /// Every editor starts with no password character, since the grid may reuse one TextBox
        /// across columns; the password and confirmation columns then get '*' and the 16-character
        /// limit, and the user name column gets 29.
        /// </summary>
        private void InitializeGridTextBox(Control gridControl)
        {
            _hasCellChanged = false;
            if (gridControl != null)
            {
                if (gridControl is TextBox)
                {
                    var t = gridControl as TextBox;
                    t.Leave += PasswordGridView_EditControlLeave;
                    t.TextChanged += PasswordGridView_EditControlTextChanged;
                    t.PasswordChar = '\0';
                    if (PasswordGridView.CurrentCell != null)
                    {
                        _currentEditColumn = PasswordGridView.CurrentCell.ColumnIndex;
                        _currentEditRow = PasswordGridView.CurrentCell.RowIndex;

                        // Columns 0 to 2 are read-only in the designer and never reach here.
                        if (PasswordGridView.CurrentCell.ColumnIndex == _passwordColumnIndex || PasswordGridView.CurrentCell.ColumnIndex == _confirmColumnIndex)
                        {
                            t.MaxLength = _passwordColumnMaxLength;
                            t.PasswordChar = _passwordCharacter;
                        }
                        else if (PasswordGridView.CurrentCell.ColumnIndex == _userNameColumnIndex)
                        {
                            t.MaxLength = _userNameColumnMaxLength;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the displayed text is not masked and at least one of the two strings has
        /// content; for example, displayed "abc" with an empty hidden value gives true, and two
        /// empty strings give false.
        /// </summary>
        private bool NeedsUpdate(string displayedItem, string hiddenItem)
        {
            return !_controller.IsMaskedString(displayedItem) &&
                (!string.IsNullOrEmpty(displayedItem) || !string.IsNullOrEmpty(hiddenItem));
        }

        /// <summary>
        /// The grid is enabled just long enough to repaint in the unselected colours and then
        /// disabled, so in Same mode it is read-only and the client panel takes the input.
        /// </summary>
        private void SameLoginView()
        {
            if (SameRadio.Checked)
            {
                PasswordGridView.Enabled = true;
                SetColorForUnselectedGrid();

                PasswordGridView.Visible = false;

                foreach (var info in _bindingList)
                {
                    info.HasNoLogin = false;
                }

                PasswordGridView.Visible = true;

                ClientLoginPanel.Enabled = true;
                PasswordGridView.Refresh();

                PasswordGridView.Enabled = false;
            }
        }

        /// <summary>
        /// Vary mode gives selected rows the blue highlight so the rows picked by SetVaryRadio
        /// stand out.
        /// </summary>
        private void SetColorForSelectedGrid()
        {
            PasswordGridView.AlternatingRowsDefaultCellStyle.SelectionBackColor = PasswordGridView.DefaultCellStyle.SelectionBackColor = PasswordGridView.RowsDefaultCellStyle.SelectionBackColor = _selectedBackgroundHighlight;
            PasswordGridView.AlternatingRowsDefaultCellStyle.SelectionForeColor = PasswordGridView.DefaultCellStyle.SelectionForeColor = PasswordGridView.RowsDefaultCellStyle.SelectionForeColor = _selectedForegroundHighlight;
            ClientErrorProvider.Clear();
        }

        /// <summary>
        /// In Same mode the selection colours are set to the WhiteSmoke row shade, so selected rows
        /// barely stand out, and every cell error from a Vary edit is cleared.
        /// </summary>
        private void SetColorForUnselectedGrid()
        {
            PasswordGridView.AlternatingRowsDefaultCellStyle.SelectionBackColor = PasswordGridView.DefaultCellStyle.SelectionBackColor = PasswordGridView.RowsDefaultCellStyle.SelectionBackColor = _backgroundHighlight;
            PasswordGridView.AlternatingRowsDefaultCellStyle.SelectionForeColor = PasswordGridView.DefaultCellStyle.SelectionForeColor = PasswordGridView.RowsDefaultCellStyle.SelectionForeColor = _foregroundHighlight;

            foreach (DataGridViewRow row in PasswordGridView.Rows)
            {
                foreach (var c in row.Cells)
                {
                    var cell = c as DataGridViewCell;
                    cell.ErrorText = string.Empty;
                }
            }
        }

        /// <summary>
        /// SameRadio is already checked by the designer, so setting it again raises no
        /// CheckedChanged; this method therefore applies the Same-mode colours and the disabled
        /// grid itself.
        /// </summary>
        private void SetSameRadio()
        {
            SameRadio.Checked = true;
            PasswordGridView.Enabled = true;
            SetColorForUnselectedGrid();
            PasswordGridView.Refresh();
            PasswordGridView.Enabled = false;
        }

        /// <summary>
        /// Checking VaryRadio raises CheckedChanged, which runs VaryLoginView. Every row whose
        /// Location matches an initial file is selected, and the last match is scrolled to the
        /// bottom of the view: with the match at row 12 and 10 rows displayed, the first displayed
        /// row becomes 12 - 10 + 1 = 3. A result of 0 or less means the match is already visible.
        /// </summary>
        private void SetVaryRadio()
        {
            VaryRadio.Checked = true;

            if (_initialSelectedFiles != null && _initialSelectedFiles.Length > 0)
            {
                var scrollIndex = -1;
                PasswordGridView.ClearSelection();

                for (var r = 0; r < PasswordGridView.Rows.Count; r++)
                {
                    var row = PasswordGridView.Rows[r];

                    var info = row.DataBoundItem as FileLoginInfo;
                    if (info != null)
                    {
                        foreach (var filename in _initialSelectedFiles)
                        {
                            if (string.Equals(filename, info.Location, StringComparison.CurrentCultureIgnoreCase))
                            {
                                row.Selected = true;
                                scrollIndex = r;
                                break;
                            }
                        }
                    }
                }

                if (PasswordGridView.Rows.Count > 0 && scrollIndex > -1)
                {
                    scrollIndex = scrollIndex - PasswordGridView.DisplayedRowCount(false) + 1;

                    if (scrollIndex > 0)
                    {
                        PasswordGridView.FirstDisplayedScrollingRowIndex = scrollIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Within an unexpired reveal window no challenge is asked; after expiry a failed or
        /// cancelled challenge leaves _hasExpired true, so nothing is revealed. On success the
        /// row's visible fields take the hidden values and the row is recorded for re-masking.
        /// </summary>
        private void ShowUsername(int currentRow)
        {
            if (currentRow != -1 && currentRow < _bindingList.Count)
            {
                var info = (PasswordGridView.Rows[currentRow].DataBoundItem as FileLoginInfo);

                if (info != null)
                {
                    if (_hasExpired)
                    {
                        var loginUtilities = new LoginUtilities();

                        if (loginUtilities.ChallengeLogin())
                        {
                            _hasExpired = false;
                            StartTimer();
                        }
                    }

                    if (!_hasExpired)
                    {
                        info.UserName = info.HiddenUserName;
                        info.Password = info.HiddenPassword;
                        info.PasswordSHA2 = info.HiddenPasswordSHA2;
                        _visibleRow = currentRow;
                        PasswordGridView.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// The worker sleeps through the reveal window; when it finishes, RunWorkerCompleted calls
        /// ClearVisibleInfo on the UI thread.
        /// </summary>
        private void StartTimer()
        {
            ViewBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// After the confirmation is stored, UpdateStatus compares it with the hidden password.
        /// Editing the password cell alone does not repeat that check; VerifyRows does it when OK
        /// is pressed.
        /// </summary>
        private void UpdateConfirmCell(FileLoginInfo info, int rowIndex, int columnIndex, string text)
        {
            if (columnIndex == _confirmColumnIndex)
            {
                info.HiddenConfirm = text;
                info.Confirm = _controller.MaskString(text);
                UpdateStatus(info.Password, info, rowIndex);
            }
        }

        /// <summary>
        /// Clears the client login and marks it as a no-login default, then flags each row that is
        /// not yet marked no-login as no-login and changed.
        /// </summary>
        private void UpdateNoLogin()
        {
            _selectedClientEntry.UserName = _selectedClientEntry.Password = string.Empty;
            _selectedClientEntry.HasNoLogin = true;
            _selectedClientEntry.IsDefaultLogin = true;
            _selectedClientEntry.HasChanged = true;

            foreach (var info in _bindingList)
            {
                if (!info.HasNoLogin)
                {
                    info.HasNoLogin = true;
                    info.HasChanged = true;
                }
            }
        }

        /// <summary>
        /// Both hidden password fields receive the plain typed text; recording the row in
        /// _passwordEditedRows makes ValidateForm hash it before saving.
        /// </summary>
        private void UpdatePasswordCell(FileLoginInfo info, int rowIndex, int columnIndex, string text)
        {
            if (columnIndex == _passwordColumnIndex)
            {
                info.HiddenPassword = info.HiddenPasswordSHA2 = text;
                info.Password = _controller.MaskString(text);
                _passwordEditedRows.Add(info);
            }
        }

        /// <summary>
        /// On a mismatch the confirmation cell gets an error and both confirmation values are
        /// emptied, so the user must retype it: hidden password "abc" with confirmation "abd"
        /// leaves an empty confirmation and the error text.
        /// </summary>
        private void UpdateStatus(string passwordField, FileLoginInfo info, int rowIndex)
        {
            if (!string.Equals(info.HiddenPassword, info.HiddenConfirm))
            {
                PasswordGridView.Rows[rowIndex].Cells[_confirmColumnIndex].ErrorText = MessageResource.PasswordsDoNotMatch;
                info.Confirm = string.Empty;
                info.HiddenConfirm = string.Empty;
            }
            else
            {
                PasswordGridView.Rows[rowIndex].Cells[_confirmColumnIndex].ErrorText = string.Empty;
            }
        }

        private void UpdateUserNameCell(FileLoginInfo info, int rowIndex, int columnIndex, string text)
        {
            if (columnIndex == _userNameColumnIndex)
            {
                info.HiddenUserName = text;
                info.UserName = _controller.MaskString(text);
            }
        }

        /// <summary>
        /// When validation of the active mode fails, it returns without a DialogResult and the
        /// dialog stays open with the errors shown. In Same mode the client passwords are hashed
        /// only when the entry changed, so a loaded, already-stored value is not hashed a second
        /// time.
        /// </summary>
        private void ValidateForm()
        {
            if (SameRadio.Checked)
            {
                if (!VerifyClientLogin())
                {
                    return;
                }
            }
            else
            {
                if (!VerifyRows())
                {
                    return;
                }
                else
                {
                    _selectedClientEntry.IsDefaultLogin = false;
                    _selectedClientEntry.HasChanged = true;
                }
            }

            if (SameRadio.Checked)
            {
                if (!string.IsNullOrEmpty(_selectedClientEntry.Password) && _selectedClientEntry.HasChanged)
                {
                    _selectedClientEntry.Password = FenriVexSecureContentEngine.HashFenriVexCompanyFilePassword(_selectedClientEntry.UserName,
                                _selectedClientEntry.Password, 27);
                }
                if (!string.IsNullOrEmpty(_selectedClientEntry.PasswordSHA2) && _selectedClientEntry.HasChanged)
                {
                    _selectedClientEntry.PasswordSHA2 = FenriVexSecureContentEngine.HashFenriVexCompanyFilePassword(_selectedClientEntry.UserName,
                                _selectedClientEntry.PasswordSHA2, 28);
                }
            }

            // Only non-empty rows whose password was typed are hashed, so loaded passwords are
            // saved as they were.
            if (VaryRadio.Checked)
            {
                for (var count = 0; count < _bindingList.Count; count++)
                {
                    if (!string.IsNullOrEmpty(_bindingList[count].HiddenPassword) && _passwordEditedRows.Contains(_bindingList[count]))
                    {
                        _bindingList[count].HiddenPassword = FenriVexSecureContentEngine.HashFenriVexCompanyFilePassword(_bindingList[count].HiddenUserName,
                                    _bindingList[count].HiddenPassword, 27);
                    }
                    if (!string.IsNullOrEmpty(_bindingList[count].HiddenPasswordSHA2) && _passwordEditedRows.Contains(_bindingList[count]))
                    {
                        _bindingList[count].HiddenPasswordSHA2 = FenriVexSecureContentEngine.HashFenriVexCompanyFilePassword(_bindingList[count].HiddenUserName,
                                    _bindingList[count].HiddenPasswordSHA2, 28);
                    }
                }
            }

            // Both the client entry and the full row list are passed to the controller in either
            // mode; the flags set during validation indicate which of them changed.
            _controller.SaveChangedInfo(_selectedClientEntry, _bindingList);

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Enables the grid for editing with the blue selection colours and raised headers,
        /// disables the client panel, and clears the no-login flag on every row.
        /// </summary>
        private void VaryLoginView()
        {
            if (VaryRadio.Checked)
            {
                ClientLoginPanel.Enabled = false;
                PasswordGridView.Enabled = true;
                SetColorForSelectedGrid();

                PasswordGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;

                foreach (var info in _bindingList)
                {
                    info.HasNoLogin = false;
                }
            }
        }

        /// <summary>
        /// Checks run on trimmed text, and only the first rule that fails is reported: a password
        /// without a user name, then a user name with mismatched boxes, then a user name without a
        /// password. All three boxes empty passes as a client with no login.
        /// </summary>
        private bool VerifyClientLogin()
        {
            var isValid = true;

            ClientErrorProvider.Clear();

            var userName = string.IsNullOrEmpty(UsernameTextBox.Text) ? string.Empty : UsernameTextBox.Text.Trim();
            var password = string.IsNullOrEmpty(PasswordTextBox.Text) ? string.Empty : PasswordTextBox.Text.Trim();
            var confirm = string.IsNullOrEmpty(VerifyTextBox.Text) ? string.Empty : VerifyTextBox.Text.Trim();

            if (string.IsNullOrEmpty(userName) &&
                (!string.IsNullOrEmpty(password) || !string.IsNullOrEmpty(confirm)))
            {
                ClientErrorProvider.SetError(UsernameTextBox, MessageResource.LoginName);
                isValid = false;
            }
            else if (!string.IsNullOrEmpty(userName) &&
                        !string.Equals(password, confirm, StringComparison.CurrentCulture))
            {
                ClientErrorProvider.SetError(VerifyTextBox, MessageResource.PasswordsDoNotMatch);
                isValid = false;
            }
            else if (!string.IsNullOrEmpty(userName) && string.IsNullOrEmpty(password))
            {
                ClientErrorProvider.SetError(PasswordTextBox, MessageResource.PasswordRequired);
                isValid = false;
            }
            else
            {
                // A user name box that still shows masked text means it was not edited, so the
                // real name is taken from the hidden value.
                if (_controller.IsMaskedString(userName))
                {
                    userName = _selectedClientInfo.HiddenUserName;
                }

                _selectedClientEntry.UserName = userName;
                // The typed password is copied only when the verify box was edited; otherwise the
                // entry keeps its stored password.
                if (_selectedClientEntry.HasChanged)
                {
                    _selectedClientEntry.Password = password;
                    _selectedClientEntry.PasswordSHA2 = password;
                }
                
                _selectedClientEntry.HasNoLogin = false;
                _selectedClientEntry.IsDefaultLogin = true;

                // Choosing the client login marks every row as changed and no longer overriding
                // the client.
                foreach (var info in _bindingList)
                {
                    info.HasNoLogin = false;
                    info.HasChanged = true;
                    info.OverridesClient = false;
                }
            }



            return isValid;
        }

        /// <summary>
        /// Checks every row with the same rules as VerifyClientLogin, applied to the hidden values:
        /// a password or confirmation without a user name, a mismatch, or neither password field
        /// set. Errors go on the offending cell and checking goes on through every row. Afterwards
        /// every row is marked as overriding the client; rows that did not override before are also
        /// flagged as changed.
        /// </summary>
        private bool VerifyRows()
        {
            var isValid = true;

            foreach (DataGridViewRow row in PasswordGridView.Rows)
            {
                var info = row.DataBoundItem as FileLoginInfo;

                row.Cells[_userNameColumnIndex].ErrorText =
                row.Cells[_passwordColumnIndex].ErrorText =
                row.Cells[_confirmColumnIndex].ErrorText = string.Empty;

                if (info != null)
                {
                    if (string.IsNullOrEmpty(info.HiddenUserName))
                    {
                        if (!string.IsNullOrEmpty(info.HiddenPassword) ||
                            !string.IsNullOrEmpty(info.HiddenConfirm))
                        {
                            row.Cells[_userNameColumnIndex].ErrorText = MessageResource.LoginName;
                            isValid = false;
                        }
                    }

                    if (!string.IsNullOrEmpty(info.HiddenUserName))
                    {
                        if (!string.Equals(info.HiddenPassword, info.HiddenConfirm, StringComparison.CurrentCulture))
                        {
                            row.Cells[_confirmColumnIndex].ErrorText = MessageResource.PasswordsDoNotMatch;
                            isValid = false;
                        }
                        else if (string.IsNullOrEmpty(info.HiddenPassword) && string.IsNullOrEmpty(info.HiddenPasswordSHA2))
                        {
                            row.Cells[_passwordColumnIndex].ErrorText = MessageResource.PasswordRequired;
                            isValid = false;
                        }
                    }
                }

                if (!info.OverridesClient)
                {
                    info.HasChanged = true;
                }

                info.OverridesClient = true;
            }

            _selectedClientEntry.IsDefaultLogin = false;
            return isValid;
        }
        #endregion Methods
    }
}
