/*
 * Sends the command built by a subclass, such as obj-info or kobj-info, as a CommandContainer with
 * SuppressOutput set and waits for its completion event. The reply is then read line by line into
 * the text box until "[FIN]" or its end. Refresh stays disabled from sending until the reply is
 * shown, so this window has one request out at a time.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PritaTra
{
	/// <summary>
	/// Tool window that sends one info command to the device and shows the lines of its reply, up
	/// to "[FIN]". Refresh sends it again.
	/// </summary>
	public class ObjectInfoWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox mInfoTextBox;
		private System.Windows.Forms.Button mRefreshButton;

		private System.ComponentModel.Container components = null;
		private string mCommand;

		public ObjectInfoWindow( string command, string title )
		{
			InitializeComponent();
			mCommand = command;
			this.Text = title;
			mInfoTextBox.Font = SettingsManager.Instance.TextFont;
		}

		protected override void OnShown( EventArgs args )
		{
			base.OnShown( args );
			// The first request goes out once the window is shown, not in the constructor.
			ReadSettingsFromDevice();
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

		private void RefreshButton_Click( object sender, EventArgs args )
		{
			ReadSettingsFromDevice();
		}

		private void ReadSettingsFromDevice()
		{
			// Re-enabled only in ParseCommandResponse, so a second click cannot resend while a
			// reply is awaited.
			mRefreshButton.Enabled = false;

			CommandContainer container = new CommandContainer( mCommand );
			container.SuppressOutput = true;
			// Each send builds a new container, so each handler belongs to one request only.
			container.kCmd_CommandCompleted += new CommandCompletedHandler( ParseCommandResponse );
			DeviceManager.Instance.ExecuteCommand( container );
		}

		private void ParseCommandResponse( CommandContainer container )
		{
			// Completion arrives on the device thread; the text box is filled on the UI thread.
			if( InvokeRequired )
			{
				// Invoke, unlike BeginInvoke, holds the device thread until the UI thread has
				// filled the box.
				Invoke( new CommandCompletedHandler( ParseCommandResponse ), new object[] { container } );
				return;
			}

			mInfoTextBox.Text = String.Empty;
			StringReader reader = new StringReader( container.Response );
			string line = reader.ReadLine();
			// Reading stops at "[FIN]" or the reply's end; for lines a, b, [FIN], c the box shows
			// a and b.
			while( line != null && line != "[FIN]" )
			{
				mInfoTextBox.AppendText( line + "\r\n" );
				line = reader.ReadLine();
			}
			mRefreshButton.Enabled = true;
		}

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.mInfoTextBox = new System.Windows.Forms.TextBox();
			this.mRefreshButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mInfoTextBox
			// 
			this.mInfoTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mInfoTextBox.Location = new System.Drawing.Point(8, 8);
			this.mInfoTextBox.Multiline = true;
			this.mInfoTextBox.Name = "mInfoTextBox";
			this.mInfoTextBox.ReadOnly = true;
			this.mInfoTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.mInfoTextBox.Size = new System.Drawing.Size(400, 240);
			this.mInfoTextBox.TabIndex = 0;
			this.mInfoTextBox.Text = "";
			this.mInfoTextBox.WordWrap = false;
			// 
			// mRefreshButton
			// 
			this.mRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mRefreshButton.Location = new System.Drawing.Point(333, 256);
			this.mRefreshButton.Name = "mRefreshButton";
			this.mRefreshButton.TabIndex = 1;
			this.mRefreshButton.Text = "Refresh";
			this.mRefreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
			// 
			// ObjectInfoWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 288);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mRefreshButton,
																		  this.mInfoTextBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ObjectInfoWindow";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
