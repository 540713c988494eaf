namespace LorriTo.Workflows.Classification.Management
{
		partial class frmManagement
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

				#region Windows Form Designer generated code

				/// <summary>
				/// Required method for Designer support - do not modify
				/// the contents of this method with the code editor.
				/// </summary>
				private void InitializeComponent()
				{
            this.components = new System.ComponentModel.Container();
            MinoZa.DevNet.Utils.UI.Listviews.MenuListButton menuListButton1 = new MinoZa.DevNet.Utils.UI.Listviews.MenuListButton();
            MinoZa.DevNet.Utils.UI.Listviews.MenuListButton menuListButton2 = new MinoZa.DevNet.Utils.UI.Listviews.MenuListButton();
            MinoZa.DevNet.Utils.UI.Listviews.MenuListButton menuListButton3 = new MinoZa.DevNet.Utils.UI.Listviews.MenuListButton();
            MinoZa.DevNet.Utils.UI.Listviews.MenuListButton menuListButton4 = new MinoZa.DevNet.Utils.UI.Listviews.MenuListButton();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmManagement));
            this.visualTabs1 = new MinoZa.DevNet.Utils.UI.Tabs.VisualTabs();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.menuGridAddRemoveConnections = new MinoZa.DevNet.Utils.UI.Listviews.MenuGridButtons();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlConnectionContainer = new System.Windows.Forms.Panel();
            this.lblState = new System.Windows.Forms.Label();
            this.menuListConnections = new MinoZa.DevNet.Utils.UI.Listviews.MenuListButtons();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.pnlClassificationContainer = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pnlClassificationTaskEditorContainer = new System.Windows.Forms.Panel();
            this.menuGridAddRemoveClassificationTasks = new MinoZa.DevNet.Utils.UI.Listviews.MenuGridButtons();
            this.menuListClassificationTasks = new MinoZa.DevNet.Utils.UI.Listviews.MenuListButtons();
            this.label2 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlServiceController = new System.Windows.Forms.Panel();
            this.lblUac = new System.Windows.Forms.Label();
            this.lblServiceControl = new System.Windows.Forms.Label();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.lblServiceHeading = new System.Windows.Forms.Label();
            this.lblServiceState = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.serviceController1 = new System.ServiceProcess.ServiceController();
            this.visualTabs1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.pnlClassificationContainer.SuspendLayout();
            this.panel3.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.pnlServiceController.SuspendLayout();
            this.SuspendLayout();
            // 
            // visualTabs1
            // 
            this.visualTabs1.Background = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.visualTabs1.Controls.Add(this.tabPage1);
            this.visualTabs1.Controls.Add(this.tabPage2);
            this.visualTabs1.Cursor = System.Windows.Forms.Cursors.Default;
            this.visualTabs1.DisabledTabBackground = System.Drawing.SystemColors.InactiveCaption;
            this.visualTabs1.DisabledTabForeground = System.Drawing.SystemColors.InactiveCaptionText;
            this.visualTabs1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.visualTabs1.Font = new System.Drawing.Font("Franklin Gothic Medium Cond", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.visualTabs1.Location = new System.Drawing.Point(0, 74);
            this.visualTabs1.Name = "visualTabs1";
            this.visualTabs1.Padding = new System.Drawing.Point(20, 2);
            this.visualTabs1.SelectedIndex = 0;
            this.visualTabs1.SelectedTabBackground = System.Drawing.Color.DodgerBlue;
            this.visualTabs1.SelectedTabForeground = System.Drawing.Color.White;
            this.visualTabs1.Size = new System.Drawing.Size(1080, 685);
            this.visualTabs1.TabBackground = System.Drawing.Color.SlateGray;
            this.visualTabs1.TabForeground = System.Drawing.Color.WhiteSmoke;
            this.visualTabs1.TabIndex = 0;
            this.visualTabs1.TabPagesLocked.Add(this.tabPage1);
            this.visualTabs1.TabPagesLocked.Add(this.tabPage2);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1038, 621);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Connections";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.menuGridAddRemoveConnections);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.menuListConnections);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1032, 615);
            this.panel1.TabIndex = 0;
            // 
            // menuGridAddRemoveConnections
            // 
            this.menuGridAddRemoveConnections.AllowMultiSelect = false;
            this.menuGridAddRemoveConnections.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.menuGridAddRemoveConnections.AutoScroll = true;
            this.menuGridAddRemoveConnections.AutoScrollMinSize = new System.Drawing.Size(177, 29);
            this.menuGridAddRemoveConnections.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            menuListButton1.Caption = "+ Add";
            menuListButton1.IsEnabled = true;
            menuListButton1.IsSelected = false;
            menuListButton1.Item = null;
            menuListButton1.Key = "+ Add";
            menuListButton2.Caption = "- Remove";
            menuListButton2.IsEnabled = false;
            menuListButton2.IsSelected = false;
            menuListButton2.Item = null;
            menuListButton2.Key = "- Remove";
            this.menuGridAddRemoveConnections.Buttons.Add(menuListButton1);
            this.menuGridAddRemoveConnections.Buttons.Add(menuListButton2);
            this.menuGridAddRemoveConnections.ItemSideSpacing = ((short)(2));
            this.menuGridAddRemoveConnections.ItemSpacing = ((short)(2));
            this.menuGridAddRemoveConnections.Location = new System.Drawing.Point(858, 5);
            this.menuGridAddRemoveConnections.Margin = new System.Windows.Forms.Padding(4);
            this.menuGridAddRemoveConnections.MaxButtonWidth = 80;
            this.menuGridAddRemoveConnections.MenuButtonBackColor = System.Drawing.Color.DodgerBlue;
            this.menuGridAddRemoveConnections.MenuButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.menuGridAddRemoveConnections.MenuButtonDisabledBackColor = System.Drawing.Color.DimGray;
            this.menuGridAddRemoveConnections.MenuButtonDisabledForeColor = System.Drawing.Color.White;
            this.menuGridAddRemoveConnections.MenuButtonFont = new System.Drawing.Font("Calibri", 10F);
            this.menuGridAddRemoveConnections.MenuButtonForeColor = System.Drawing.Color.White;
            this.menuGridAddRemoveConnections.MenuButtonMouseOverBackColor = System.Drawing.Color.LightSlateGray;
            this.menuGridAddRemoveConnections.MenuButtonSelectedBackColor = System.Drawing.Color.SlateGray;
            this.menuGridAddRemoveConnections.MenuButtonSelectedForeColor = System.Drawing.Color.White;
            this.menuGridAddRemoveConnections.Name = "menuGridAddRemoveConnections";
            this.menuGridAddRemoveConnections.Size = new System.Drawing.Size(177, 30);
            this.menuGridAddRemoveConnections.StackButtons = true;
            this.menuGridAddRemoveConnections.TabIndex = 3;
            this.menuGridAddRemoveConnections.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.menuGridAddRemoveConnections.ListButtonChanged += new System.EventHandler<MinoZa.DevNet.Utils.UI.Listviews.SelectedListButtonChanged>(this.menuGridButtons1_ListButtonChanged);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.panel2.Controls.Add(this.pnlConnectionContainer);
            this.panel2.Controls.Add(this.lblState);
            this.panel2.Location = new System.Drawing.Point(246, 42);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(782, 568);
            this.panel2.TabIndex = 2;
            // 
            // pnlConnectionContainer
            // 
            this.pnlConnectionContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlConnectionContainer.Location = new System.Drawing.Point(4, 32);
            this.pnlConnectionContainer.Name = "pnlConnectionContainer";
            this.pnlConnectionContainer.Size = new System.Drawing.Size(775, 533);
            this.pnlConnectionContainer.TabIndex = 1;
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(2, 12);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(109, 16);
            this.lblState.TabIndex = 0;
            this.lblState.Text = "Selected: [None]";
            this.lblState.Visible = false;
            // 
            // menuListConnections
            // 
            this.menuListConnections.AllowMultiSelect = false;
            this.menuListConnections.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.menuListConnections.AutoScroll = true;
            this.menuListConnections.AutoScrollMinSize = new System.Drawing.Size(239, 5);
            this.menuListConnections.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.menuListConnections.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.menuListConnections.ForeColor = System.Drawing.Color.White;
            this.menuListConnections.ItemSideSpacing = ((short)(5));
            this.menuListConnections.ItemSpacing = ((short)(5));
            this.menuListConnections.Location = new System.Drawing.Point(5, 42);
            this.menuListConnections.MenuButtonBackColor = System.Drawing.Color.DodgerBlue;
            this.menuListConnections.MenuButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.menuListConnections.MenuButtonDisabledBackColor = System.Drawing.Color.DimGray;
            this.menuListConnections.MenuButtonDisabledForeColor = System.Drawing.Color.White;
            this.menuListConnections.MenuButtonFont = new System.Drawing.Font("Calibri", 10F);
            this.menuListConnections.MenuButtonForeColor = System.Drawing.Color.White;
            this.menuListConnections.MenuButtonMouseOverBackColor = System.Drawing.Color.LightSlateGray;
            this.menuListConnections.MenuButtonSelectedBackColor = System.Drawing.Color.SlateGray;
            this.menuListConnections.MenuButtonSelectedForeColor = System.Drawing.Color.White;
            this.menuListConnections.Name = "menuListConnections";
            this.menuListConnections.Size = new System.Drawing.Size(239, 568);
            this.menuListConnections.TabIndex = 1;
            this.menuListConnections.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.menuListConnections.ListButtonChanged += new System.EventHandler<MinoZa.DevNet.Utils.UI.Listviews.SelectedListButtonChanged>(this.menuListButtons1_ListButtonChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(202, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "DocuWare Platform Connections";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.tabPage2.Controls.Add(this.pnlClassificationContainer);
            this.tabPage2.Location = new System.Drawing.Point(4, 23);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1072, 658);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Classification Tasks";
            // 
            // pnlClassificationContainer
            // 
            this.pnlClassificationContainer.Controls.Add(this.panel3);
            this.pnlClassificationContainer.Controls.Add(this.menuGridAddRemoveClassificationTasks);
            this.pnlClassificationContainer.Controls.Add(this.menuListClassificationTasks);
            this.pnlClassificationContainer.Controls.Add(this.label2);
            this.pnlClassificationContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlClassificationContainer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlClassificationContainer.Location = new System.Drawing.Point(3, 3);
            this.pnlClassificationContainer.Name = "pnlClassificationContainer";
            this.pnlClassificationContainer.Size = new System.Drawing.Size(1066, 652);
            this.pnlClassificationContainer.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.panel3.Controls.Add(this.pnlClassificationTaskEditorContainer);
            this.panel3.Location = new System.Drawing.Point(246, 42);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(816, 605);
            this.panel3.TabIndex = 5;
            // 
            // pnlClassificationTaskEditorContainer
            // 
            this.pnlClassificationTaskEditorContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlClassificationTaskEditorContainer.Location = new System.Drawing.Point(4, 3);
            this.pnlClassificationTaskEditorContainer.Name = "pnlClassificationTaskEditorContainer";
            this.pnlClassificationTaskEditorContainer.Size = new System.Drawing.Size(809, 599);
            this.pnlClassificationTaskEditorContainer.TabIndex = 1;
            // 
            // menuGridAddRemoveClassificationTasks
            // 
            this.menuGridAddRemoveClassificationTasks.AllowMultiSelect = false;
            this.menuGridAddRemoveClassificationTasks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.menuGridAddRemoveClassificationTasks.AutoScroll = true;
            this.menuGridAddRemoveClassificationTasks.AutoScrollMinSize = new System.Drawing.Size(177, 29);
            this.menuGridAddRemoveClassificationTasks.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            menuListButton3.Caption = "+ Add";
            menuListButton3.IsEnabled = true;
            menuListButton3.IsSelected = false;
            menuListButton3.Item = null;
            menuListButton3.Key = "+ Add";
            menuListButton4.Caption = "- Remove";
            menuListButton4.IsEnabled = false;
            menuListButton4.IsSelected = false;
            menuListButton4.Item = null;
            menuListButton4.Key = "- Remove";
            this.menuGridAddRemoveClassificationTasks.Buttons.Add(menuListButton3);
            this.menuGridAddRemoveClassificationTasks.Buttons.Add(menuListButton4);
            this.menuGridAddRemoveClassificationTasks.ItemSideSpacing = ((short)(2));
            this.menuGridAddRemoveClassificationTasks.ItemSpacing = ((short)(2));
            this.menuGridAddRemoveClassificationTasks.Location = new System.Drawing.Point(892, 5);
            this.menuGridAddRemoveClassificationTasks.Margin = new System.Windows.Forms.Padding(4);
            this.menuGridAddRemoveClassificationTasks.MaxButtonWidth = 80;
            this.menuGridAddRemoveClassificationTasks.MenuButtonBackColor = System.Drawing.Color.DodgerBlue;
            this.menuGridAddRemoveClassificationTasks.MenuButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.menuGridAddRemoveClassificationTasks.MenuButtonDisabledBackColor = System.Drawing.Color.DimGray;
            this.menuGridAddRemoveClassificationTasks.MenuButtonDisabledForeColor = System.Drawing.Color.White;
            this.menuGridAddRemoveClassificationTasks.MenuButtonFont = new System.Drawing.Font("Calibri", 10F);
            this.menuGridAddRemoveClassificationTasks.MenuButtonForeColor = System.Drawing.Color.White;
            this.menuGridAddRemoveClassificationTasks.MenuButtonMouseOverBackColor = System.Drawing.Color.LightSlateGray;
            this.menuGridAddRemoveClassificationTasks.MenuButtonSelectedBackColor = System.Drawing.Color.SlateGray;
            this.menuGridAddRemoveClassificationTasks.MenuButtonSelectedForeColor = System.Drawing.Color.White;
            this.menuGridAddRemoveClassificationTasks.Name = "menuGridAddRemoveClassificationTasks";
            this.menuGridAddRemoveClassificationTasks.Size = new System.Drawing.Size(177, 30);
            this.menuGridAddRemoveClassificationTasks.StackButtons = true;
            this.menuGridAddRemoveClassificationTasks.TabIndex = 4;
            this.menuGridAddRemoveClassificationTasks.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.menuGridAddRemoveClassificationTasks.ListButtonChanged += new System.EventHandler<MinoZa.DevNet.Utils.UI.Listviews.SelectedListButtonChanged>(this.menuGridAddRemoveClassificationTasks_ListButtonChanged);
            // 
            // menuListClassificationTasks
            // 
            this.menuListClassificationTasks.AllowMultiSelect = false;
            this.menuListClassificationTasks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.menuListClassificationTasks.AutoScroll = true;
            this.menuListClassificationTasks.AutoScrollMinSize = new System.Drawing.Size(239, 5);
            this.menuListClassificationTasks.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.menuListClassificationTasks.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.menuListClassificationTasks.ForeColor = System.Drawing.Color.White;
            this.menuListClassificationTasks.ItemSideSpacing = ((short)(5));
            this.menuListClassificationTasks.ItemSpacing = ((short)(5));
            this.menuListClassificationTasks.Location = new System.Drawing.Point(5, 42);
            this.menuListClassificationTasks.MenuButtonBackColor = System.Drawing.Color.DodgerBlue;
            this.menuListClassificationTasks.MenuButtonCursor = System.Windows.Forms.Cursors.Hand;
            this.menuListClassificationTasks.MenuButtonDisabledBackColor = System.Drawing.Color.DimGray;
            this.menuListClassificationTasks.MenuButtonDisabledForeColor = System.Drawing.Color.White;
            this.menuListClassificationTasks.MenuButtonFont = new System.Drawing.Font("Calibri", 10F);
            this.menuListClassificationTasks.MenuButtonForeColor = System.Drawing.Color.White;
            this.menuListClassificationTasks.MenuButtonMouseOverBackColor = System.Drawing.Color.LightSlateGray;
            this.menuListClassificationTasks.MenuButtonSelectedBackColor = System.Drawing.Color.SlateGray;
            this.menuListClassificationTasks.MenuButtonSelectedForeColor = System.Drawing.Color.White;
            this.menuListClassificationTasks.Name = "menuListClassificationTasks";
            this.menuListClassificationTasks.Size = new System.Drawing.Size(239, 605);
            this.menuListClassificationTasks.TabIndex = 2;
            this.menuListClassificationTasks.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.menuListClassificationTasks.ListButtonChanged += new System.EventHandler<MinoZa.DevNet.Utils.UI.Listviews.SelectedListButtonChanged>(this.menuListClassificationTasks_ListButtonChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Classification Tasks";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1080, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.toolStripMenuItem1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(95, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // pnlServiceController
            // 
            this.pnlServiceController.Controls.Add(this.lblUac);
            this.pnlServiceController.Controls.Add(this.lblServiceControl);
            this.pnlServiceController.Controls.Add(this.lblServiceHeading);
            this.pnlServiceController.Controls.Add(this.lblServiceState);
            this.pnlServiceController.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlServiceController.Location = new System.Drawing.Point(0, 24);
            this.pnlServiceController.Name = "pnlServiceController";
            this.pnlServiceController.Size = new System.Drawing.Size(1080, 50);
            this.pnlServiceController.TabIndex = 2;
            // 
            // lblUac
            // 
            this.lblUac.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUac.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.lblUac.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblUac.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblUac.Image = global::LorriTo.Workflows.Classification.Management.Properties.Resources.UACShield16;
            this.lblUac.Location = new System.Drawing.Point(929, 9);
            this.lblUac.Name = "lblUac";
            this.lblUac.Size = new System.Drawing.Size(35, 33);
            this.lblUac.TabIndex = 3;
            this.lblUac.Click += new System.EventHandler(this.lblUac_Click);
            // 
            // lblServiceControl
            // 
            this.lblServiceControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblServiceControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(54)))));
            this.lblServiceControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblServiceControl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblServiceControl.ImageIndex = 0;
            this.lblServiceControl.ImageList = this.imageList2;
            this.lblServiceControl.Location = new System.Drawing.Point(1008, 17);
            this.lblServiceControl.Name = "lblServiceControl";
            this.lblServiceControl.Size = new System.Drawing.Size(42, 25);
            this.lblServiceControl.TabIndex = 2;
            this.lblServiceControl.Click += new System.EventHandler(this.lblServiceControl_Click);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "ServiceStart.png");
            this.imageList2.Images.SetKeyName(1, "ServiceStop.png");
            // 
            // lblServiceHeading
            // 
            this.lblServiceHeading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblServiceHeading.AutoSize = true;
            this.lblServiceHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceHeading.Location = new System.Drawing.Point(974, 3);
            this.lblServiceHeading.Name = "lblServiceHeading";
            this.lblServiceHeading.Size = new System.Drawing.Size(76, 12);
            this.lblServiceHeading.TabIndex = 1;
            this.lblServiceHeading.Text = "service controller";
            // 
            // lblServiceState
            // 
            this.lblServiceState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblServiceState.ImageIndex = 0;
            this.lblServiceState.ImageList = this.imageList1;
            this.lblServiceState.Location = new System.Drawing.Point(970, 16);
            this.lblServiceState.Name = "lblServiceState";
            this.lblServiceState.Size = new System.Drawing.Size(25, 26);
            this.lblServiceState.TabIndex = 0;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ServiceNotAvailable.png");
            this.imageList1.Images.SetKeyName(1, "ServiceStopped.png");
            this.imageList1.Images.SetKeyName(2, "ServiceIntermediate.png");
            this.imageList1.Images.SetKeyName(3, "ServiceRunning.png");
            // 
            // serviceController1
            // 
            // Mono has no service control on Linux and throws here; the panel then stays in its
            // "Elevation Required" state.
            try { this.serviceController1.ServiceName = "LorriToClassifier"; } catch (System.NotImplementedException) { }
            // 
            // frmManagement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ClientSize = new System.Drawing.Size(1080, 759);
            this.Controls.Add(this.visualTabs1);
            this.Controls.Add(this.pnlServiceController);
            this.Controls.Add(this.menuStrip1);
            this.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmManagement";
            this.Text = "Classification Management";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmManagement_FormClosing);
            this.Load += new System.EventHandler(this.frmManagement_Load);
            this.visualTabs1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.pnlClassificationContainer.ResumeLayout(false);
            this.pnlClassificationContainer.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.pnlServiceController.ResumeLayout(false);
            this.pnlServiceController.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

				}

				#endregion

				private MinoZa.DevNet.Utils.UI.Tabs.VisualTabs visualTabs1;
				private System.Windows.Forms.TabPage tabPage1;
				private System.Windows.Forms.TabPage tabPage2;
				private System.Windows.Forms.Panel panel1;
				private System.Windows.Forms.Label label1;
				private System.Windows.Forms.Panel panel2;
				private MinoZa.DevNet.Utils.UI.Listviews.MenuListButtons menuListConnections;
				private MinoZa.DevNet.Utils.UI.Listviews.MenuGridButtons menuGridAddRemoveConnections;
				private System.Windows.Forms.Label lblState;
				private System.Windows.Forms.Panel pnlConnectionContainer;
				private System.Windows.Forms.Panel pnlClassificationContainer;
				private System.Windows.Forms.Label label2;
				private MinoZa.DevNet.Utils.UI.Listviews.MenuListButtons menuListClassificationTasks;
				private MinoZa.DevNet.Utils.UI.Listviews.MenuGridButtons menuGridAddRemoveClassificationTasks;
				private System.Windows.Forms.Panel panel3;
				private System.Windows.Forms.Panel pnlClassificationTaskEditorContainer;
				private System.Windows.Forms.MenuStrip menuStrip1;
				private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
				private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
				private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
				private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
				private System.Windows.Forms.Panel pnlServiceController;
				private System.ServiceProcess.ServiceController serviceController1;
				private System.Windows.Forms.Label lblServiceControl;
				private System.Windows.Forms.ImageList imageList2;
				private System.Windows.Forms.Label lblServiceHeading;
				private System.Windows.Forms.Label lblServiceState;
				private System.Windows.Forms.ImageList imageList1;
				private System.Windows.Forms.Label lblUac;
		}
}
