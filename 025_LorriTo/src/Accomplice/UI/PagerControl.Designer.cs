namespace LorriTo.Accomplice.UI
{
  partial class PagerControl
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

    private void InitializeComponent()
    {
      this.tbSection = new System.Windows.Forms.TextBox();
      this.tbPage = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.lblNextPage = new System.Windows.Forms.Label();
      this.lblPrevPage = new System.Windows.Forms.Label();
      this.lblNextSection = new System.Windows.Forms.Label();
      this.lblPrevSection = new System.Windows.Forms.Label();
      this.lblLoading = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // tbSection
      // 
      this.tbSection.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.tbSection.Location = new System.Drawing.Point(112, 3);
      this.tbSection.Name = "tbSection";
      this.tbSection.Size = new System.Drawing.Size(117, 20);
      this.tbSection.TabIndex = 1;
      this.tbSection.Text = "0 of 0";
      this.tbSection.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // tbPage
      // 
      this.tbPage.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.tbPage.Location = new System.Drawing.Point(356, 3);
      this.tbPage.Name = "tbPage";
      this.tbPage.Size = new System.Drawing.Size(117, 20);
      this.tbPage.TabIndex = 4;
      this.tbPage.Text = "0 of 0";
      this.tbPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label3
      // 
      this.label3.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(34, 6);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(43, 13);
      this.label3.TabIndex = 6;
      this.label3.Text = "Section";
      // 
      // label4
      // 
      this.label4.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(281, 6);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(32, 13);
      this.label4.TabIndex = 7;
      this.label4.Text = "Page";
      // 
      // lblNextPage
      // 
      this.lblNextPage.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.lblNextPage.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.right_arrow;
      this.lblNextPage.Location = new System.Drawing.Point(476, 1);
      this.lblNextPage.Name = "lblNextPage";
      this.lblNextPage.Size = new System.Drawing.Size(35, 23);
      this.lblNextPage.TabIndex = 5;
      this.lblNextPage.Click += new System.EventHandler(this.lblNextPage_Click);
      // 
      // lblPrevPage
      // 
      this.lblPrevPage.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.lblPrevPage.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.left_arrow;
      this.lblPrevPage.Location = new System.Drawing.Point(319, 1);
      this.lblPrevPage.Name = "lblPrevPage";
      this.lblPrevPage.Size = new System.Drawing.Size(35, 23);
      this.lblPrevPage.TabIndex = 3;
      this.lblPrevPage.Click += new System.EventHandler(this.lblPrevPage_Click);
      // 
      // lblNextSection
      // 
      this.lblNextSection.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.lblNextSection.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.right_arrow;
      this.lblNextSection.Location = new System.Drawing.Point(232, 1);
      this.lblNextSection.Name = "lblNextSection";
      this.lblNextSection.Size = new System.Drawing.Size(35, 23);
      this.lblNextSection.TabIndex = 2;
      this.lblNextSection.Click += new System.EventHandler(this.lblNextSection_Click);
      // 
      // lblPrevSection
      // 
      this.lblPrevSection.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.lblPrevSection.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.left_arrow;
      this.lblPrevSection.Location = new System.Drawing.Point(75, 1);
      this.lblPrevSection.Name = "lblPrevSection";
      this.lblPrevSection.Size = new System.Drawing.Size(35, 23);
      this.lblPrevSection.TabIndex = 0;
      this.lblPrevSection.Click += new System.EventHandler(this.lblPrevSection_Click);
      // 
      // lblLoading
      // 
      this.lblLoading.BackColor = System.Drawing.Color.White;
      this.lblLoading.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.image_651856;
      this.lblLoading.Location = new System.Drawing.Point(0, 0);
      this.lblLoading.Name = "lblLoading";
      this.lblLoading.Size = new System.Drawing.Size(28, 25);
      this.lblLoading.TabIndex = 8;
      this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.lblLoading.Visible = false;
      // 
      // PagerControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.lblNextPage);
      this.Controls.Add(this.tbPage);
      this.Controls.Add(this.lblPrevPage);
      this.Controls.Add(this.lblNextSection);
      this.Controls.Add(this.tbSection);
      this.Controls.Add(this.lblPrevSection);
      this.Controls.Add(this.lblLoading);
      this.Name = "PagerControl";
      this.Size = new System.Drawing.Size(534, 25);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Label lblPrevSection;
    private System.Windows.Forms.TextBox tbSection;
    private System.Windows.Forms.Label lblNextSection;
    private System.Windows.Forms.Label lblNextPage;
    private System.Windows.Forms.TextBox tbPage;
    private System.Windows.Forms.Label lblPrevPage;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label lblLoading;
  }
}
