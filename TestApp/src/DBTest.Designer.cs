namespace TestApp
{
    partial class DBTest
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
            this.cmdOpen = new System.Windows.Forms.Button();
            this.txtDisplay = new System.Windows.Forms.TextBox();
            this.cmdClose = new System.Windows.Forms.Button();
            this.cmdInsertLog = new System.Windows.Forms.Button();
            this.cmdUpdateLog = new System.Windows.Forms.Button();
            this.cmdUpdateReport = new System.Windows.Forms.Button();
            this.cmdInsertReport = new System.Windows.Forms.Button();
            this.cmdInsertJoin = new System.Windows.Forms.Button();
            this.cmdDeleteJoins = new System.Windows.Forms.Button();
            this.cmdCycleByKey = new System.Windows.Forms.Button();
            this.cmdReportByDates = new System.Windows.Forms.Button();
            this.cmdLogByDatesNumbers = new System.Windows.Forms.Button();
            this.cmdLogByKeys = new System.Windows.Forms.Button();
            this.cmdLogByReport = new System.Windows.Forms.Button();
            this.cmdLogByKey = new System.Windows.Forms.Button();
            this.cmdLogByDates = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmdOpen
            // 
            this.cmdOpen.Location = new System.Drawing.Point(1, 12);
            this.cmdOpen.Name = "cmdOpen";
            this.cmdOpen.Size = new System.Drawing.Size(116, 23);
            this.cmdOpen.TabIndex = 0;
            this.cmdOpen.Text = "Open Connection";
            this.cmdOpen.UseVisualStyleBackColor = true;
            this.cmdOpen.Click += new System.EventHandler(this.cmdOpen_Click);
            // 
            // txtDisplay
            // 
            this.txtDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDisplay.Location = new System.Drawing.Point(257, 12);
            this.txtDisplay.Multiline = true;
            this.txtDisplay.Name = "txtDisplay";
            this.txtDisplay.Size = new System.Drawing.Size(421, 226);
            this.txtDisplay.TabIndex = 1;
            // 
            // cmdClose
            // 
            this.cmdClose.Location = new System.Drawing.Point(1, 41);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(116, 23);
            this.cmdClose.TabIndex = 2;
            this.cmdClose.Text = "Close Connection";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // cmdInsertLog
            // 
            this.cmdInsertLog.Location = new System.Drawing.Point(1, 70);
            this.cmdInsertLog.Name = "cmdInsertLog";
            this.cmdInsertLog.Size = new System.Drawing.Size(116, 23);
            this.cmdInsertLog.TabIndex = 3;
            this.cmdInsertLog.Text = "Insert Log Record";
            this.cmdInsertLog.UseVisualStyleBackColor = true;
            this.cmdInsertLog.Click += new System.EventHandler(this.cmdInsertLog_Click);
            // 
            // cmdUpdateLog
            // 
            this.cmdUpdateLog.Location = new System.Drawing.Point(1, 99);
            this.cmdUpdateLog.Name = "cmdUpdateLog";
            this.cmdUpdateLog.Size = new System.Drawing.Size(116, 23);
            this.cmdUpdateLog.TabIndex = 4;
            this.cmdUpdateLog.Text = "Update Log Record";
            this.cmdUpdateLog.UseVisualStyleBackColor = true;
            this.cmdUpdateLog.Click += new System.EventHandler(this.cmdUpdateLog_Click);
            // 
            // cmdUpdateReport
            // 
            this.cmdUpdateReport.Location = new System.Drawing.Point(1, 157);
            this.cmdUpdateReport.Name = "cmdUpdateReport";
            this.cmdUpdateReport.Size = new System.Drawing.Size(116, 23);
            this.cmdUpdateReport.TabIndex = 6;
            this.cmdUpdateReport.Text = "Update Cycle Report";
            this.cmdUpdateReport.UseVisualStyleBackColor = true;
            this.cmdUpdateReport.Click += new System.EventHandler(this.cmdUpdateReport_Click);
            // 
            // cmdInsertReport
            // 
            this.cmdInsertReport.Location = new System.Drawing.Point(1, 128);
            this.cmdInsertReport.Name = "cmdInsertReport";
            this.cmdInsertReport.Size = new System.Drawing.Size(116, 23);
            this.cmdInsertReport.TabIndex = 5;
            this.cmdInsertReport.Text = "Insert Cycle Report";
            this.cmdInsertReport.UseVisualStyleBackColor = true;
            this.cmdInsertReport.Click += new System.EventHandler(this.cmdInsertReport_Click);
            // 
            // cmdInsertJoin
            // 
            this.cmdInsertJoin.Location = new System.Drawing.Point(1, 186);
            this.cmdInsertJoin.Name = "cmdInsertJoin";
            this.cmdInsertJoin.Size = new System.Drawing.Size(116, 23);
            this.cmdInsertJoin.TabIndex = 7;
            this.cmdInsertJoin.Text = "Insert Join Records";
            this.cmdInsertJoin.UseVisualStyleBackColor = true;
            this.cmdInsertJoin.Click += new System.EventHandler(this.cmdInsertJoin_Click);
            // 
            // cmdDeleteJoins
            // 
            this.cmdDeleteJoins.Location = new System.Drawing.Point(1, 215);
            this.cmdDeleteJoins.Name = "cmdDeleteJoins";
            this.cmdDeleteJoins.Size = new System.Drawing.Size(116, 23);
            this.cmdDeleteJoins.TabIndex = 8;
            this.cmdDeleteJoins.Text = "Delete Join Records";
            this.cmdDeleteJoins.UseVisualStyleBackColor = true;
            this.cmdDeleteJoins.Click += new System.EventHandler(this.cmdDeleteJoins_Click);
            // 
            // cmdCycleByKey
            // 
            this.cmdCycleByKey.Location = new System.Drawing.Point(123, 215);
            this.cmdCycleByKey.Name = "cmdCycleByKey";
            this.cmdCycleByKey.Size = new System.Drawing.Size(128, 23);
            this.cmdCycleByKey.TabIndex = 16;
            this.cmdCycleByKey.Text = "Select Cycle By Key";
            this.cmdCycleByKey.UseVisualStyleBackColor = true;
            this.cmdCycleByKey.Click += new System.EventHandler(this.cmdCycleByKey_Click);
            // 
            // cmdReportByDates
            // 
            this.cmdReportByDates.Location = new System.Drawing.Point(123, 186);
            this.cmdReportByDates.Name = "cmdReportByDates";
            this.cmdReportByDates.Size = new System.Drawing.Size(128, 23);
            this.cmdReportByDates.TabIndex = 15;
            this.cmdReportByDates.Text = "Select Cycle By Dates";
            this.cmdReportByDates.UseVisualStyleBackColor = true;
            this.cmdReportByDates.Click += new System.EventHandler(this.cmdReportByDates_Click);
            // 
            // cmdLogByDatesNumbers
            // 
            this.cmdLogByDatesNumbers.Location = new System.Drawing.Point(123, 128);
            this.cmdLogByDatesNumbers.Name = "cmdLogByDatesNumbers";
            this.cmdLogByDatesNumbers.Size = new System.Drawing.Size(128, 23);
            this.cmdLogByDatesNumbers.TabIndex = 13;
            this.cmdLogByDatesNumbers.Text = "Select Log By Numbers";
            this.cmdLogByDatesNumbers.UseVisualStyleBackColor = true;
            this.cmdLogByDatesNumbers.Click += new System.EventHandler(this.cmdLogByDatesNumbers_Click);
            // 
            // cmdLogByKeys
            // 
            this.cmdLogByKeys.Location = new System.Drawing.Point(123, 99);
            this.cmdLogByKeys.Name = "cmdLogByKeys";
            this.cmdLogByKeys.Size = new System.Drawing.Size(128, 23);
            this.cmdLogByKeys.TabIndex = 12;
            this.cmdLogByKeys.Text = "Select Log By Keys";
            this.cmdLogByKeys.UseVisualStyleBackColor = true;
            this.cmdLogByKeys.Click += new System.EventHandler(this.cmdLogByKeys_Click);
            // 
            // cmdLogByReport
            // 
            this.cmdLogByReport.Location = new System.Drawing.Point(123, 70);
            this.cmdLogByReport.Name = "cmdLogByReport";
            this.cmdLogByReport.Size = new System.Drawing.Size(128, 23);
            this.cmdLogByReport.TabIndex = 11;
            this.cmdLogByReport.Text = "Select Log By Report";
            this.cmdLogByReport.UseVisualStyleBackColor = true;
            this.cmdLogByReport.Click += new System.EventHandler(this.cmdLogByReport_Click);
            // 
            // cmdLogByKey
            // 
            this.cmdLogByKey.Location = new System.Drawing.Point(123, 41);
            this.cmdLogByKey.Name = "cmdLogByKey";
            this.cmdLogByKey.Size = new System.Drawing.Size(128, 23);
            this.cmdLogByKey.TabIndex = 10;
            this.cmdLogByKey.Text = "Select Log By Key";
            this.cmdLogByKey.UseVisualStyleBackColor = true;
            this.cmdLogByKey.Click += new System.EventHandler(this.cmdLogByKey_Click);
            // 
            // cmdLogByDates
            // 
            this.cmdLogByDates.Location = new System.Drawing.Point(123, 12);
            this.cmdLogByDates.Name = "cmdLogByDates";
            this.cmdLogByDates.Size = new System.Drawing.Size(128, 23);
            this.cmdLogByDates.TabIndex = 9;
            this.cmdLogByDates.Text = "Select Log By Dates";
            this.cmdLogByDates.UseVisualStyleBackColor = true;
            this.cmdLogByDates.Click += new System.EventHandler(this.cmdLogByDates_Click);
            // 
            // DBTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(685, 246);
            this.Controls.Add(this.cmdCycleByKey);
            this.Controls.Add(this.cmdReportByDates);
            this.Controls.Add(this.cmdLogByDatesNumbers);
            this.Controls.Add(this.cmdLogByKeys);
            this.Controls.Add(this.cmdLogByReport);
            this.Controls.Add(this.cmdLogByKey);
            this.Controls.Add(this.cmdLogByDates);
            this.Controls.Add(this.cmdDeleteJoins);
            this.Controls.Add(this.cmdInsertJoin);
            this.Controls.Add(this.cmdUpdateReport);
            this.Controls.Add(this.cmdInsertReport);
            this.Controls.Add(this.cmdUpdateLog);
            this.Controls.Add(this.cmdInsertLog);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.txtDisplay);
            this.Controls.Add(this.cmdOpen);
            this.Name = "DBTest";
            this.Text = "DBTest";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button cmdOpen;
        private System.Windows.Forms.TextBox txtDisplay;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdInsertLog;
        private System.Windows.Forms.Button cmdUpdateLog;
        private System.Windows.Forms.Button cmdUpdateReport;
        private System.Windows.Forms.Button cmdInsertReport;
        private System.Windows.Forms.Button cmdInsertJoin;
        private System.Windows.Forms.Button cmdDeleteJoins;
        private System.Windows.Forms.Button cmdCycleByKey;
        private System.Windows.Forms.Button cmdReportByDates;
        private System.Windows.Forms.Button cmdLogByDatesNumbers;
        private System.Windows.Forms.Button cmdLogByKeys;
        private System.Windows.Forms.Button cmdLogByReport;
        private System.Windows.Forms.Button cmdLogByKey;
        private System.Windows.Forms.Button cmdLogByDates;
    }
}
