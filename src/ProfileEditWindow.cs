/*
 * Edits an existing ProfileContainer, or builds a new one when the form is constructed without
 * one, in which case mContainer stays null. At construction the container's fields are copied into
 * the controls, and nothing is written back until the form closes. On close, Dirty checks for
 * changes: Cancel asks whether to save, OK saves directly, and a failed SaveProfile cancels the
 * close. SaveProfile either registers a new container with ProfileManager or updates the existing
 * one and reports the change. The window position is read from and written back to
 * SettingsManager.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PritaTra
{
	public class ProfileEditWindow : System.Windows.Forms.Form
	{
		#region UI Members
		private System.Windows.Forms.Button mCancelButton;
		private System.Windows.Forms.Button mOKButton;
		private System.Windows.Forms.Label mProfileNameLabel;
		private System.Windows.Forms.Label mBuildLabel;
		private System.Windows.Forms.TextBox mBuildTextBox;
		private System.Windows.Forms.TextBox mProfileNameTextBox;
		private System.Windows.Forms.Button mAddCommandButton;
		private System.Windows.Forms.ListBox mCommandsListBox;
		private System.Windows.Forms.Button mRemoveCommandButton;
		private System.Windows.Forms.GroupBox mCommandsGroupBox;
		private System.Windows.Forms.Button mBrowseButton;
		private System.Windows.Forms.OpenFileDialog mBuildFileDialog;

		private System.ComponentModel.Container components = null;
		#endregion
		#region Members
		private ProfileContainer mContainer;
		private System.Windows.Forms.Label mGroupLabel;
		private System.Windows.Forms.TextBox mGroupTextBox;
		/// <summary>
		/// This is set whenever a command is added or removed, because Dirty does not compare the
		/// list box items with the container's commands.
		/// </summary>
		private bool mCustomCommandsModified;
		#endregion
		#region Construction
		public ProfileEditWindow()
		{
			InitializeComponent();
			mContainer = null;
			mCustomCommandsModified = false;
			this.Text = "New Profile: ";
			this.Location = SettingsManager.Instance.ProfileEditWindowLocation;
		}

		public ProfileEditWindow( ProfileContainer container )
		{
			InitializeComponent();
			mContainer = container;
			mCustomCommandsModified = false;

			mProfileNameTextBox.Text = mContainer.Name;
			mGroupTextBox.Text = mContainer.Group;
			mBuildTextBox.Text = mContainer.Build;

			foreach ( string command in mContainer.Commands )
			{
				mCommandsListBox.Items.Add( command );
			}

			if ( mCommandsListBox.Items.Count > 0 )
			{
				// Selecting the first command raises SelectedIndexChanged, which enables the
				// Remove button.
				mCommandsListBox.SelectedIndex = 0;
			}

			this.Text = "Edit Profile: " + mContainer.Name + ( container.IsLocked ? " (Locked)" : "" );

			if ( mProfileNameTextBox.Text.Length > 0 )
			{
				mOKButton.Enabled = true;
			}

			mProfileNameTextBox.Focus();

			// If locked, don't allow modification of any fields.
			if ( container.IsLocked )
			{
				mProfileNameTextBox.Enabled = false;
				mGroupTextBox.Enabled = false;
				mBuildTextBox.Enabled = false;
				mBrowseButton.Enabled = false;
				mCommandsGroupBox.Enabled = false;
				mCommandsListBox.Enabled = false;
				mAddCommandButton.Enabled = false;
				mRemoveCommandButton.Enabled = false;
				// With OK disabled, Cancel is the only way out, and since no field can change,
				// Dirty stays false and closing does not prompt.
				mOKButton.Enabled = false;
			}

			// This position takes effect because InitializeComponent sets StartPosition to Manual.
			this.Location = SettingsManager.Instance.ProfileEditWindowLocation;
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


		protected override void OnClosing(System.ComponentModel.CancelEventArgs args)
		{
			// OK and Cancel both close the form with their DialogResult; if nothing has changed,
			// no save happens, even on OK.
			if ( Dirty )
			{
				if ( this.DialogResult == DialogResult.Cancel )
				{
					DialogResult result =
						MessageBox.Show( "Do you want to save changes to this profile?", "Save Profile?", MessageBoxButtons.YesNo );
					if ( result == DialogResult.Yes )
					{
						bool wasSaved = SaveProfile();
						if ( !wasSaved )
						{
							// Setting Cancel keeps the window open after a failed save, such as an
							// empty name or a name rejected by AddProfile.
							args.Cancel = true;
						}
					}
				}
				else
				{
					bool wasSaved = SaveProfile();
					if ( !wasSaved )
					{
						args.Cancel = true;
					}
				}
			}
			// The position is stored even when the close was cancelled above.
			SettingsManager.Instance.ProfileEditWindowLocation = this.Location;
			base.OnClosing (args);
		}
		#endregion
		#region Handlers
		private void ProfileNameBox_TextChanged(object sender, System.EventArgs args)
		{
			// The title prefix depends on whether an existing container is being edited, matching
			// the constructors.
			this.Text = ( mContainer == null ? "New Profile: " : "Edit Profile: " ) +
				mProfileNameTextBox.Text;
			// An empty name disables OK, which matches SaveProfile's refusal to save an empty
			// name.
			if ( mProfileNameTextBox.Text == String.Empty )
			{
				mOKButton.Enabled = false;
			}
			else
			{
				mOKButton.Enabled = true;
			}
		}

		private void AddCommandButton_Click(object sender, System.EventArgs args)
		{
			ProfileCustomCommandDialog commandDialog = new ProfileCustomCommandDialog();
			Utilities.CenterForm( commandDialog, MainWindow.Instance );

			DialogResult result = commandDialog.ShowDialog();
			if ( result == DialogResult.OK )
			{
				mCommandsListBox.Items.Add( commandDialog.Command );
				mCustomCommandsModified = true;
			}
			// ShowDialog does not dispose the form when it closes, so the dialog is disposed here.
			commandDialog.Dispose();
		}

		private void RemoveCommandButton_Click(object sender, System.EventArgs args)
		{
			// Remove is enabled only while an item is selected, as handled in
			// CommandsListBox_SelectedIndexChanged, so SelectedIndex is a valid index here.
			mCommandsListBox.Items.RemoveAt( mCommandsListBox.SelectedIndex );
			mCustomCommandsModified = true;
		}

		private void CommandsListBox_SelectedIndexChanged(object sender, System.EventArgs args)
		{
			if ( mCommandsListBox.SelectedItem != null )
			{
				mRemoveCommandButton.Enabled = true;
			}
			else
			{
				mRemoveCommandButton.Enabled = false;
			}
		}

		private void BrowseButton_Click(object sender, System.EventArgs args)
		{
			mBuildFileDialog.Filter = "Squash Files (*.sq;*.zip;*.jar)|*.SQ;*.ZIP;*.JAR|All files (*.*)|*.*";
			DialogResult result = mBuildFileDialog.ShowDialog();
			if ( result == DialogResult.OK )
			{
				mBuildTextBox.Text = mBuildFileDialog.FileName;
			}
		}
		#endregion
		#region Internal Methods
		/// <summary>
		/// For a new profile, any non-empty text field or any command counts as a change. For an
		/// existing profile, each text field is compared with the container, and commands count as
		/// changed only through mCustomCommandsModified.
		/// </summary>
		private bool Dirty
		{
			get
			{
				if ( mContainer == null )
				{
					if ( mProfileNameTextBox.Text != String.Empty )
					{
						return true;
					}
					if ( mGroupTextBox.Text != String.Empty )
					{
						return true;
					}
					if ( mBuildTextBox.Text != String.Empty )
					{
						return true;
					}
					if ( mCommandsListBox.Items.Count > 0 )
					{
						return true;
					}

				}
				else
				{
					if ( mProfileNameTextBox.Text != mContainer.Name )
					{
						return true;
					}
					if ( mGroupTextBox.Text != mContainer.Group )
					{
						return true;
					}
					if ( mBuildTextBox.Text != mContainer.Build )
					{
						return true;
					}
					if ( mCustomCommandsModified )
					{
						return true;
					}
				}
				return false;
			}
		}

		private bool SaveProfile()
		{
			bool okay = true;
			if ( mProfileNameTextBox.Text == String.Empty )
			{
				MessageBox.Show( "Profile could not be saved, please enter a profile name.", "PritaTra", MessageBoxButtons.OK );
				return false;
			}

			if ( mContainer == null )
			{
				ProfileContainer container = new ProfileContainer( false );
				container.Name = mProfileNameTextBox.Text;
				container.Group = mGroupTextBox.Text;
				container.Build = mBuildTextBox.Text;

				// The list is cleared first, so the container ends up with exactly the list box
				// entries, in display order.
				container.Commands.Clear();
				foreach ( string str in mCommandsListBox.Items )
				{
					container.AddCommand( str );
				}

				// A false result makes SaveProfile return false, which OnClosing turns into a
				// cancelled close.
				bool result = ProfileManager.Instance.AddProfile( container );
				if ( !result )
				{
					MessageBox.Show( "Profile could not be saved. Check that the profile name is not already in use.", "PritaTra", MessageBoxButtons.OK );
					return false;
				}
			}
			else
			{
				// The existing container object is changed in place, and ProfileChanged then
				// notifies the manager.
				mContainer.Name = mProfileNameTextBox.Text;
				mContainer.Group = mGroupTextBox.Text;
				mContainer.Build = mBuildTextBox.Text;

				// Rebuilding the command list from the list box keeps the container in step after
				// any adds or removals.
				mContainer.Commands.Clear();
				foreach ( string str in mCommandsListBox.Items )
				{
					mContainer.AddCommand( str );
				}
				ProfileManager.Instance.ProfileChanged( mContainer );
			}

			return okay;
		}
		#endregion
		#region InitializeComponent
		private void InitializeComponent()
		{
			this.mCancelButton = new System.Windows.Forms.Button();
			this.mOKButton = new System.Windows.Forms.Button();
			this.mProfileNameTextBox = new System.Windows.Forms.TextBox();
			this.mBuildTextBox = new System.Windows.Forms.TextBox();
			this.mProfileNameLabel = new System.Windows.Forms.Label();
			this.mBuildLabel = new System.Windows.Forms.Label();
			this.mCommandsGroupBox = new System.Windows.Forms.GroupBox();
			this.mRemoveCommandButton = new System.Windows.Forms.Button();
			this.mAddCommandButton = new System.Windows.Forms.Button();
			this.mCommandsListBox = new System.Windows.Forms.ListBox();
			this.mBrowseButton = new System.Windows.Forms.Button();
			this.mBuildFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.mGroupLabel = new System.Windows.Forms.Label();
			this.mGroupTextBox = new System.Windows.Forms.TextBox();
			this.mCommandsGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// mCancelButton
			// 
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(358, 318);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.TabIndex = 19;
			this.mCancelButton.Text = "Cancel";
			// 
			// mOKButton
			// 
			this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOKButton.Enabled = false;
			this.mOKButton.Location = new System.Drawing.Point(278, 318);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.TabIndex = 18;
			this.mOKButton.Text = "OK";
			// 
			// mProfileNameTextBox
			// 
			this.mProfileNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mProfileNameTextBox.Location = new System.Drawing.Point(96, 8);
			this.mProfileNameTextBox.Name = "mProfileNameTextBox";
			this.mProfileNameTextBox.Size = new System.Drawing.Size(334, 20);
			this.mProfileNameTextBox.TabIndex = 1;
			this.mProfileNameTextBox.Text = "";
			this.mProfileNameTextBox.TextChanged += new System.EventHandler(this.ProfileNameBox_TextChanged);
			// 
			// mBuildTextBox
			// 
			this.mBuildTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mBuildTextBox.Location = new System.Drawing.Point(96, 56);
			this.mBuildTextBox.Name = "mBuildTextBox";
			this.mBuildTextBox.Size = new System.Drawing.Size(270, 20);
			this.mBuildTextBox.TabIndex = 5;
			this.mBuildTextBox.Text = "";
			// 
			// mProfileNameLabel
			// 
			this.mProfileNameLabel.Location = new System.Drawing.Point(8, 8);
			this.mProfileNameLabel.Name = "mProfileNameLabel";
			this.mProfileNameLabel.Size = new System.Drawing.Size(88, 23);
			this.mProfileNameLabel.TabIndex = 0;
			this.mProfileNameLabel.Text = "Profile Name:";
			this.mProfileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mBuildLabel
			// 
			this.mBuildLabel.Location = new System.Drawing.Point(8, 56);
			this.mBuildLabel.Name = "mBuildLabel";
			this.mBuildLabel.Size = new System.Drawing.Size(88, 23);
			this.mBuildLabel.TabIndex = 4;
			this.mBuildLabel.Text = "Build:";
			this.mBuildLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mCommandsGroupBox
			// 
			this.mCommandsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mCommandsGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.mRemoveCommandButton,
																							this.mAddCommandButton,
																							this.mCommandsListBox});
			this.mCommandsGroupBox.Location = new System.Drawing.Point(8, 88);
			this.mCommandsGroupBox.Name = "mCommandsGroupBox";
			this.mCommandsGroupBox.Size = new System.Drawing.Size(422, 224);
			this.mCommandsGroupBox.TabIndex = 17;
			this.mCommandsGroupBox.TabStop = false;
			this.mCommandsGroupBox.Text = "Commands";
			// 
			// mRemoveCommandButton
			// 
			this.mRemoveCommandButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mRemoveCommandButton.Enabled = false;
			this.mRemoveCommandButton.Location = new System.Drawing.Point(16, 192);
			this.mRemoveCommandButton.Name = "mRemoveCommandButton";
			this.mRemoveCommandButton.TabIndex = 1;
			this.mRemoveCommandButton.Text = "Remove";
			this.mRemoveCommandButton.Click += new System.EventHandler(this.RemoveCommandButton_Click);
			// 
			// mAddCommandButton
			// 
			this.mAddCommandButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mAddCommandButton.Location = new System.Drawing.Point(330, 192);
			this.mAddCommandButton.Name = "mAddCommandButton";
			this.mAddCommandButton.TabIndex = 2;
			this.mAddCommandButton.Text = "Add";
			this.mAddCommandButton.Click += new System.EventHandler(this.AddCommandButton_Click);
			// 
			// mCommandsListBox
			// 
			this.mCommandsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mCommandsListBox.Location = new System.Drawing.Point(16, 24);
			this.mCommandsListBox.Name = "mCommandsListBox";
			this.mCommandsListBox.Size = new System.Drawing.Size(390, 160);
			this.mCommandsListBox.TabIndex = 0;
			this.mCommandsListBox.SelectedIndexChanged += new System.EventHandler(this.CommandsListBox_SelectedIndexChanged);
			// 
			// mBrowseButton
			// 
			this.mBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mBrowseButton.Location = new System.Drawing.Point(374, 56);
			this.mBrowseButton.Name = "mBrowseButton";
			this.mBrowseButton.Size = new System.Drawing.Size(56, 20);
			this.mBrowseButton.TabIndex = 6;
			this.mBrowseButton.Text = "Browse";
			this.mBrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// mGroupLabel
			// 
			this.mGroupLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.mGroupLabel.Location = new System.Drawing.Point(8, 32);
			this.mGroupLabel.Name = "mGroupLabel";
			this.mGroupLabel.Size = new System.Drawing.Size(88, 23);
			this.mGroupLabel.TabIndex = 2;
			this.mGroupLabel.Text = "Group:";
			this.mGroupLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mGroupTextBox
			// 
			this.mGroupTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mGroupTextBox.Location = new System.Drawing.Point(96, 32);
			this.mGroupTextBox.Name = "mGroupTextBox";
			this.mGroupTextBox.Size = new System.Drawing.Size(334, 20);
			this.mGroupTextBox.TabIndex = 3;
			this.mGroupTextBox.Text = "";
			// 
			// ProfileEditWindow
			// 
			this.AcceptButton = this.mOKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(440, 344);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mGroupTextBox,
																		  this.mGroupLabel,
																		  this.mBrowseButton,
																		  this.mCommandsGroupBox,
																		  this.mBuildLabel,
																		  this.mProfileNameLabel,
																		  this.mBuildTextBox,
																		  this.mProfileNameTextBox,
																		  this.mOKButton,
																		  this.mCancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.Name = "ProfileEditWindow";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Edit Profile:";
			this.mCommandsGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
