namespace LorriTo.Workflows.Classification.Management
{
    partial class frmClassificationTest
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
            this.btnRun = new System.Windows.Forms.Button();
            this.btnAddRule = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.colDocId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPattern = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPassPriority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvResults = new System.Windows.Forms.DataGridView();
            this.pagerControl1 = new LorriTo.Accomplice.UI.PagerControl();
            this.cbAnnotations = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.sharpViewer1 = new JHInc.DevNet.Utils.UI.Viewers.SharpViewer();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
            this.SuspendLayout();
            // 
            // btnRun
            // 
            this.btnRun.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnRun.FlatAppearance.BorderSize = 0;
            this.btnRun.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnRun.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnRun.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRun.UseVisualStyleBackColor = false;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            this.btnRun.Location = new System.Drawing.Point(9, 8);
            this.btnRun.Size = new System.Drawing.Size(117, 28);
            this.btnRun.TabIndex = 0;
            this.btnRun.Text = "Run test";
            this.btnRun.Name = "btnRun";
            // 
            // btnAddRule
            // 
            this.btnAddRule.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnAddRule.FlatAppearance.BorderSize = 0;
            this.btnAddRule.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnAddRule.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnAddRule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddRule.UseVisualStyleBackColor = false;
            this.btnAddRule.Click += new System.EventHandler(this.btnAddRule_Click);
            this.btnAddRule.Location = new System.Drawing.Point(132, 8);
            this.btnAddRule.Size = new System.Drawing.Size(117, 28);
            this.btnAddRule.TabIndex = 1;
            this.btnAddRule.Text = "Add rule...";
            this.btnAddRule.Name = "btnAddRule";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.ForeColor = System.Drawing.Color.YellowGreen;
            this.lblStatus.Location = new System.Drawing.Point(260, 15);
            this.lblStatus.Size = new System.Drawing.Size(0, 15);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Name = "lblStatus";
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Size = new System.Drawing.Size(1100, 44);
            this.panel1.TabIndex = 0;
            this.panel1.Controls.Add(this.lblStatus);
            this.panel1.Controls.Add(this.btnAddRule);
            this.panel1.Controls.Add(this.btnRun);
            this.panel1.Name = "panel1";
            // 
            // colDocId
            // 
            this.colDocId.HeaderText = "Doc id";
            this.colDocId.Name = "colDocId";
            // 
            // colValue
            // 
            this.colValue.HeaderText = "Classification";
            this.colValue.Name = "colValue";
            // 
            // colPattern
            // 
            this.colPattern.HeaderText = "Pattern";
            this.colPattern.Name = "colPattern";
            // 
            // colPassPriority
            // 
            this.colPassPriority.HeaderText = "Priority";
            this.colPassPriority.Name = "colPassPriority";
            // 
            // colSource
            // 
            this.colSource.HeaderText = "Result";
            this.colSource.Name = "colSource";
            // 
            // dgvResults
            // 
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.AllowUserToDeleteRows = false;
            this.dgvResults.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvResults.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.dgvResults.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDocId,
            this.colValue,
            this.colPattern,
            this.colPassPriority,
            this.colSource});
            this.dgvResults.DefaultCellStyle.BackColor = System.Drawing.Color.White;
            this.dgvResults.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.dgvResults.Dock = System.Windows.Forms.DockStyle.Left;
            this.dgvResults.Location = new System.Drawing.Point(0, 44);
            this.dgvResults.MultiSelect = false;
            this.dgvResults.ReadOnly = true;
            this.dgvResults.RowHeadersVisible = false;
            this.dgvResults.SelectionChanged += new System.EventHandler(this.dgvResults_SelectionChanged);
            this.dgvResults.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvResults.Size = new System.Drawing.Size(540, 576);
            this.dgvResults.TabIndex = 1;
            this.dgvResults.Name = "dgvResults";
            // 
            // pagerControl1
            // 
            this.pagerControl1.Location = new System.Drawing.Point(6, 6);
            this.pagerControl1.Size = new System.Drawing.Size(534, 25);
            this.pagerControl1.TabIndex = 0;
            this.pagerControl1.Name = "pagerControl1";
            // 
            // cbAnnotations
            // 
            this.cbAnnotations.AutoSize = true;
            this.cbAnnotations.Location = new System.Drawing.Point(6, 36);
            this.cbAnnotations.Size = new System.Drawing.Size(90, 19);
            this.cbAnnotations.TabIndex = 1;
            this.cbAnnotations.Text = "Annotations";
            this.cbAnnotations.Name = "cbAnnotations";
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(540, 44);
            this.panel2.Size = new System.Drawing.Size(560, 60);
            this.panel2.TabIndex = 2;
            this.panel2.Controls.Add(this.cbAnnotations);
            this.panel2.Controls.Add(this.pagerControl1);
            this.panel2.Name = "panel2";
            // 
            // sharpViewer1
            // 
            this.sharpViewer1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.sharpViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sharpViewer1.Location = new System.Drawing.Point(540, 104);
            this.sharpViewer1.Size = new System.Drawing.Size(560, 516);
            this.sharpViewer1.TabIndex = 3;
            this.sharpViewer1.Name = "sharpViewer1";
            // 
            // frmClassificationTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ClientSize = new System.Drawing.Size(1100, 620);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Test evaluations";
            this.Controls.Add(this.sharpViewer1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.dgvResults);
            this.Controls.Add(this.panel1);
            this.Name = "frmClassificationTest";
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnAddRule;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDocId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPattern;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPassPriority;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSource;
        private System.Windows.Forms.DataGridView dgvResults;
        private LorriTo.Accomplice.UI.PagerControl pagerControl1;
        private System.Windows.Forms.CheckBox cbAnnotations;
        private System.Windows.Forms.Panel panel2;
        private JHInc.DevNet.Utils.UI.Viewers.SharpViewer sharpViewer1;
    }
}
