/*
 * Collects an extension, a command and an enabled flag, and on OK either adds a new
 * DragAndDropContainer through DragAndDropManager.AddMapping or writes the fields into the
 * container it was built with and reports it through MappingChanged. Both paths check the
 * extension against existing mappings before changing anything. A refused OK leaves the dialog
 * open and the edited container untouched.
 */
using System;
using System.Windows.Forms;

namespace PritaTra
{
	/// <summary>
	/// Dialog for a new drag-and-drop mapping (no container) or for editing an existing one. OK
	/// hands the mapping to DragAndDropManager; a new mapping for a taken extension is refused and
	/// the dialog stays open.
	/// </summary>
	public class DragAndDropEditDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label mExtensionLabel;
		private System.Windows.Forms.TextBox mExtensionTextBox;
		private System.Windows.Forms.Label mCommandLabel;
		private System.Windows.Forms.TextBox mCommandTextBox;
		private System.Windows.Forms.CheckBox mEnabledCheckBox;
		private System.Windows.Forms.Button mOKButton;
		private System.Windows.Forms.Button mCancelButton;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Null selects the add path in OKButton_Click; otherwise this is the mapping being edited,
		/// whose fields are written only after the extension check passes.
		/// </summary>
		private DragAndDropContainer mContainer;

		public DragAndDropEditDialog()
		{
			InitializeComponent();
			mContainer = null;
			this.Text = "New Mapping";
		}

		public DragAndDropEditDialog( DragAndDropContainer container )
		{
			InitializeComponent();
			mContainer = container;
			mExtensionTextBox.Text = container.Extension;
			mCommandTextBox.Text = container.Command;
			mEnabledCheckBox.Checked = container.Enabled;
			this.Text = "Edit Mapping";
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

		private void OKButton_Click( object sender, System.EventArgs args )
		{
			if ( mContainer == null )
			{
				DragAndDropContainer container = new DragAndDropContainer();
				container.Extension = mExtensionTextBox.Text;
				container.Command = mCommandTextBox.Text;
				container.Enabled = mEnabledCheckBox.Checked;
				// A false result means the extension is taken; returning before DialogResult is
				// set keeps the dialog open with the typed values.
				if ( !DragAndDropManager.Instance.AddMapping( container ) )
				{
					MessageBox.Show( "A mapping for this extension already exists.", "PritaTra", MessageBoxButtons.OK );
					return;
				}
			}
			else
			{
				// Set on a new container first, so the extension is compared as it would be stored.
				DragAndDropContainer edited = new DragAndDropContainer();
				edited.Extension = mExtensionTextBox.Text;
				DragAndDropContainer taken = DragAndDropManager.Instance.GetMappingForExtension( edited.Extension );
				// Finding the container being edited is not a clash, so saving with an unchanged
				// extension passes; another mapping with that extension refuses the edit before
				// any field is written.
				if ( taken != null && taken != mContainer )
				{
					MessageBox.Show( "A mapping for this extension already exists.", "PritaTra", MessageBoxButtons.OK );
					return;
				}
				mContainer.Extension = mExtensionTextBox.Text;
				mContainer.Command = mCommandTextBox.Text;
				mContainer.Enabled = mEnabledCheckBox.Checked;
				DragAndDropManager.Instance.MappingChanged( mContainer );
			}

			this.DialogResult = DialogResult.OK;
			Close();
		}

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.mExtensionLabel = new System.Windows.Forms.Label();
			this.mExtensionTextBox = new System.Windows.Forms.TextBox();
			this.mCommandLabel = new System.Windows.Forms.Label();
			this.mCommandTextBox = new System.Windows.Forms.TextBox();
			this.mEnabledCheckBox = new System.Windows.Forms.CheckBox();
			this.mOKButton = new System.Windows.Forms.Button();
			this.mCancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mExtensionLabel
			// 
			this.mExtensionLabel.Location = new System.Drawing.Point(8, 8);
			this.mExtensionLabel.Name = "mExtensionLabel";
			this.mExtensionLabel.Size = new System.Drawing.Size(64, 23);
			this.mExtensionLabel.TabIndex = 0;
			this.mExtensionLabel.Text = "Extension:";
			this.mExtensionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mExtensionTextBox
			// 
			this.mExtensionTextBox.Location = new System.Drawing.Point(72, 10);
			this.mExtensionTextBox.Name = "mExtensionTextBox";
			this.mExtensionTextBox.Size = new System.Drawing.Size(80, 20);
			this.mExtensionTextBox.TabIndex = 1;
			this.mExtensionTextBox.Text = "";
			// 
			// mCommandLabel
			// 
			this.mCommandLabel.Location = new System.Drawing.Point(8, 36);
			this.mCommandLabel.Name = "mCommandLabel";
			this.mCommandLabel.Size = new System.Drawing.Size(64, 23);
			this.mCommandLabel.TabIndex = 2;
			this.mCommandLabel.Text = "Command:";
			this.mCommandLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mCommandTextBox
			// 
			this.mCommandTextBox.Location = new System.Drawing.Point(72, 38);
			this.mCommandTextBox.Name = "mCommandTextBox";
			this.mCommandTextBox.Size = new System.Drawing.Size(256, 20);
			this.mCommandTextBox.TabIndex = 3;
			this.mCommandTextBox.Text = "";
			// 
			// mEnabledCheckBox
			// 
			this.mEnabledCheckBox.Checked = true;
			this.mEnabledCheckBox.Location = new System.Drawing.Point(72, 64);
			this.mEnabledCheckBox.Name = "mEnabledCheckBox";
			this.mEnabledCheckBox.Size = new System.Drawing.Size(104, 24);
			this.mEnabledCheckBox.TabIndex = 4;
			this.mEnabledCheckBox.Text = "Enabled";
			// 
			// mOKButton
			// 
			this.mOKButton.Location = new System.Drawing.Point(172, 96);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.TabIndex = 5;
			this.mOKButton.Text = "OK";
			this.mOKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// mCancelButton
			// 
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(252, 96);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.TabIndex = 6;
			this.mCancelButton.Text = "Cancel";
			// 
			// DragAndDropEditDialog
			// 
			this.AcceptButton = this.mOKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(336, 128);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mCancelButton,
																		  this.mOKButton,
																		  this.mEnabledCheckBox,
																		  this.mCommandTextBox,
																		  this.mCommandLabel,
																		  this.mExtensionTextBox,
																		  this.mExtensionLabel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DragAndDropEditDialog";
			this.ShowInTaskbar = false;
			this.Text = "Mapping";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
