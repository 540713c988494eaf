namespace LorriTo.Workflows.Classification.Management
{
    partial class frmConnectionDetails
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
            this.lblName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblUri = new System.Windows.Forms.Label();
            this.tbUri = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lblDomain = new System.Windows.Forms.Label();
            this.tbDomain = new System.Windows.Forms.TextBox();
            this.lblOrganization = new System.Windows.Forms.Label();
            this.tbOrganization = new System.Windows.Forms.TextBox();
            this.cbProxyEnabled = new System.Windows.Forms.CheckBox();
            this.cbUseDefaultProxy = new System.Windows.Forms.CheckBox();
            this.cbUseDefaultCredentials = new System.Windows.Forms.CheckBox();
            this.lblProxyUri = new System.Windows.Forms.Label();
            this.tbProxyUri = new System.Windows.Forms.TextBox();
            this.lblProxyUserName = new System.Windows.Forms.Label();
            this.tbProxyUserName = new System.Windows.Forms.TextBox();
            this.lblProxyPassword = new System.Windows.Forms.Label();
            this.tbProxyPassword = new System.Windows.Forms.TextBox();
            this.lblProxyDomain = new System.Windows.Forms.Label();
            this.tbProxyDomain = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblValidated = new System.Windows.Forms.Label();
            this.btnTestLogin = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(20, 23);
            this.lblName.Size = new System.Drawing.Size(90, 15);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name";
            this.lblName.Name = "lblName";
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(150, 20);
            this.tbName.Size = new System.Drawing.Size(300, 21);
            this.tbName.TabIndex = 1;
            this.tbName.Name = "tbName";
            // 
            // lblUri
            // 
            this.lblUri.AutoSize = true;
            this.lblUri.Location = new System.Drawing.Point(20, 53);
            this.lblUri.Size = new System.Drawing.Size(90, 15);
            this.lblUri.TabIndex = 2;
            this.lblUri.Text = "Server URL";
            this.lblUri.Name = "lblUri";
            // 
            // tbUri
            // 
            this.tbUri.Location = new System.Drawing.Point(150, 50);
            this.tbUri.Size = new System.Drawing.Size(300, 21);
            this.tbUri.TabIndex = 3;
            this.tbUri.Name = "tbUri";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(20, 83);
            this.lblUserName.Size = new System.Drawing.Size(90, 15);
            this.lblUserName.TabIndex = 4;
            this.lblUserName.Text = "User name";
            this.lblUserName.Name = "lblUserName";
            // 
            // tbUserName
            // 
            this.tbUserName.Location = new System.Drawing.Point(150, 80);
            this.tbUserName.Size = new System.Drawing.Size(300, 21);
            this.tbUserName.TabIndex = 5;
            this.tbUserName.Name = "tbUserName";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(20, 113);
            this.lblPassword.Size = new System.Drawing.Size(90, 15);
            this.lblPassword.TabIndex = 6;
            this.lblPassword.Text = "Password";
            this.lblPassword.Name = "lblPassword";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(150, 110);
            this.tbPassword.Size = new System.Drawing.Size(300, 21);
            this.tbPassword.TabIndex = 7;
            this.tbPassword.UseSystemPasswordChar = true;
            this.tbPassword.Name = "tbPassword";
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(20, 143);
            this.lblDomain.Size = new System.Drawing.Size(90, 15);
            this.lblDomain.TabIndex = 8;
            this.lblDomain.Text = "Domain";
            this.lblDomain.Name = "lblDomain";
            // 
            // tbDomain
            // 
            this.tbDomain.Location = new System.Drawing.Point(150, 140);
            this.tbDomain.Size = new System.Drawing.Size(300, 21);
            this.tbDomain.TabIndex = 9;
            this.tbDomain.Name = "tbDomain";
            // 
            // lblOrganization
            // 
            this.lblOrganization.AutoSize = true;
            this.lblOrganization.Location = new System.Drawing.Point(20, 173);
            this.lblOrganization.Size = new System.Drawing.Size(90, 15);
            this.lblOrganization.TabIndex = 10;
            this.lblOrganization.Text = "Organization";
            this.lblOrganization.Name = "lblOrganization";
            // 
            // tbOrganization
            // 
            this.tbOrganization.Location = new System.Drawing.Point(150, 170);
            this.tbOrganization.Size = new System.Drawing.Size(300, 21);
            this.tbOrganization.TabIndex = 11;
            this.tbOrganization.Name = "tbOrganization";
            // 
            // cbProxyEnabled
            // 
            this.cbProxyEnabled.AutoSize = true;
            this.cbProxyEnabled.Location = new System.Drawing.Point(20, 210);
            this.cbProxyEnabled.Size = new System.Drawing.Size(90, 19);
            this.cbProxyEnabled.TabIndex = 20;
            this.cbProxyEnabled.Text = "Use a proxy";
            this.cbProxyEnabled.Name = "cbProxyEnabled";
            // 
            // cbUseDefaultProxy
            // 
            this.cbUseDefaultProxy.AutoSize = true;
            this.cbUseDefaultProxy.Location = new System.Drawing.Point(150, 210);
            this.cbUseDefaultProxy.Size = new System.Drawing.Size(120, 19);
            this.cbUseDefaultProxy.TabIndex = 21;
            this.cbUseDefaultProxy.Text = "Default proxy";
            this.cbUseDefaultProxy.Name = "cbUseDefaultProxy";
            // 
            // cbUseDefaultCredentials
            // 
            this.cbUseDefaultCredentials.AutoSize = true;
            this.cbUseDefaultCredentials.Location = new System.Drawing.Point(290, 210);
            this.cbUseDefaultCredentials.Size = new System.Drawing.Size(140, 19);
            this.cbUseDefaultCredentials.TabIndex = 22;
            this.cbUseDefaultCredentials.Text = "Default credentials";
            this.cbUseDefaultCredentials.Name = "cbUseDefaultCredentials";
            // 
            // lblProxyUri
            // 
            this.lblProxyUri.AutoSize = true;
            this.lblProxyUri.Location = new System.Drawing.Point(20, 243);
            this.lblProxyUri.Size = new System.Drawing.Size(90, 15);
            this.lblProxyUri.TabIndex = 12;
            this.lblProxyUri.Text = "Proxy address";
            this.lblProxyUri.Name = "lblProxyUri";
            // 
            // tbProxyUri
            // 
            this.tbProxyUri.Location = new System.Drawing.Point(150, 240);
            this.tbProxyUri.Size = new System.Drawing.Size(300, 21);
            this.tbProxyUri.TabIndex = 13;
            this.tbProxyUri.Name = "tbProxyUri";
            // 
            // lblProxyUserName
            // 
            this.lblProxyUserName.AutoSize = true;
            this.lblProxyUserName.Location = new System.Drawing.Point(20, 273);
            this.lblProxyUserName.Size = new System.Drawing.Size(90, 15);
            this.lblProxyUserName.TabIndex = 14;
            this.lblProxyUserName.Text = "Proxy user";
            this.lblProxyUserName.Name = "lblProxyUserName";
            // 
            // tbProxyUserName
            // 
            this.tbProxyUserName.Location = new System.Drawing.Point(150, 270);
            this.tbProxyUserName.Size = new System.Drawing.Size(300, 21);
            this.tbProxyUserName.TabIndex = 15;
            this.tbProxyUserName.Name = "tbProxyUserName";
            // 
            // lblProxyPassword
            // 
            this.lblProxyPassword.AutoSize = true;
            this.lblProxyPassword.Location = new System.Drawing.Point(20, 303);
            this.lblProxyPassword.Size = new System.Drawing.Size(90, 15);
            this.lblProxyPassword.TabIndex = 16;
            this.lblProxyPassword.Text = "Proxy password";
            this.lblProxyPassword.Name = "lblProxyPassword";
            // 
            // tbProxyPassword
            // 
            this.tbProxyPassword.Location = new System.Drawing.Point(150, 300);
            this.tbProxyPassword.Size = new System.Drawing.Size(300, 21);
            this.tbProxyPassword.TabIndex = 17;
            this.tbProxyPassword.UseSystemPasswordChar = true;
            this.tbProxyPassword.Name = "tbProxyPassword";
            // 
            // lblProxyDomain
            // 
            this.lblProxyDomain.AutoSize = true;
            this.lblProxyDomain.Location = new System.Drawing.Point(20, 333);
            this.lblProxyDomain.Size = new System.Drawing.Size(90, 15);
            this.lblProxyDomain.TabIndex = 18;
            this.lblProxyDomain.Text = "Proxy domain";
            this.lblProxyDomain.Name = "lblProxyDomain";
            // 
            // tbProxyDomain
            // 
            this.tbProxyDomain.Location = new System.Drawing.Point(150, 330);
            this.tbProxyDomain.Size = new System.Drawing.Size(300, 21);
            this.tbProxyDomain.TabIndex = 19;
            this.tbProxyDomain.Name = "tbProxyDomain";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 375);
            this.label1.Size = new System.Drawing.Size(58, 15);
            this.label1.TabIndex = 40;
            this.label1.Text = "Validated";
            this.label1.Name = "label1";
            // 
            // lblValidated
            // 
            this.lblValidated.AutoSize = true;
            this.lblValidated.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValidated.ForeColor = System.Drawing.Color.Red;
            this.lblValidated.Location = new System.Drawing.Point(150, 375);
            this.lblValidated.Size = new System.Drawing.Size(42, 15);
            this.lblValidated.TabIndex = 41;
            this.lblValidated.Text = "False";
            this.lblValidated.Name = "lblValidated";
            // 
            // btnTestLogin
            // 
            this.btnTestLogin.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnTestLogin.FlatAppearance.BorderSize = 0;
            this.btnTestLogin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnTestLogin.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnTestLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTestLogin.UseVisualStyleBackColor = false;
            this.btnTestLogin.Click += new System.EventHandler(this.btnTestLogin_Click);
            this.btnTestLogin.Location = new System.Drawing.Point(20, 410);
            this.btnTestLogin.Size = new System.Drawing.Size(117, 28);
            this.btnTestLogin.TabIndex = 42;
            this.btnTestLogin.Text = "Test login";
            this.btnTestLogin.Name = "btnTestLogin";
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnSave.Location = new System.Drawing.Point(230, 410);
            this.btnSave.Size = new System.Drawing.Size(97, 28);
            this.btnSave.TabIndex = 43;
            this.btnSave.Text = "Save";
            this.btnSave.Name = "btnSave";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.Location = new System.Drawing.Point(333, 410);
            this.btnCancel.Size = new System.Drawing.Size(97, 28);
            this.btnCancel.TabIndex = 44;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            // 
            // frmConnectionDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ClientSize = new System.Drawing.Size(775, 533);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Text = "Connection";
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnTestLogin);
            this.Controls.Add(this.lblValidated);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbProxyDomain);
            this.Controls.Add(this.lblProxyDomain);
            this.Controls.Add(this.tbProxyPassword);
            this.Controls.Add(this.lblProxyPassword);
            this.Controls.Add(this.tbProxyUserName);
            this.Controls.Add(this.lblProxyUserName);
            this.Controls.Add(this.tbProxyUri);
            this.Controls.Add(this.lblProxyUri);
            this.Controls.Add(this.cbUseDefaultCredentials);
            this.Controls.Add(this.cbUseDefaultProxy);
            this.Controls.Add(this.cbProxyEnabled);
            this.Controls.Add(this.tbOrganization);
            this.Controls.Add(this.lblOrganization);
            this.Controls.Add(this.tbDomain);
            this.Controls.Add(this.lblDomain);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.tbUserName);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.tbUri);
            this.Controls.Add(this.lblUri);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lblName);
            this.Name = "frmConnectionDetails";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblUri;
        private System.Windows.Forms.TextBox tbUri;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.TextBox tbDomain;
        private System.Windows.Forms.Label lblOrganization;
        private System.Windows.Forms.TextBox tbOrganization;
        private System.Windows.Forms.CheckBox cbProxyEnabled;
        private System.Windows.Forms.CheckBox cbUseDefaultProxy;
        private System.Windows.Forms.CheckBox cbUseDefaultCredentials;
        private System.Windows.Forms.Label lblProxyUri;
        private System.Windows.Forms.TextBox tbProxyUri;
        private System.Windows.Forms.Label lblProxyUserName;
        private System.Windows.Forms.TextBox tbProxyUserName;
        private System.Windows.Forms.Label lblProxyPassword;
        private System.Windows.Forms.TextBox tbProxyPassword;
        private System.Windows.Forms.Label lblProxyDomain;
        private System.Windows.Forms.TextBox tbProxyDomain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblValidated;
        private System.Windows.Forms.Button btnTestLogin;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
