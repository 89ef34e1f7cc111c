/*
 * Tool window that drives a DSD201Simulation by hand. Editing the path box opens the file on the
 * device, and the interval box sets its read timer. Go reads one record at once and starts the
 * timer, Stop halts it, and Get One reads a single record. Each record the device forwards shows
 * the Reading label, and a 250 ms display timer hides it once 500 ms have passed since the last
 * one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvono.SerialDevices
{
	public class dlgDSD_201Simulation : System.Windows.Forms.Form
	{
		internal Button cmdGo;
		internal Label Label1;
		internal Button cmdBrowseCSV;
		internal TextBox txtFilePath;
		internal Label label2;
		internal TextBox txtReadInterval;
		internal Button cmdStop;
		internal System.Windows.Forms.OpenFileDialog dlgOpenFile;
		private Label lblReading;
		private Timer tmrDisplay;
		internal Button cmdGetOne;
        private CheckBox chkRollFile;

        private DSD201Simulation _device = null;
        private DateTime _lastRead = DateTime.Now;
        private TimeSpan _showInterval = new TimeSpan(0, 0, 0, 0, 500); // show LED reading for 500 ms

		private System.ComponentModel.IContainer components = null;

		public dlgDSD_201Simulation() : base()
		{
			InitializeComponent();
		}

		public dlgDSD_201Simulation(DSD201Simulation Device) : base()
		{
			InitializeComponent();
			_device = Device;
			_device.RecordReceived += new RecordReceivedEventHandler(device_RecordReceived);
			tmrDisplay.Tick += new EventHandler(tmrDisplay_Tick);

			// Shows the device's current interval, which is 5000 ms unless changed; setting the
			// text raises TextChanged, which writes the same value back.
			txtReadInterval.Text = _device.RecordReadInterval.ToString();
		}
		#region "*** Form Methods ***"
		/// <summary>
		/// The device opens the file as soon as the text names an existing file. Any other text,
		/// such as a path still being typed, makes the setter throw ArgumentException, which is
		/// ignored.
		/// </summary>
		private void txtFilePath_TextChanged(System.Object sender, System.EventArgs e)
		{
			try
			{
				_device.SimulationFilePath = txtFilePath.Text;
			}
			catch (ArgumentException)
			{
			}
		}

		private void cmdBrowseCSV_Click(System.Object sender, System.EventArgs e)
		{
			// Show the Open dialog
			if (!(txtFilePath.Text == string.Empty) & txtFilePath.Text.Length > 0)
				dlgOpenFile.FileName = txtFilePath.Text;
			if (dlgOpenFile.ShowDialog() == System.Windows.Forms.DialogResult.OK &
                dlgOpenFile.FileName != string.Empty)
				txtFilePath.Text = dlgOpenFile.FileName;
		}

		private void txtReadInterval_TextChanged(System.Object sender, System.EventArgs e)
		{
			try
			{
				// Non-numeric or empty text makes Convert.ToInt32 throw and is ignored, and
				// MaxLength 5 keeps typed values to at most 99999 ms.
				_device.RecordReadInterval = Convert.ToInt32(txtReadInterval.Text);
			}
			catch
			{
			}
		}

		private void device_RecordReceived(object sender, RecordReceivedEventArgs e)
		{
			ReadingLightDelegate lightOn = new ReadingLightDelegate(this.ReadingDisplay);
			object[] args = { true };
			// Record events come from the System.Timers thread for timed reads and from the UI
			// thread for Go and Get One. Invoke puts the label change on the UI thread in both
			// cases.
			lblReading.Invoke(lightOn, args);
			_lastRead = DateTime.Now;
		}

		private void tmrDisplay_Tick(object sender, EventArgs e)
		{
			// With a record at time t and ticks every 250 ms, the label is hidden on the first
			// tick at or after t + 500 ms, so it stays visible for between 500 and 750 ms.
			if (_lastRead.Add(_showInterval) <= DateTime.Now)
			{
				ReadingLightDelegate lightOn = new ReadingLightDelegate(this.ReadingDisplay);
				object[] args = { false };
				lblReading.Invoke(lightOn, args);
			}
		}

		private void cmdGo_Click(System.Object sender, System.EventArgs e)
		{
			// True only when both the path and the interval text are non-empty.
			bool inputsGiven = false;

			if (!(txtFilePath.Text == string.Empty) && txtFilePath.Text.Length > 0)
			{
				if (!(txtReadInterval.Text == string.Empty) && txtReadInterval.Text.Length > 0)
					inputsGiven = true;
			}
			if (!inputsGiven)
				System.Windows.Forms.MessageBox.Show("Comm test file path and read interval are both required");
			else
			{
				// Timer_Elapsed ignores its arguments, so null is passed, and a record appears
				// before the first interval elapses. Only text presence was checked above, so if
				// no file is open this call and each tick do nothing.
				_device.Timer_Elapsed(null, null);     // Get first record
				_device.StartTimer(chkRollFile.Checked);
				cmdGo.Enabled = false;
				cmdStop.Enabled = true;
			}
		}

		private void cmdStop_Click(System.Object sender, System.EventArgs e)
		{
			_device.StopTimer();
			cmdGo.Enabled = true;
			cmdStop.Enabled = false;
		}


		private delegate void ReadingLightDelegate(bool On);
		private void ReadingDisplay(bool On)
		{
			// Writing only on a change avoids setting Visible again on every display tick.
			if (lblReading.Visible != On)
				lblReading.Visible = On;
		}

        #endregion

		private void cmdGetOne_Click(object sender, EventArgs e)
		{
			_device.Timer_Elapsed(null, null);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: tmrDisplay starts enabled at 250 ms, and Stop starts disabled until Go
		/// and Stop toggle it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmdGo = new System.Windows.Forms.Button();
			this.Label1 = new System.Windows.Forms.Label();
			this.cmdBrowseCSV = new System.Windows.Forms.Button();
			this.txtFilePath = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtReadInterval = new System.Windows.Forms.TextBox();
			this.cmdStop = new System.Windows.Forms.Button();
			this.dlgOpenFile = new System.Windows.Forms.OpenFileDialog();
			this.lblReading = new System.Windows.Forms.Label();
			this.tmrDisplay = new System.Windows.Forms.Timer(this.components);
			this.cmdGetOne = new System.Windows.Forms.Button();
			this.chkRollFile = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// cmdGo
			// 
			this.cmdGo.Location = new System.Drawing.Point(361, 34);
			this.cmdGo.Name = "cmdGo";
			this.cmdGo.Size = new System.Drawing.Size(58, 20);
			this.cmdGo.TabIndex = 18;
			this.cmdGo.Text = "Go";
			this.cmdGo.UseVisualStyleBackColor = true;
			this.cmdGo.Click += new System.EventHandler(this.cmdGo_Click);
			// 
			// Label1
			// 
			this.Label1.AutoSize = true;
			this.Label1.Location = new System.Drawing.Point(12, 8);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(83, 13);
			this.Label1.TabIndex = 17;
			this.Label1.Text = "COMM Test File";
			// 
			// cmdBrowseCSV
			// 
			this.cmdBrowseCSV.Location = new System.Drawing.Point(361, 8);
			this.cmdBrowseCSV.Name = "cmdBrowseCSV";
			this.cmdBrowseCSV.Size = new System.Drawing.Size(58, 20);
			this.cmdBrowseCSV.TabIndex = 16;
			this.cmdBrowseCSV.Text = "Browse";
			this.cmdBrowseCSV.UseVisualStyleBackColor = true;
			this.cmdBrowseCSV.Click += new System.EventHandler(this.cmdBrowseCSV_Click);
			// 
			// txtFilePath
			// 
			this.txtFilePath.Location = new System.Drawing.Point(12, 24);
			this.txtFilePath.Name = "txtFilePath";
			this.txtFilePath.Size = new System.Drawing.Size(343, 20);
			this.txtFilePath.TabIndex = 15;
			this.txtFilePath.TextChanged += new System.EventHandler(this.txtFilePath_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(71, 13);
			this.label2.TabIndex = 20;
			this.label2.Text = "Read Interval";
			// 
			// txtReadInterval
			// 
			this.txtReadInterval.Location = new System.Drawing.Point(12, 65);
			this.txtReadInterval.MaxLength = 5;
			this.txtReadInterval.Name = "txtReadInterval";
			this.txtReadInterval.Size = new System.Drawing.Size(71, 20);
			this.txtReadInterval.TabIndex = 21;
			this.txtReadInterval.TextChanged += new System.EventHandler(this.txtReadInterval_TextChanged);
			// 
			// cmdStop
			// 
			this.cmdStop.Enabled = false;
			this.cmdStop.Location = new System.Drawing.Point(361, 86);
			this.cmdStop.Name = "cmdStop";
			this.cmdStop.Size = new System.Drawing.Size(58, 20);
			this.cmdStop.TabIndex = 22;
			this.cmdStop.Text = "Stop";
			this.cmdStop.UseVisualStyleBackColor = true;
			this.cmdStop.Click += new System.EventHandler(this.cmdStop_Click);
			// 
			// dlgOpenFile
			// 
			this.dlgOpenFile.Filter = "All Files|*.*";
			this.dlgOpenFile.Title = "Get CSV File";
			// 
			// lblReading
			// 
			this.lblReading.AutoSize = true;
			this.lblReading.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.lblReading.ForeColor = System.Drawing.Color.Green;
			this.lblReading.Location = new System.Drawing.Point(295, 89);
			this.lblReading.Name = "lblReading";
			this.lblReading.Size = new System.Drawing.Size(60, 16);
			this.lblReading.TabIndex = 23;
			this.lblReading.Text = "Reading";
			this.lblReading.Visible = false;
			// 
			// tmrDisplay
			// 
			this.tmrDisplay.Enabled = true;
			this.tmrDisplay.Interval = 250;
			// 
			// cmdGetOne
			// 
			this.cmdGetOne.Location = new System.Drawing.Point(361, 60);
			this.cmdGetOne.Name = "cmdGetOne";
			this.cmdGetOne.Size = new System.Drawing.Size(58, 20);
			this.cmdGetOne.TabIndex = 24;
			this.cmdGetOne.Text = "Get One";
			this.cmdGetOne.UseVisualStyleBackColor = true;
			this.cmdGetOne.Click += new System.EventHandler(this.cmdGetOne_Click);
			// 
			// chkRollFile
			// 
			this.chkRollFile.AutoSize = true;
			this.chkRollFile.Location = new System.Drawing.Point(103, 65);
			this.chkRollFile.Name = "chkRollFile";
			this.chkRollFile.Size = new System.Drawing.Size(99, 17);
			this.chkRollFile.TabIndex = 25;
			this.chkRollFile.TabStop = true;
			this.chkRollFile.Text = "Roll File At EOF";
			this.chkRollFile.UseVisualStyleBackColor = true;
			// 
			// dlgDSD_201Simulation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(429, 116);
			this.Controls.Add(this.chkRollFile);
			this.Controls.Add(this.cmdGetOne);
			this.Controls.Add(this.lblReading);
			this.Controls.Add(this.cmdStop);
			this.Controls.Add(this.txtReadInterval);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cmdGo);
			this.Controls.Add(this.Label1);
			this.Controls.Add(this.cmdBrowseCSV);
			this.Controls.Add(this.txtFilePath);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "dlgDSD_201Simulation";
			this.Text = "dlgDSD_201Simulation";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
