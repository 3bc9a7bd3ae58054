namespace FenriVexFileManager.Forms
{
    partial class PasswordEditForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordEditForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.CentralPanel = new System.Windows.Forms.Panel();
            this.PasswordGridView = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClientLoginPanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.VerifyTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.UsernameTextBox = new System.Windows.Forms.TextBox();
            this.UserNameLabel = new System.Windows.Forms.Label();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.ButtonCancel = new FenriVexFileManager.UIComponents.ImageButton();
            this.ButtonOk = new FenriVexFileManager.UIComponents.ImageButton();
            this.SameRadio = new System.Windows.Forms.RadioButton();
            this.VaryRadio = new System.Windows.Forms.RadioButton();
            this.ClientNameLabel = new System.Windows.Forms.Label();
            this.ClientErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.ViewBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.GridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ViewUsernameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ClientContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ViewUsernameToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.CentralPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordGridView)).BeginInit();
            this.ClientLoginPanel.SuspendLayout();
            this.LowerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ClientErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // CentralPanel
            // 
            resources.ApplyResources(this.CentralPanel, "CentralPanel");
            this.CentralPanel.Controls.Add(this.PasswordGridView);
            this.CentralPanel.Controls.Add(this.ClientLoginPanel);
            this.CentralPanel.Name = "CentralPanel";
            // 
            // PasswordGridView
            // 
            this.PasswordGridView.AllowUserToAddRows = false;
            this.PasswordGridView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.PasswordGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.PasswordGridView, "PasswordGridView");
            this.PasswordGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.PasswordGridView.BackgroundColor = System.Drawing.Color.White;
            this.PasswordGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.PasswordGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.PasswordGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.PasswordGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column6,
            this.Column3,
            this.Column4,
            this.Column5});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.PasswordGridView.DefaultCellStyle = dataGridViewCellStyle3;
            this.PasswordGridView.GridColor = System.Drawing.Color.LightGray;
            this.PasswordGridView.Name = "PasswordGridView";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.PasswordGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.PasswordGridView.RowHeadersVisible = false;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            this.PasswordGridView.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.PasswordGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.PasswordGridView.ContextMenuStrip = this.GridContextMenu;
            this.PasswordGridView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.PasswordGridView_CellMouseEnter);
            this.PasswordGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.PasswordGridView_CellValueChanged);
            this.PasswordGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.PasswordGridView_EditingControlShowing);
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column6
            // 
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            // 
            // Column4
            // 
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            // 
            // Column5
            // 
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            // 
            // ClientLoginPanel
            // 
            resources.ApplyResources(this.ClientLoginPanel, "ClientLoginPanel");
            this.ClientLoginPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientLoginPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ClientLoginPanel.Controls.Add(this.label3);
            this.ClientLoginPanel.Controls.Add(this.VerifyTextBox);
            this.ClientLoginPanel.Controls.Add(this.label2);
            this.ClientLoginPanel.Controls.Add(this.PasswordTextBox);
            this.ClientLoginPanel.Controls.Add(this.PasswordLabel);
            this.ClientLoginPanel.Controls.Add(this.UsernameTextBox);
            this.ClientLoginPanel.Controls.Add(this.UserNameLabel);
            this.ClientLoginPanel.Name = "ClientLoginPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // VerifyTextBox
            // 
            resources.ApplyResources(this.VerifyTextBox, "VerifyTextBox");
            this.VerifyTextBox.Name = "VerifyTextBox";
            this.VerifyTextBox.TextChanged += new System.EventHandler(this.VerifyTextBox_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // PasswordTextBox
            // 
            resources.ApplyResources(this.PasswordTextBox, "PasswordTextBox");
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.TextChanged += new System.EventHandler(this.PasswordTextBox_TextChanged);
            // 
            // PasswordLabel
            // 
            resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // UsernameTextBox
            // 
            resources.ApplyResources(this.UsernameTextBox, "UsernameTextBox");
            this.UsernameTextBox.Name = "UsernameTextBox";
            this.UsernameTextBox.ContextMenuStrip = this.ClientContextMenu;
            this.UsernameTextBox.TextChanged += new System.EventHandler(this.UsernameTextBox_TextChanged);
            // 
            // UserNameLabel
            // 
            resources.ApplyResources(this.UserNameLabel, "UserNameLabel");
            this.UserNameLabel.Name = "UserNameLabel";
            // 
            // LowerPanel
            // 
            resources.ApplyResources(this.LowerPanel, "LowerPanel");
            this.LowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LowerPanel.Controls.Add(this.label4);
            this.LowerPanel.Controls.Add(this.ButtonCancel);
            this.LowerPanel.Controls.Add(this.ButtonOk);
            this.LowerPanel.Name = "LowerPanel";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label4.Name = "label4";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonCancel.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            this.ButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonCancel.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonOk
            // 
            resources.ApplyResources(this.ButtonOk, "ButtonOk");
            this.ButtonOk.BackColor = System.Drawing.Color.Transparent;
            this.ButtonOk.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedClicked;
            this.ButtonOk.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedDisabled;
            this.ButtonOk.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonOk.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.UseVisualStyleBackColor = true;
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // SameRadio
            // 
            resources.ApplyResources(this.SameRadio, "SameRadio");
            this.SameRadio.Checked = true;
            this.SameRadio.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.SameRadio.Name = "SameRadio";
            this.SameRadio.TabStop = true;
            this.SameRadio.UseVisualStyleBackColor = true;
            this.SameRadio.CheckedChanged += new System.EventHandler(this.SameRadio_CheckedChanged);
            // 
            // VaryRadio
            // 
            resources.ApplyResources(this.VaryRadio, "VaryRadio");
            this.VaryRadio.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.VaryRadio.Name = "VaryRadio";
            this.VaryRadio.UseVisualStyleBackColor = true;
            this.VaryRadio.CheckedChanged += new System.EventHandler(this.VaryRadio_CheckedChanged);
            // 
            // ClientNameLabel
            // 
            resources.ApplyResources(this.ClientNameLabel, "ClientNameLabel");
            this.ClientNameLabel.ForeColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.ClientNameLabel.Name = "ClientNameLabel";
            // 
            // ClientErrorProvider
            // 
            this.ClientErrorProvider.ContainerControl = this;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.panel2.Name = "panel2";
            // 
            // ViewBackgroundWorker
            // 
            this.ViewBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ViewBackgroundWorker_DoWork);
            this.ViewBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ViewBackgroundWorker_RunWorkerCompleted);
            // 
            // GridContextMenu
            // 
            this.GridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ViewUsernameToolStripMenuItem});
            this.GridContextMenu.Name = "GridContextMenu";
            // 
            // ViewUsernameToolStripMenuItem
            // 
            this.ViewUsernameToolStripMenuItem.Name = "ViewUsernameToolStripMenuItem";
            resources.ApplyResources(this.ViewUsernameToolStripMenuItem, "ViewUsernameToolStripMenuItem");
            this.ViewUsernameToolStripMenuItem.Click += new System.EventHandler(this.ViewUsernameToolStripMenuItem_Click);
            // 
            // ClientContextMenu
            // 
            this.ClientContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ViewUsernameToolStripMenuItem1});
            this.ClientContextMenu.Name = "ClientContextMenu";
            // 
            // ViewUsernameToolStripMenuItem1
            // 
            this.ViewUsernameToolStripMenuItem1.Name = "ViewUsernameToolStripMenuItem1";
            resources.ApplyResources(this.ViewUsernameToolStripMenuItem1, "ViewUsernameToolStripMenuItem1");
            this.ViewUsernameToolStripMenuItem1.Click += new System.EventHandler(this.ViewUsernameToolStripMenuItem1_Click);
            // 
            // PasswordEditForm
            // 
            this.AcceptButton = this.ButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.ClientNameLabel);
            this.Controls.Add(this.VaryRadio);
            this.Controls.Add(this.SameRadio);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.CentralPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordEditForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.PasswordEditForm_Load);
            this.CentralPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PasswordGridView)).EndInit();
            this.ClientLoginPanel.ResumeLayout(false);
            this.ClientLoginPanel.PerformLayout();
            this.LowerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ClientErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel CentralPanel;
        private System.Windows.Forms.Panel LowerPanel;
        private FenriVexFileManager.UIComponents.ImageButton ButtonOk;
        private FenriVexFileManager.UIComponents.ImageButton ButtonCancel;
        private System.Windows.Forms.RadioButton SameRadio;
        private System.Windows.Forms.RadioButton VaryRadio;
        private System.Windows.Forms.Panel ClientLoginPanel;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.TextBox UsernameTextBox;
        private System.Windows.Forms.Label UserNameLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox VerifyTextBox;
        private System.Windows.Forms.DataGridView PasswordGridView;
        private System.Windows.Forms.Label ClientNameLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ErrorProvider ClientErrorProvider;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.Panel panel2;
        private System.ComponentModel.BackgroundWorker ViewBackgroundWorker;
        private System.Windows.Forms.ContextMenuStrip GridContextMenu;
        private System.Windows.Forms.ToolStripMenuItem ViewUsernameToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip ClientContextMenu;
        private System.Windows.Forms.ToolStripMenuItem ViewUsernameToolStripMenuItem1;
    }
}
