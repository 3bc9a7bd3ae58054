namespace OLBUICustomControlLibrary
{
    partial class ZeroDataSate
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1ZeroState = new System.Windows.Forms.Label();
            this.label2ZeroState = new System.Windows.Forms.Label();
            this.label3ZeroState = new System.Windows.Forms.Label();
            this.label4ZeroState = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1ZeroState
            // 
            this.label1ZeroState.AutoSize = true;
            this.label1ZeroState.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label1ZeroState.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1ZeroState.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label1ZeroState.Location = new System.Drawing.Point(16, 21);
            this.label1ZeroState.Name = "label1ZeroState";
            this.label1ZeroState.Size = new System.Drawing.Size(349, 16);
            this.label1ZeroState.TabIndex = 0;
            this.label1ZeroState.Text = "Review any remaining matched or renamed transactions?";
            // 
            // label2ZeroState
            // 
            this.label2ZeroState.AutoSize = true;
            this.label2ZeroState.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2ZeroState.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label2ZeroState.Location = new System.Drawing.Point(26, 40);
            this.label2ZeroState.Name = "label2ZeroState";
            this.label2ZeroState.Size = new System.Drawing.Size(248, 16);
            this.label2ZeroState.TabIndex = 1;
            this.label2ZeroState.Text = "Click the \'Show\' link in the left-hand panel";
            // 
            // label3ZeroState
            // 
            this.label3ZeroState.AutoSize = true;
            this.label3ZeroState.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3ZeroState.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label3ZeroState.Location = new System.Drawing.Point(18, 72);
            this.label3ZeroState.Name = "label3ZeroState";
            this.label3ZeroState.Size = new System.Drawing.Size(293, 16);
            this.label3ZeroState.TabIndex = 2;
            this.label3ZeroState.Text = "Just add remaining transactions to FenriVex?";
            // 
            // label4ZeroState
            // 
            this.label4ZeroState.AutoSize = true;
            this.label4ZeroState.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4ZeroState.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label4ZeroState.Location = new System.Drawing.Point(26, 91);
            this.label4ZeroState.Name = "label4ZeroState";
            this.label4ZeroState.Size = new System.Drawing.Size(178, 16);
            this.label4ZeroState.TabIndex = 3;
            this.label4ZeroState.Text = "Click the \'Done\' button below";
            // 
            // ZeroDataSate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4ZeroState);
            this.Controls.Add(this.label3ZeroState);
            this.Controls.Add(this.label2ZeroState);
            this.Controls.Add(this.label1ZeroState);
            this.Name = "ZeroDataSate";
            this.Size = new System.Drawing.Size(373, 132);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.Label label1ZeroState;
        public System.Windows.Forms.Label label2ZeroState;
        public System.Windows.Forms.Label label3ZeroState;
        public System.Windows.Forms.Label label4ZeroState;
    }
}
