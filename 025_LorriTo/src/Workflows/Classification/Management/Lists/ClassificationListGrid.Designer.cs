namespace LorriTo.Workflows.Classification.Management.Lists
{
    partial class ClassificationListGrid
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlListManagment = new System.Windows.Forms.Panel();
            this.btnDeleteEntry = new System.Windows.Forms.Button();
            this.cmbFilterStyle = new System.Windows.Forms.ComboBox();
            this.cmbFilter = new System.Windows.Forms.ComboBox();
            this.cbImportUpperCase = new System.Windows.Forms.CheckBox();
            this.btnImportFile = new System.Windows.Forms.Button();
            this.btnExportFile = new System.Windows.Forms.Button();
            this.btnApplyListFilter = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSearchFilter = new System.Windows.Forms.TextBox();
            this.btnInsert = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlListManagment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlListManagment
            // 
            this.pnlListManagment.Controls.Add(this.btnDeleteEntry);
            this.pnlListManagment.Controls.Add(this.cmbFilterStyle);
            this.pnlListManagment.Controls.Add(this.cmbFilter);
            this.pnlListManagment.Controls.Add(this.cbImportUpperCase);
            this.pnlListManagment.Controls.Add(this.btnImportFile);
            this.pnlListManagment.Controls.Add(this.btnExportFile);
            this.pnlListManagment.Controls.Add(this.btnApplyListFilter);
            this.pnlListManagment.Controls.Add(this.label2);
            this.pnlListManagment.Controls.Add(this.tbSearchFilter);
            this.pnlListManagment.Controls.Add(this.btnInsert);
            this.pnlListManagment.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlListManagment.Location = new System.Drawing.Point(0, 0);
            this.pnlListManagment.Margin = new System.Windows.Forms.Padding(4);
            this.pnlListManagment.Name = "pnlListManagment";
            this.pnlListManagment.Size = new System.Drawing.Size(886, 90);
            this.pnlListManagment.TabIndex = 4;
            // 
            // btnDeleteEntry
            // 
            this.btnDeleteEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteEntry.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.btnDeleteEntry.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteEntry.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.close_light;
            this.btnDeleteEntry.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnDeleteEntry.Location = new System.Drawing.Point(848, 4);
            this.btnDeleteEntry.Margin = new System.Windows.Forms.Padding(4);
            this.btnDeleteEntry.Name = "btnDeleteEntry";
            this.btnDeleteEntry.Size = new System.Drawing.Size(34, 28);
            this.btnDeleteEntry.TabIndex = 18;
            this.toolTip1.SetToolTip(this.btnDeleteEntry, "Delete classification item");
            this.btnDeleteEntry.UseVisualStyleBackColor = true;
            this.btnDeleteEntry.Click += new System.EventHandler(this.btnDeleteEntry_Click);
            // 
            // cmbFilterStyle
            // 
            this.cmbFilterStyle.FormattingEnabled = true;
            this.cmbFilterStyle.Items.AddRange(new object[] {
            "Contains",
            "Starts with",
            "Ends with",
            "Equals"});
            this.cmbFilterStyle.Location = new System.Drawing.Point(171, 45);
            this.cmbFilterStyle.Margin = new System.Windows.Forms.Padding(4);
            this.cmbFilterStyle.Name = "cmbFilterStyle";
            this.cmbFilterStyle.Size = new System.Drawing.Size(106, 23);
            this.cmbFilterStyle.TabIndex = 17;
            this.cmbFilterStyle.SelectionChangeCommitted += new System.EventHandler(this.cmbFilterStyle_SelectionChangeCommitted);
            // 
            // cmbFilter
            // 
            this.cmbFilter.FormattingEnabled = true;
            this.cmbFilter.Items.AddRange(new object[] {
            "Value",
            "Pattern",
            "PassPriority",
            "Id"});
            this.cmbFilter.Location = new System.Drawing.Point(57, 45);
            this.cmbFilter.Margin = new System.Windows.Forms.Padding(4);
            this.cmbFilter.Name = "cmbFilter";
            this.cmbFilter.Size = new System.Drawing.Size(106, 23);
            this.cmbFilter.TabIndex = 16;
            this.cmbFilter.SelectedIndexChanged += new System.EventHandler(this.cmbFilter_SelectedIndexChanged);
            // 
            // cbImportUpperCase
            // 
            this.cbImportUpperCase.AutoSize = true;
            this.cbImportUpperCase.Checked = true;
            this.cbImportUpperCase.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbImportUpperCase.Location = new System.Drawing.Point(20, 9);
            this.cbImportUpperCase.Margin = new System.Windows.Forms.Padding(4);
            this.cbImportUpperCase.Name = "cbImportUpperCase";
            this.cbImportUpperCase.Size = new System.Drawing.Size(240, 19);
            this.cbImportUpperCase.TabIndex = 12;
            this.cbImportUpperCase.Text = "Import classification value in uppercase";
            this.cbImportUpperCase.UseVisualStyleBackColor = true;
            // 
            // btnImportFile
            // 
            this.btnImportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImportFile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.btnImportFile.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.btnImportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImportFile.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.Download16x;
            this.btnImportFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnImportFile.Location = new System.Drawing.Point(725, 4);
            this.btnImportFile.Margin = new System.Windows.Forms.Padding(4);
            this.btnImportFile.Name = "btnImportFile";
            this.btnImportFile.Size = new System.Drawing.Size(34, 28);
            this.btnImportFile.TabIndex = 7;
            this.toolTip1.SetToolTip(this.btnImportFile, "Import list from file");
            this.btnImportFile.UseVisualStyleBackColor = false;
            this.btnImportFile.Click += new System.EventHandler(this.btnImportFile_Click);
            // 
            // btnExportFile
            // 
            this.btnExportFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportFile.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.btnExportFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportFile.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.FilesDownload_16x16;
            this.btnExportFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnExportFile.Location = new System.Drawing.Point(766, 4);
            this.btnExportFile.Margin = new System.Windows.Forms.Padding(4);
            this.btnExportFile.Name = "btnExportFile";
            this.btnExportFile.Size = new System.Drawing.Size(34, 28);
            this.btnExportFile.TabIndex = 6;
            this.toolTip1.SetToolTip(this.btnExportFile, "Export list to file");
            this.btnExportFile.UseVisualStyleBackColor = true;
            this.btnExportFile.Click += new System.EventHandler(this.btnExportFile_Click);
            // 
            // btnApplyListFilter
            // 
            this.btnApplyListFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApplyListFilter.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.btnApplyListFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApplyListFilter.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.search_glyph_light;
            this.btnApplyListFilter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnApplyListFilter.Location = new System.Drawing.Point(717, 44);
            this.btnApplyListFilter.Margin = new System.Windows.Forms.Padding(4);
            this.btnApplyListFilter.Name = "btnApplyListFilter";
            this.btnApplyListFilter.Size = new System.Drawing.Size(31, 25);
            this.btnApplyListFilter.TabIndex = 5;
            this.btnApplyListFilter.UseVisualStyleBackColor = true;
            this.btnApplyListFilter.Click += new System.EventHandler(this.btnApplyListFilter_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 53);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 15);
            this.label2.TabIndex = 4;
            this.label2.Text = "Filter";
            // 
            // tbSearchFilter
            // 
            this.tbSearchFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSearchFilter.Location = new System.Drawing.Point(284, 46);
            this.tbSearchFilter.Margin = new System.Windows.Forms.Padding(4);
            this.tbSearchFilter.Name = "tbSearchFilter";
            this.tbSearchFilter.Size = new System.Drawing.Size(430, 21);
            this.tbSearchFilter.TabIndex = 3;
            this.tbSearchFilter.TextChanged += new System.EventHandler(this.tbSearchFilter_TextChanged);
            // 
            // btnInsert
            // 
            this.btnInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInsert.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.btnInsert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInsert.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.Add;
            this.btnInsert.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnInsert.Location = new System.Drawing.Point(808, 4);
            this.btnInsert.Margin = new System.Windows.Forms.Padding(4);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(34, 28);
            this.btnInsert.TabIndex = 1;
            this.toolTip1.SetToolTip(this.btnInsert, "Add new classification item");
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(74)))), ((int)(((byte)(74)))));
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(3)))), ((int)(((byte)(115)))), ((int)(((byte)(182)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeight = 28;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.DimGray;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.Location = new System.Drawing.Point(0, 90);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
            this.dataGridView1.RowTemplate.Height = 28;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.Size = new System.Drawing.Size(886, 444);
            this.dataGridView1.TabIndex = 5;
            this.dataGridView1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseDown);
            // 
            // ClassificationListGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.pnlListManagment);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ClassificationListGrid";
            this.Size = new System.Drawing.Size(886, 534);
            this.pnlListManagment.ResumeLayout(false);
            this.pnlListManagment.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel pnlListManagment;
        private System.Windows.Forms.CheckBox cbImportUpperCase;
        private System.Windows.Forms.Button btnImportFile;
        private System.Windows.Forms.Button btnExportFile;
        private System.Windows.Forms.Button btnApplyListFilter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbSearchFilter;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.BindingSource binding = new System.Windows.Forms.BindingSource();
        private System.Windows.Forms.Button btnDeleteEntry;
        private System.Windows.Forms.ComboBox cmbFilter;
        private System.Windows.Forms.ComboBox cmbFilterStyle;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ToolTip toolTip1;

    }
}
