/*
 * Modal dialog that collects one line of text. OK and Cancel set DialogResult and serve as the
 * Accept and Cancel buttons, so Enter and Escape also close the dialog; callers read Command after
 * ShowDialog.
 */
using System;
using System.Windows.Forms;

namespace PritaTra
{
	/// <summary>
	/// Small dialog that asks for one line of text, such as a profile command.
	/// </summary>
	public class ProfileCustomCommandDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label mCommandLabel;
		private System.Windows.Forms.TextBox mCommandTextBox;
		private System.Windows.Forms.Button mOKButton;
		private System.Windows.Forms.Button mCancelButton;

		private System.ComponentModel.Container components = null;

		public ProfileCustomCommandDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Read straight from the text box, so it returns the typed text whichever button closed
		/// the dialog; callers must check the result first.
		/// </summary>
		public string Command
		{
			get { return mCommandTextBox.Text; }
		}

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

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.mCommandLabel = new System.Windows.Forms.Label();
			this.mCommandTextBox = new System.Windows.Forms.TextBox();
			this.mOKButton = new System.Windows.Forms.Button();
			this.mCancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mCommandLabel
			// 
			this.mCommandLabel.Location = new System.Drawing.Point(8, 8);
			this.mCommandLabel.Name = "mCommandLabel";
			this.mCommandLabel.Size = new System.Drawing.Size(64, 23);
			this.mCommandLabel.TabIndex = 0;
			this.mCommandLabel.Text = "Command:";
			this.mCommandLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mCommandTextBox
			// 
			this.mCommandTextBox.Location = new System.Drawing.Point(72, 10);
			this.mCommandTextBox.Name = "mCommandTextBox";
			this.mCommandTextBox.Size = new System.Drawing.Size(256, 20);
			this.mCommandTextBox.TabIndex = 1;
			this.mCommandTextBox.Text = "";
			// 
			// mOKButton
			// 
			this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOKButton.Location = new System.Drawing.Point(172, 40);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.TabIndex = 2;
			this.mOKButton.Text = "OK";
			// 
			// mCancelButton
			// 
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(252, 40);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.TabIndex = 3;
			this.mCancelButton.Text = "Cancel";
			// 
			// ProfileCustomCommandDialog
			// 
			this.AcceptButton = this.mOKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(336, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mCancelButton,
																		  this.mOKButton,
																		  this.mCommandTextBox,
																		  this.mCommandLabel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProfileCustomCommandDialog";
			this.ShowInTaskbar = false;
			this.Text = "Custom Command";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
