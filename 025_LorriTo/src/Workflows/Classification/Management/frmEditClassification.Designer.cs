namespace LorriTo.Workflows.Classification.Management
{
    partial class frmEditClassification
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
            this.label1 = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPattern = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numPassPriority = new System.Windows.Forms.NumericUpDown();
            this.cbCaseSensitive = new System.Windows.Forms.CheckBox();
            this.cbExactMatch = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numPassPriority)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Size = new System.Drawing.Size(38, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Value";
            this.label1.Name = "label1";
            // 
            // tbValue
            // 
            this.tbValue.Location = new System.Drawing.Point(110, 15);
            this.tbValue.Size = new System.Drawing.Size(300, 21);
            this.tbValue.TabIndex = 1;
            this.tbValue.Name = "tbValue";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 48);
            this.label2.Size = new System.Drawing.Size(45, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "Pattern";
            this.label2.Name = "label2";
            // 
            // tbPattern
            // 
            this.tbPattern.Location = new System.Drawing.Point(110, 45);
            this.tbPattern.Size = new System.Drawing.Size(300, 21);
            this.tbPattern.TabIndex = 3;
            this.tbPattern.Name = "tbPattern";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 78);
            this.label3.Size = new System.Drawing.Size(78, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "Pass priority";
            this.label3.Name = "label3";
            // 
            // numPassPriority
            // 
            this.numPassPriority.Location = new System.Drawing.Point(110, 75);
            this.numPassPriority.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numPassPriority.Size = new System.Drawing.Size(80, 21);
            this.numPassPriority.TabIndex = 5;
            this.numPassPriority.Name = "numPassPriority";
            // 
            // cbCaseSensitive
            // 
            this.cbCaseSensitive.AutoSize = true;
            this.cbCaseSensitive.Location = new System.Drawing.Point(110, 105);
            this.cbCaseSensitive.Size = new System.Drawing.Size(100, 19);
            this.cbCaseSensitive.TabIndex = 6;
            this.cbCaseSensitive.Text = "Case sensitive";
            this.cbCaseSensitive.Name = "cbCaseSensitive";
            // 
            // cbExactMatch
            // 
            this.cbExactMatch.AutoSize = true;
            this.cbExactMatch.Location = new System.Drawing.Point(230, 105);
            this.cbExactMatch.Size = new System.Drawing.Size(90, 19);
            this.cbExactMatch.TabIndex = 7;
            this.cbExactMatch.Text = "Exact match";
            this.cbExactMatch.Name = "cbExactMatch";
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnOk.Location = new System.Drawing.Point(248, 138);
            this.btnOk.Size = new System.Drawing.Size(78, 28);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "OK";
            this.btnOk.Name = "btnOk";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(332, 138);
            this.btnCancel.Size = new System.Drawing.Size(78, 28);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            // 
            // frmEditClassification
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 178);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Classification";
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cbExactMatch);
            this.Controls.Add(this.cbCaseSensitive);
            this.Controls.Add(this.numPassPriority);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbPattern);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.label1);
            this.Name = "frmEditClassification";
            ((System.ComponentModel.ISupportInitialize)(this.numPassPriority)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbPattern;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numPassPriority;
        private System.Windows.Forms.CheckBox cbCaseSensitive;
        private System.Windows.Forms.CheckBox cbExactMatch;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
