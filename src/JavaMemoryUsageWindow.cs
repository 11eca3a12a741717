/*
 * A window that asks a device, through the shared DeviceManager, for heap figures and shows the
 * free and used counts with a timestamped log. Pressing Update disables the button, may send "gc"
 * first, and then sends a "heap-info" command with its output suppressed. When that command
 * completes, the handler moves onto the UI thread, parses the response and enables the button
 * again. Clear resets both figures to "-" and empties the log.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PritaTra
{
	public class JavaMemoryUsageWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button mUpdateButton;
		private System.Windows.Forms.CheckBox mRunGCCheckBox;
		private System.Windows.Forms.GroupBox mJavaHeapGroupBox;
		private System.Windows.Forms.Label mFreeLabel;
		private System.Windows.Forms.Label mUsedLabel;
		private System.Windows.Forms.Label mFreeTextField;
		private System.Windows.Forms.Label mUsedTextField;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.GroupBox mGarbageCollectorGroupBox;
		private System.Windows.Forms.GroupBox mLogGroupBox;
		private System.Windows.Forms.TextBox mLogTextBox;
		private System.Windows.Forms.Button mClearButton;

		private DeviceManager mDeviceManager;
		
		public JavaMemoryUsageWindow()
		{
			InitializeComponent();
			mDeviceManager = DeviceManager.Instance;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void ClearButton_Click(object sender, System.EventArgs args)
		{
			mUsedTextField.Text = "-";
			mFreeTextField.Text = "-";
			mLogTextBox.Clear();
		}

		private void RefreshButton_Click(object sender, System.EventArgs args)
		{
			ReadSettingsFromDevice();
		}

		/// <summary>
		/// Completion can arrive off the UI thread, so the call is sent through Invoke before any
		/// control is touched.
		/// </summary>
		private void HandleCommandCompleted(CommandContainer container)
		{
			if(this.InvokeRequired == true){
				this.Invoke(new CommandCompletedHandler(this.HandleCommandCompleted), 
					new object[]{container});
				return;
			}
			ParseCommandResponse(container);
			mUpdateButton.Enabled = true;
		}

		/// <summary>
		/// The button stays disabled until HandleCommandCompleted runs, so only one request is
		/// pending at a time. When the box is checked, "gc" is sent before "heap-info".
		/// </summary>
		private void ReadSettingsFromDevice()
		{
			mUpdateButton.Enabled = false;
			if(mRunGCCheckBox.Checked == true) 
			{
				mDeviceManager.ExecuteCommand("gc");
			}

			CommandContainer container = new CommandContainer("heap-info");
			container.SuppressOutput = true;
			container.kCmd_CommandCompleted += new CommandCompletedHandler(
				this.HandleCommandCompleted);
			mDeviceManager.ExecuteCommand(container);
		}
		
		private void ParseCommandResponse(CommandContainer container)
		{
			if(this.InvokeRequired == true){
				this.Invoke(new CommandCompletedHandler(this.ParseCommandResponse), 
					new object[]{container});
				return;
			}
			
			// When there is no response, the fields keep their old values, but the caller still
			// enables the button again.
			if(container == null || container.Response == null){
				return;
			}

			System.IO.StringReader reader = new 
				System.IO.StringReader(container.Response);
			string line = reader.ReadLine();
			
			// Reading stops at the end of the text or at a "[FIN]" line, and the method returns
			// after the first matching line.
			while(line != null && line != "[FIN]"){
				
				if(System.Text.RegularExpressions.Regex.IsMatch(
					line, "^objects: .*free;.*used.*", 
					System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				{
					// Tokens 0–2 and 4–6 are skipped, and tokens 3 and 7 hold the counts.
					StringTokenizer tokenizer = new StringTokenizer(line, ' ');
					tokenizer.GetNextToken();
					tokenizer.GetNextToken();
					tokenizer.GetNextToken();

					string freeCount = tokenizer.GetNextToken();
					// The first and last characters are removed, so a token "(12)" becomes "12".
					freeCount = freeCount.Substring(1, freeCount.Length - 2);
					tokenizer.GetNextToken();
					tokenizer.GetNextToken();
					tokenizer.GetNextToken();
					string usedCount = tokenizer.GetNextToken();
					usedCount = usedCount.Substring(1, usedCount.Length - 2);
					
					mFreeTextField.Text = freeCount;
					mUsedTextField.Text = usedCount;

					string logEntry = 
						usedCount + " used, " + 
						freeCount + " free, " + 
						DateTime.Now.ToLongTimeString() + "\r\n";
					mLogTextBox.AppendText(logEntry);

					return;
				}

				line = reader.ReadLine();
			
			}
			
		}

		private void InitializeComponent()
		{
			this.mUpdateButton = new System.Windows.Forms.Button();
			this.mRunGCCheckBox = new System.Windows.Forms.CheckBox();
			this.mJavaHeapGroupBox = new System.Windows.Forms.GroupBox();
			this.mUsedTextField = new System.Windows.Forms.Label();
			this.mFreeTextField = new System.Windows.Forms.Label();
			this.mUsedLabel = new System.Windows.Forms.Label();
			this.mFreeLabel = new System.Windows.Forms.Label();
			this.mGarbageCollectorGroupBox = new System.Windows.Forms.GroupBox();
			this.mLogGroupBox = new System.Windows.Forms.GroupBox();
			this.mLogTextBox = new System.Windows.Forms.TextBox();
			this.mClearButton = new System.Windows.Forms.Button();
			this.mJavaHeapGroupBox.SuspendLayout();
			this.mGarbageCollectorGroupBox.SuspendLayout();
			this.mLogGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// mUpdateButton
			// 
			this.mUpdateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mUpdateButton.Location = new System.Drawing.Point(248, 336);
			this.mUpdateButton.Name = "mUpdateButton";
			this.mUpdateButton.TabIndex = 2;
			this.mUpdateButton.Text = "Update";
			this.mUpdateButton.Click += new System.EventHandler(this.RefreshButton_Click);
			// 
			// mRunGCCheckBox
			// 
			this.mRunGCCheckBox.Checked = true;
			this.mRunGCCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mRunGCCheckBox.Location = new System.Drawing.Point(16, 24);
			this.mRunGCCheckBox.Name = "mRunGCCheckBox";
			this.mRunGCCheckBox.Size = new System.Drawing.Size(224, 24);
			this.mRunGCCheckBox.TabIndex = 1;
			this.mRunGCCheckBox.Text = "Run garbage collector before updating.";
			// 
			// mJavaHeapGroupBox
			// 
			this.mJavaHeapGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)); this.mJavaHeapGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																										this.mUsedTextField,
																										this.mFreeTextField,
																										this.mUsedLabel,
																										this.mFreeLabel});
			this.mJavaHeapGroupBox.Location = new System.Drawing.Point(8, 8);
			this.mJavaHeapGroupBox.Name = "mJavaHeapGroupBox";
			this.mJavaHeapGroupBox.Size = new System.Drawing.Size(312, 56);
			this.mJavaHeapGroupBox.TabIndex = 0;
			this.mJavaHeapGroupBox.TabStop = false;
			this.mJavaHeapGroupBox.Text = "Java Heap";
			// 
			// mUsedTextField
			// 
			this.mUsedTextField.Location = new System.Drawing.Point(48, 24);
			this.mUsedTextField.Name = "mUsedTextField";
			this.mUsedTextField.Size = new System.Drawing.Size(104, 23);
			this.mUsedTextField.TabIndex = 3;
			this.mUsedTextField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mFreeTextField
			// 
			this.mFreeTextField.Location = new System.Drawing.Point(192, 24);
			this.mFreeTextField.Name = "mFreeTextField";
			this.mFreeTextField.Size = new System.Drawing.Size(112, 23);
			this.mFreeTextField.TabIndex = 1;
			this.mFreeTextField.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mUsedLabel
			// 
			this.mUsedLabel.Location = new System.Drawing.Point(16, 24);
			this.mUsedLabel.Name = "mUsedLabel";
			this.mUsedLabel.Size = new System.Drawing.Size(40, 23);
			this.mUsedLabel.TabIndex = 2;
			this.mUsedLabel.Text = "Used:";
			this.mUsedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mFreeLabel
			// 
			this.mFreeLabel.Location = new System.Drawing.Point(160, 24);
			this.mFreeLabel.Name = "mFreeLabel";
			this.mFreeLabel.Size = new System.Drawing.Size(32, 23);
			this.mFreeLabel.TabIndex = 0;
			this.mFreeLabel.Text = "Free:";
			this.mFreeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mGarbageCollectorGroupBox
			// 
			this.mGarbageCollectorGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right))); this.mGarbageCollectorGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																																			  this.mRunGCCheckBox});
			this.mGarbageCollectorGroupBox.Location = new System.Drawing.Point(8, 272);
			this.mGarbageCollectorGroupBox.Name = "mGarbageCollectorGroupBox";
			this.mGarbageCollectorGroupBox.Size = new System.Drawing.Size(312, 56);
			this.mGarbageCollectorGroupBox.TabIndex = 3;
			this.mGarbageCollectorGroupBox.TabStop = false;
			this.mGarbageCollectorGroupBox.Text = "Garbage Collector";
			// 
			// mLogGroupBox
			// 
			this.mLogGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right))); this.mLogGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																										 this.mLogTextBox});
			this.mLogGroupBox.Location = new System.Drawing.Point(8, 72);
			this.mLogGroupBox.Name = "mLogGroupBox";
			this.mLogGroupBox.Size = new System.Drawing.Size(312, 192);
			this.mLogGroupBox.TabIndex = 4;
			this.mLogGroupBox.TabStop = false;
			this.mLogGroupBox.Text = "Log";
			// 
			// mLogTextBox
			// 
			this.mLogTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right))); this.mLogTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mLogTextBox.Location = new System.Drawing.Point(8, 24);
			this.mLogTextBox.Multiline = true;
			this.mLogTextBox.Name = "mLogTextBox";
			this.mLogTextBox.ReadOnly = true;
			this.mLogTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.mLogTextBox.Size = new System.Drawing.Size(296, 160);
			this.mLogTextBox.TabIndex = 0;
			this.mLogTextBox.Text = "";
			// 
			// mClearButton
			// 
			this.mClearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mClearButton.Location = new System.Drawing.Point(168, 336);
			this.mClearButton.Name = "mClearButton";
			this.mClearButton.TabIndex = 5;
			this.mClearButton.Text = "Clear";
			this.mClearButton.Click += new System.EventHandler(this.ClearButton_Click);
			// 
			// JavaMemoryUsageWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(330, 362);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mClearButton,
																		  this.mLogGroupBox,
																		  this.mGarbageCollectorGroupBox,
																		  this.mJavaHeapGroupBox,
																		  this.mUpdateButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(336, 296);
			this.Name = "JavaMemoryUsageWindow";
			this.Text = "Java Memory Usage";
			this.mJavaHeapGroupBox.ResumeLayout(false);
			this.mGarbageCollectorGroupBox.ResumeLayout(false);
			this.mLogGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
