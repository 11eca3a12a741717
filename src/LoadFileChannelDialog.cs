/*
 * A fixed-size modal dialog that asks which channel, 0 to 15, loaded or pasted text should be
 * treated as arriving on; the combo items are added in channel order, so the selected index is the
 * channel number that Channel returns.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PritaTra
{
	public class LoadFileChannelDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button mOkButton;
		private System.Windows.Forms.Button mCancelButton;
		private System.Windows.Forms.Label mChannelLabel;
		private System.Windows.Forms.Label mExplanationLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ComboBox mChannelList;
		private System.ComponentModel.Container components = null;

		public LoadFileChannelDialog()
		{
			InitializeComponent();
			// This must follow InitializeComponent, which fills the list; index 3 is the syslog
			// entry that the explanation label recommends.
			mChannelList.SelectedIndex = 3;
		}

		#region Properties
		public int Channel
		{
			get { return mChannelList.SelectedIndex; }
			set { mChannelList.SelectedIndex = value; }
		}
		#endregion

		#region Overrides
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.mOkButton = new System.Windows.Forms.Button();
			this.mCancelButton = new System.Windows.Forms.Button();
			this.mChannelLabel = new System.Windows.Forms.Label();
			this.mExplanationLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.mChannelList = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panel2.Location = new System.Drawing.Point(3, 141);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(424, 1);
			this.panel2.TabIndex = 4;
			// 
			// mOkButton
			// 
			this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOkButton.Location = new System.Drawing.Point(272, 152);
			this.mOkButton.Name = "mOkButton";
			this.mOkButton.TabIndex = 6;
			this.mOkButton.Text = "OK";
			// 
			// mCancelButton
			// 
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(352, 152);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.TabIndex = 7;
			this.mCancelButton.Text = "Cancel";
			// 
			// mChannelLabel
			// 
			this.mChannelLabel.Location = new System.Drawing.Point(8, 16);
			this.mChannelLabel.Name = "mChannelLabel";
			this.mChannelLabel.Size = new System.Drawing.Size(200, 23);
			this.mChannelLabel.TabIndex = 0;
			this.mChannelLabel.Text = "Interpret data as coming from channel:";
			// 
			// mExplanationLabel
			// 
			this.mExplanationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mExplanationLabel.Location = new System.Drawing.Point(8, 56);
			this.mExplanationLabel.Name = "mExplanationLabel";
			this.mExplanationLabel.Size = new System.Drawing.Size(416, 48);
			this.mExplanationLabel.TabIndex = 2;
			this.mExplanationLabel.Text = "When loading a text file or pasting text, there is no information regarding which" +
				" channel this data came in on. You must select a channel that this data will appear to have come from.";
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(8, 112);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(416, 23);
			this.label1.TabIndex = 3;
			this.label1.Text = " If you are unsure, then select channel \'3\' (syslog).";
			// 
			// panel3
			// 
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel3.Location = new System.Drawing.Point(3, 140);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(424, 1);
			this.panel3.TabIndex = 5;
			// 
			// mChannelList
			// 
			this.mChannelList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mChannelList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mChannelList.Items.AddRange(new object[] {
															  "0 - (command/response)",
															  "1 - (bulk data)",
															  "2 - (debug chatter)",
															  "3 - (syslog)",
															  "4 - (netlog)",
															  "5 - (vm layer command / response)",
															  "6 - (unused)",
															  "7 - (network)",
															  "8 - (radio log)",
															  "9 - (unused)",
															  "10 - (unused)",
															  "11 - (unused)",
															  "12 - (unused)",
															  "13 - (unused)",
															  "14 - (unused)",
															  "15 - (unused)"});
			this.mChannelList.Location = new System.Drawing.Point(208, 13);
			this.mChannelList.Name = "mChannelList";
			this.mChannelList.Size = new System.Drawing.Size(216, 21);
			this.mChannelList.TabIndex = 1;
			// 
			// LoadFileChannelDialog
			// 
			this.AcceptButton = this.mOkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(432, 181);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mChannelList,
																		  this.panel3,
																		  this.label1,
																		  this.mExplanationLabel,
																		  this.mChannelLabel,
																		  this.mCancelButton,
																		  this.mOkButton,
																		  this.panel2});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoadFileChannelDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Select Channel To Use";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
