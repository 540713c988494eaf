namespace LorriTo.Workflows.Classification.Management
{
    partial class SchedulerControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                if (mschedule != null && !mschedule.IsDisposed)
                {
                    mschedule.Dispose();
                }

                if (hschedule != null && !hschedule.IsDisposed)
                {
                    hschedule.Dispose();
                }

                if (dschedule != null && !dschedule.IsDisposed)
                {
                    dschedule.Dispose();
                }

                if (wschedule != null && !wschedule.IsDisposed)
                {
                    wschedule.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerControl));
            this.pnlScheduleHeader = new System.Windows.Forms.Panel();
            this.cbEnabled = new System.Windows.Forms.CheckBox();
            this.lblNextRun = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbTimeZones = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.rbWeekly = new System.Windows.Forms.RadioButton();
            this.rbDaily = new System.Windows.Forms.RadioButton();
            this.rbHourly = new System.Windows.Forms.RadioButton();
            this.rbMinutely = new System.Windows.Forms.RadioButton();
            this.cbRecurring = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlMinutely = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.numMinutely = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlHourly = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.numHourly = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.pnlDaily = new System.Windows.Forms.Panel();
            this.cbDailySaturday = new System.Windows.Forms.CheckBox();
            this.cbDailyFriday = new System.Windows.Forms.CheckBox();
            this.cbDailyThursday = new System.Windows.Forms.CheckBox();
            this.cbDailyWednesday = new System.Windows.Forms.CheckBox();
            this.cbDailyTuesday = new System.Windows.Forms.CheckBox();
            this.cbDailyMonday = new System.Windows.Forms.CheckBox();
            this.cbDailySunday = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.pnlMonthly = new System.Windows.Forms.Panel();
            this.pnlWeekly = new System.Windows.Forms.Panel();
            this.rbWeeklyFriday = new System.Windows.Forms.RadioButton();
            this.rbWeeklyThursday = new System.Windows.Forms.RadioButton();
            this.rbWeeklyWednesday = new System.Windows.Forms.RadioButton();
            this.rbWeeklyTuesday = new System.Windows.Forms.RadioButton();
            this.rbWeeklyMonday = new System.Windows.Forms.RadioButton();
            this.rbWeeklySaturday = new System.Windows.Forms.RadioButton();
            this.rbWeeklySunday = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.pnlScheduleHeader.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlMinutely.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMinutely)).BeginInit();
            this.pnlHourly.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHourly)).BeginInit();
            this.pnlDaily.SuspendLayout();
            this.pnlWeekly.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlScheduleHeader
            // 
            resources.ApplyResources(this.pnlScheduleHeader, "pnlScheduleHeader");
            this.pnlScheduleHeader.Controls.Add(this.cbEnabled);
            this.pnlScheduleHeader.Controls.Add(this.lblNextRun);
            this.pnlScheduleHeader.Controls.Add(this.label4);
            this.pnlScheduleHeader.Controls.Add(this.dateTimePicker1);
            this.pnlScheduleHeader.Controls.Add(this.label3);
            this.pnlScheduleHeader.Controls.Add(this.cmbTimeZones);
            this.pnlScheduleHeader.Controls.Add(this.panel1);
            this.pnlScheduleHeader.Controls.Add(this.cbRecurring);
            this.pnlScheduleHeader.Controls.Add(this.label1);
            this.pnlScheduleHeader.Name = "pnlScheduleHeader";
            // 
            // cbEnabled
            // 
            resources.ApplyResources(this.cbEnabled, "cbEnabled");
            this.cbEnabled.Checked = true;
            this.cbEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnabled.Name = "cbEnabled";
            this.cbEnabled.UseVisualStyleBackColor = true;
            this.cbEnabled.CheckedChanged += new System.EventHandler(this.cbEnabled_CheckedChanged);
            // 
            // lblNextRun
            // 
            resources.ApplyResources(this.lblNextRun, "lblNextRun");
            this.lblNextRun.ForeColor = System.Drawing.Color.YellowGreen;
            this.lblNextRun.Name = "lblNextRun";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // dateTimePicker1
            // 
            resources.ApplyResources(this.dateTimePicker1, "dateTimePicker1");
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbTimeZones
            // 
            resources.ApplyResources(this.cmbTimeZones, "cmbTimeZones");
            this.cmbTimeZones.FormattingEnabled = true;
            this.cmbTimeZones.Name = "cmbTimeZones";
            this.cmbTimeZones.SelectionChangeCommitted += new System.EventHandler(this.cmbTimeZones_SelectionChangeCommitted);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.rbWeekly);
            this.panel1.Controls.Add(this.rbDaily);
            this.panel1.Controls.Add(this.rbHourly);
            this.panel1.Controls.Add(this.rbMinutely);
            this.panel1.Name = "panel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbWeekly
            // 
            resources.ApplyResources(this.rbWeekly, "rbWeekly");
            this.rbWeekly.Name = "rbWeekly";
            this.rbWeekly.UseVisualStyleBackColor = true;
            this.rbWeekly.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbDaily
            // 
            resources.ApplyResources(this.rbDaily, "rbDaily");
            this.rbDaily.Name = "rbDaily";
            this.rbDaily.UseVisualStyleBackColor = true;
            this.rbDaily.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbHourly
            // 
            resources.ApplyResources(this.rbHourly, "rbHourly");
            this.rbHourly.Name = "rbHourly";
            this.rbHourly.UseVisualStyleBackColor = true;
            this.rbHourly.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // rbMinutely
            // 
            resources.ApplyResources(this.rbMinutely, "rbMinutely");
            this.rbMinutely.Name = "rbMinutely";
            this.rbMinutely.UseVisualStyleBackColor = true;
            this.rbMinutely.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
            // 
            // cbRecurring
            // 
            resources.ApplyResources(this.cbRecurring, "cbRecurring");
            this.cbRecurring.Checked = true;
            this.cbRecurring.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRecurring.Name = "cbRecurring";
            this.cbRecurring.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pnlMinutely
            // 
            resources.ApplyResources(this.pnlMinutely, "pnlMinutely");
            this.pnlMinutely.Controls.Add(this.label6);
            this.pnlMinutely.Controls.Add(this.numMinutely);
            this.pnlMinutely.Controls.Add(this.label5);
            this.pnlMinutely.Name = "pnlMinutely";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // numMinutely
            // 
            resources.ApplyResources(this.numMinutely, "numMinutely");
            this.numMinutely.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numMinutely.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numMinutely.Name = "numMinutely";
            this.numMinutely.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numMinutely.ValueChanged += new System.EventHandler(this.numMinutely_ValueChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pnlHourly
            // 
            resources.ApplyResources(this.pnlHourly, "pnlHourly");
            this.pnlHourly.Controls.Add(this.label7);
            this.pnlHourly.Controls.Add(this.numHourly);
            this.pnlHourly.Controls.Add(this.label8);
            this.pnlHourly.Name = "pnlHourly";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // numHourly
            // 
            resources.ApplyResources(this.numHourly, "numHourly");
            this.numHourly.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            this.numHourly.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numHourly.Name = "numHourly";
            this.numHourly.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numHourly.ValueChanged += new System.EventHandler(this.numHourly_ValueChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // pnlDaily
            // 
            resources.ApplyResources(this.pnlDaily, "pnlDaily");
            this.pnlDaily.Controls.Add(this.cbDailySaturday);
            this.pnlDaily.Controls.Add(this.cbDailyFriday);
            this.pnlDaily.Controls.Add(this.cbDailyThursday);
            this.pnlDaily.Controls.Add(this.cbDailyWednesday);
            this.pnlDaily.Controls.Add(this.cbDailyTuesday);
            this.pnlDaily.Controls.Add(this.cbDailyMonday);
            this.pnlDaily.Controls.Add(this.cbDailySunday);
            this.pnlDaily.Controls.Add(this.label9);
            this.pnlDaily.Name = "pnlDaily";
            // 
            // cbDailySaturday
            // 
            resources.ApplyResources(this.cbDailySaturday, "cbDailySaturday");
            this.cbDailySaturday.Name = "cbDailySaturday";
            this.cbDailySaturday.UseVisualStyleBackColor = true;
            this.cbDailySaturday.CheckedChanged += new System.EventHandler(this.cbDailySaturday_CheckedChanged);
            // 
            // cbDailyFriday
            // 
            resources.ApplyResources(this.cbDailyFriday, "cbDailyFriday");
            this.cbDailyFriday.Name = "cbDailyFriday";
            this.cbDailyFriday.UseVisualStyleBackColor = true;
            this.cbDailyFriday.CheckedChanged += new System.EventHandler(this.cbDailyFriday_CheckedChanged);
            // 
            // cbDailyThursday
            // 
            resources.ApplyResources(this.cbDailyThursday, "cbDailyThursday");
            this.cbDailyThursday.Name = "cbDailyThursday";
            this.cbDailyThursday.UseVisualStyleBackColor = true;
            this.cbDailyThursday.CheckedChanged += new System.EventHandler(this.cbDailyThursday_CheckedChanged);
            // 
            // cbDailyWednesday
            // 
            resources.ApplyResources(this.cbDailyWednesday, "cbDailyWednesday");
            this.cbDailyWednesday.Name = "cbDailyWednesday";
            this.cbDailyWednesday.UseVisualStyleBackColor = true;
            this.cbDailyWednesday.CheckedChanged += new System.EventHandler(this.cbDailyWednesday_CheckedChanged);
            // 
            // cbDailyTuesday
            // 
            resources.ApplyResources(this.cbDailyTuesday, "cbDailyTuesday");
            this.cbDailyTuesday.Name = "cbDailyTuesday";
            this.cbDailyTuesday.UseVisualStyleBackColor = true;
            this.cbDailyTuesday.CheckedChanged += new System.EventHandler(this.cbDailyTuesday_CheckedChanged);
            // 
            // cbDailyMonday
            // 
            resources.ApplyResources(this.cbDailyMonday, "cbDailyMonday");
            this.cbDailyMonday.Name = "cbDailyMonday";
            this.cbDailyMonday.UseVisualStyleBackColor = true;
            this.cbDailyMonday.CheckedChanged += new System.EventHandler(this.cbDailyMonday_CheckedChanged);
            // 
            // cbDailySunday
            // 
            resources.ApplyResources(this.cbDailySunday, "cbDailySunday");
            this.cbDailySunday.Name = "cbDailySunday";
            this.cbDailySunday.UseVisualStyleBackColor = true;
            this.cbDailySunday.CheckedChanged += new System.EventHandler(this.cbDailySunday_CheckedChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // pnlMonthly
            // 
            resources.ApplyResources(this.pnlMonthly, "pnlMonthly");
            this.pnlMonthly.Name = "pnlMonthly";
            // 
            // pnlWeekly
            // 
            resources.ApplyResources(this.pnlWeekly, "pnlWeekly");
            this.pnlWeekly.Controls.Add(this.rbWeeklyFriday);
            this.pnlWeekly.Controls.Add(this.rbWeeklyThursday);
            this.pnlWeekly.Controls.Add(this.rbWeeklyWednesday);
            this.pnlWeekly.Controls.Add(this.rbWeeklyTuesday);
            this.pnlWeekly.Controls.Add(this.rbWeeklyMonday);
            this.pnlWeekly.Controls.Add(this.rbWeeklySaturday);
            this.pnlWeekly.Controls.Add(this.rbWeeklySunday);
            this.pnlWeekly.Controls.Add(this.label10);
            this.pnlWeekly.Name = "pnlWeekly";
            // 
            // rbWeeklyFriday
            // 
            resources.ApplyResources(this.rbWeeklyFriday, "rbWeeklyFriday");
            this.rbWeeklyFriday.Name = "rbWeeklyFriday";
            this.rbWeeklyFriday.TabStop = true;
            this.rbWeeklyFriday.UseVisualStyleBackColor = true;
            this.rbWeeklyFriday.CheckedChanged += new System.EventHandler(this.rbWeekly_CheckedChanged);
            // 
            // rbWeeklyThursday
            // 
            resources.ApplyResources(this.rbWeeklyThursday, "rbWeeklyThursday");
            this.rbWeeklyThursday.Name = "rbWeeklyThursday";
            this.rbWeeklyThursday.TabStop = true;
            this.rbWeeklyThursday.UseVisualStyleBackColor = true;
            this.rbWeeklyThursday.CheckedChanged += new System.EventHandler(this.rbWeekly_CheckedChanged);
            // 
            // rbWeeklyWednesday
            // 
            resources.ApplyResources(this.rbWeeklyWednesday, "rbWeeklyWednesday");
            this.rbWeeklyWednesday.Name = "rbWeeklyWednesday";
            this.rbWeeklyWednesday.TabStop = true;
            this.rbWeeklyWednesday.UseVisualStyleBackColor = true;
            this.rbWeeklyWednesday.CheckedChanged += new System.EventHandler(this.rbWeekly_CheckedChanged);
            // 
            // rbWeeklyTuesday
            // 
            resources.ApplyResources(this.rbWeeklyTuesday, "rbWeeklyTuesday");
            this.rbWeeklyTuesday.Name = "rbWeeklyTuesday";
            this.rbWeeklyTuesday.TabStop = true;
            this.rbWeeklyTuesday.UseVisualStyleBackColor = true;
            this.rbWeeklyTuesday.CheckedChanged += new System.EventHandler(this.rbWeekly_CheckedChanged);
            // 
            // rbWeeklyMonday
            // 
            resources.ApplyResources(this.rbWeeklyMonday, "rbWeeklyMonday");
            this.rbWeeklyMonday.Name = "rbWeeklyMonday";
            this.rbWeeklyMonday.TabStop = true;
            this.rbWeeklyMonday.UseVisualStyleBackColor = true;
            this.rbWeeklyMonday.CheckedChanged += new System.EventHandler(this.rbWeekly_CheckedChanged);
            // 
            // rbWeeklySaturday
            // 
            resources.ApplyResources(this.rbWeeklySaturday, "rbWeeklySaturday");
            this.rbWeeklySaturday.Name = "rbWeeklySaturday";
            this.rbWeeklySaturday.TabStop = true;
            this.rbWeeklySaturday.UseVisualStyleBackColor = true;
            this.rbWeeklySaturday.CheckedChanged += new System.EventHandler(this.rbWeekly_CheckedChanged);
            // 
            // rbWeeklySunday
            // 
            resources.ApplyResources(this.rbWeeklySunday, "rbWeeklySunday");
            this.rbWeeklySunday.Name = "rbWeeklySunday";
            this.rbWeeklySunday.TabStop = true;
            this.rbWeeklySunday.UseVisualStyleBackColor = true;
            this.rbWeeklySunday.CheckedChanged += new System.EventHandler(this.rbWeekly_CheckedChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // SchedulerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Controls.Add(this.pnlWeekly);
            this.Controls.Add(this.pnlDaily);
            this.Controls.Add(this.pnlMinutely);
            this.Controls.Add(this.pnlHourly);
            this.Controls.Add(this.pnlScheduleHeader);
            this.Controls.Add(this.pnlMonthly);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "SchedulerControl";
            this.pnlScheduleHeader.ResumeLayout(false);
            this.pnlScheduleHeader.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlMinutely.ResumeLayout(false);
            this.pnlMinutely.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMinutely)).EndInit();
            this.pnlHourly.ResumeLayout(false);
            this.pnlHourly.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHourly)).EndInit();
            this.pnlDaily.ResumeLayout(false);
            this.pnlDaily.PerformLayout();
            this.pnlWeekly.ResumeLayout(false);
            this.pnlWeekly.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlScheduleHeader;
        private System.Windows.Forms.Panel pnlMinutely;
        private System.Windows.Forms.Panel pnlHourly;
        private System.Windows.Forms.Panel pnlDaily;
        private System.Windows.Forms.Panel pnlMonthly;
        private System.Windows.Forms.Panel pnlWeekly;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbWeekly;
        private System.Windows.Forms.RadioButton rbDaily;
        private System.Windows.Forms.RadioButton rbHourly;
        private System.Windows.Forms.RadioButton rbMinutely;
        private System.Windows.Forms.CheckBox cbRecurring;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbTimeZones;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numMinutely;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numHourly;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox cbDailySaturday;
        private System.Windows.Forms.CheckBox cbDailyFriday;
        private System.Windows.Forms.CheckBox cbDailyThursday;
        private System.Windows.Forms.CheckBox cbDailyWednesday;
        private System.Windows.Forms.CheckBox cbDailyTuesday;
        private System.Windows.Forms.CheckBox cbDailyMonday;
        private System.Windows.Forms.CheckBox cbDailySunday;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.RadioButton rbWeeklyFriday;
        private System.Windows.Forms.RadioButton rbWeeklyThursday;
        private System.Windows.Forms.RadioButton rbWeeklyWednesday;
        private System.Windows.Forms.RadioButton rbWeeklyTuesday;
        private System.Windows.Forms.RadioButton rbWeeklyMonday;
        private System.Windows.Forms.RadioButton rbWeeklySaturday;
        private System.Windows.Forms.RadioButton rbWeeklySunday;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblNextRun;
        private System.Windows.Forms.CheckBox cbEnabled;
    }
}
