/*
 * A settings dialog copies values from SettingsManager into fields and controls, lets the user
 * change them, and writes them back only through SaveSettings, which OK and Apply call. Every edit
 * path goes through the Dirty property, which keeps mDirty and the Apply button's Enabled state in
 * step. A second tab lists drag-and-drop mappings from DragAndDropManager. That list is rebuilt
 * whenever the manager raises kCmd_DragAndDropListChanged, which is subscribed in the constructor
 * and removed in Dispose. DirectoryDialog wraps the folder browser that FolderNameEditor exposes
 * to subclasses and is used to pick the working directory.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PritaTra {
	public class SettingsWindow : System.Windows.Forms.Form {
    private System.Windows.Forms.CheckBox mConfirmFlashCheckBox;
    private System.Windows.Forms.Button mApplyButton;
    private System.Windows.Forms.Button mCancelButton;
    private System.Windows.Forms.Button mOkButton;
    private System.Windows.Forms.Button mTextColorButton;
    private System.Windows.Forms.Label mTextFontLabel;
    private System.Windows.Forms.Button mTextFontButton;
    private System.Windows.Forms.Panel mTextColorPanel;
    private System.Windows.Forms.Button mBackgroundColorButton;
    private System.Windows.Forms.Panel mBackgroundColorPanel;
    private System.Windows.Forms.CheckBox mConfirmUploadImageCheckBox;
    private System.Windows.Forms.ColorDialog mColorDialog;
    private System.Windows.Forms.FontDialog mFontDialog;
    private System.Windows.Forms.CheckBox mStyledTextCheckBox;
    private System.Windows.Forms.TextBox mWorkingDirectoryTextBox;
    private System.Windows.Forms.Button mWorkingDirectoryButton;
    private System.Windows.Forms.TabControl mTabControl;
    private System.Windows.Forms.TabPage mGeneralTabPage;
    private System.Windows.Forms.TabPage mDragAndDropTabPage;
    private System.Windows.Forms.Button mNewButton;
    private System.Windows.Forms.Button mDeleteButton;
    private System.Windows.Forms.Button mEditButton;
    private System.Windows.Forms.ListBox mDragAndDropListBox;
    private System.Windows.Forms.CheckBox mNetLogCheckBox;

    /// <summary>
    /// Held copies of the chosen font and colors; they reach SettingsManager only in SaveSettings,
    /// so closing without saving discards them.
    /// </summary>
    private System.Drawing.Font mTextFont;
    private System.Drawing.Color mTextColor;
    private System.Drawing.Color mBackgroundColor;

    /// <summary>
    /// Backing store for Dirty; write it through that property so the Apply button follows.
    /// </summary>
    private bool mDirty;
    private System.ComponentModel.Container components;

    public SettingsWindow() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      SettingsManager settings= SettingsManager.Instance;
      
      Location= settings.SettingsWindowLocation;

      mTextColor= settings.TextColor;
      mTextColorPanel.BackColor= mTextColor;

      mTextFont= settings.TextFont;
      // For example, an 8.25-point Tahoma font gives "(Current font is: Tahoma at 8.25 point.)".
      mTextFontLabel.Text= "(Current font is: " + mTextFont.Name +
        " at " + mTextFont.SizeInPoints + " point.)";
      
      mBackgroundColor= settings.BackgroundColor;
      mBackgroundColorPanel.BackColor= mBackgroundColor;

      // Assigning Text and Checked here can raise TextChanged and CheckedChanged, whose handlers
      // set Dirty.
      mWorkingDirectoryTextBox.Text= settings.WorkingDirectory;
      
      mConfirmFlashCheckBox.Checked= settings.ConfirmFlash;
      mConfirmUploadImageCheckBox.Checked= settings.ConfirmUploadImage;

      mStyledTextCheckBox.Checked = settings.UseStyledTextInCommandBox;
      mNetLogCheckBox.Checked= settings.EnableNetLogOnStartup;

      // Drag and Drop
      ArrayList mappings= DragAndDropManager.Instance.Mappings;
      foreach(DragAndDropContainer container in mappings) {
        mDragAndDropListBox.Items.Add(container);
      }

      // Must come after all the assignments above, to undo any Dirty they set, so the dialog opens
      // with Apply disabled.
      mApplyButton.Enabled= false;
      mDirty= false;

      DragAndDropManager.Instance.kCmd_DragAndDropListChanged += new EventHandler(HandleDragAndDropListChanged);
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        DragAndDropManager.Instance.kCmd_DragAndDropListChanged -= new EventHandler(HandleDragAndDropListChanged);
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Runs whenever the form closes, through OK, Cancel or the title bar, so the position is kept
    /// even when the settings are discarded.
    /// </summary>
    private void SettingsWindow_Closing(object sender, CancelEventArgs e) {
      SettingsManager settings= SettingsManager.Instance;

      settings.SettingsWindowLocation= Location;
    }

    /// <summary>
    /// Closes without SaveSettings, so the held font, colors and control states are dropped.
    /// </summary>
    private void CancelButton_Click(object sender, System.EventArgs e) {
      Close();
    }
    /// <summary>
    /// Saves before closing so that the held values reach SettingsManager.
    /// </summary>
    private void OKButton_Click(object sender, System.EventArgs e) {
      SaveSettings();
      Close();
    }

    private void ApplyButton_Click(object sender, System.EventArgs e) {
      SaveSettings();
      mApplyButton.Enabled= false;
    }

    /// <summary>
    /// Also handles clicks on mTextColorPanel.
    /// </summary>
    private void TextColorButton_Click(object sender, System.EventArgs e) {
      // Prime the color picker with our current color.
      mColorDialog.Color= mTextColor;

      // Get the new color for the text.
      mColorDialog.ShowDialog();

      // Compares against the primed color so that Dirty is set only when the value actually
      // changes; the dialog's result is not checked.
      if(mTextColor != mColorDialog.Color) {
        mTextColor= mColorDialog.Color;
        mTextColorPanel.BackColor= mTextColor;
        Dirty= true;
      }
    }

    private void TextFontButton_Click(object sender, System.EventArgs e) {
      mFontDialog.Font= mTextFont;
      DialogResult result= mFontDialog.ShowDialog();

      // Unlike the color pickers, the font is taken only when the dialog returns OK.
      if(result == DialogResult.OK) {
        mTextFont= mFontDialog.Font;
        mTextFontLabel.Text= "(Current font is: " + mTextFont.Name +
          " at " + mTextFont.SizeInPoints + " point.)";

        Dirty= true;
      }
    }

    /// <summary>
    /// Also handles clicks on mBackgroundColorPanel, in the same way as the text color.
    /// </summary>
    private void BackgroundColorButton_Click(object sender, System.EventArgs e) {
      // Prime the color picker with our current color.
      mColorDialog.Color= mBackgroundColor;

      // Get the new color for the background.
      mColorDialog.ShowDialog();

      if(mBackgroundColor != mColorDialog.Color) {
        mBackgroundColor= mColorDialog.Color;
        mBackgroundColorPanel.BackColor= mBackgroundColor;
        Dirty= true;
      }
    }

    private void WorkingDirectoryButton_Click(object sender, System.EventArgs e) {
      DirectoryDialog dir= new DirectoryDialog();

      DialogResult result= dir.ShowDialog();

      if(result == DialogResult.OK) {
        // No explicit Dirty here: setting Text raises TextChanged, and its handler marks the form
        // dirty.
        mWorkingDirectoryTextBox.Text= dir.Directory;
      }
    }

    private void TextBox_TextChanged(object sender, System.EventArgs e) {
      Dirty= true;
    }

    /// <summary>
    /// Shared by the CheckedChanged events of three option boxes and by the Click event of the net
    /// log box.
    /// </summary>
    private void ConfirmCheckBox_CheckedChanged(object sender, System.EventArgs e) {
      Dirty= true;
    }

    /// <summary>
    /// Rebuilds the whole list from the manager; the current selection is not kept.
    /// </summary>
    private void HandleDragAndDropListChanged(object sender, EventArgs e) {
      mDragAndDropListBox.Items.Clear();
      ArrayList mappings= DragAndDropManager.Instance.Mappings;
      foreach(DragAndDropContainer container in mappings) {
        mDragAndDropListBox.Items.Add(container);
      } 
    }

    /// <summary>
    /// A form shown with ShowDialog is not disposed when it closes, so it is disposed explicitly
    /// here.
    /// </summary>
    private void DragAndDropNewButton_Click(object sender, System.EventArgs e) {
      DragAndDropEditDialog dialog= new DragAndDropEditDialog();
      dialog.ShowDialog();
      dialog.Dispose();
    }

    private void DragAndDropEditButton_Click(object sender, System.EventArgs e) {
      // Also runs on a double-click in the list. With nothing selected, the as cast yields null
      // and the same empty dialog as New opens.
      DragAndDropContainer container= mDragAndDropListBox.SelectedItem as DragAndDropContainer;

      DragAndDropEditDialog dialog;

      if(container == null) {
        dialog= new DragAndDropEditDialog();
      } else {
        dialog= new DragAndDropEditDialog(container);
      }

      dialog.ShowDialog();
      dialog.Dispose();
    }

    private void DragAndDropDeleteButton_Click(object sender, System.EventArgs e) {
      DragAndDropContainer container= mDragAndDropListBox.SelectedItem as DragAndDropContainer;
      DragAndDropManager.Instance.RemoveMapping(container);
    }

    private void DragAndDropEnableButton_Click(object sender, System.EventArgs e) {
    }

    private void DragAndDropUpButton_Click(object sender, System.EventArgs e) {

    }

    private void DragAndDropDownButton_Click(object sender, System.EventArgs e) {

    }

    /// <summary>
    /// Copies every held value and control state to SettingsManager, then clears Dirty, which also
    /// disables Apply.
    /// </summary>
    private void SaveSettings() {
      SettingsManager mgr= SettingsManager.Instance;

      mgr.TextColor= mTextColor;
      mgr.TextFont= mTextFont;
      mgr.BackgroundColor= mBackgroundColor;
      mgr.WorkingDirectory= mWorkingDirectoryTextBox.Text;
      mgr.ConfirmFlash= mConfirmFlashCheckBox.Checked;
      mgr.ConfirmUploadImage= mConfirmUploadImageCheckBox.Checked;
      mgr.UseStyledTextInCommandBox= mStyledTextCheckBox.Checked;
      mgr.EnableNetLogOnStartup= mNetLogCheckBox.Checked;

      Dirty= false;
    }

    /// <summary>
    /// Every change handler sets this property instead of mDirty, so the Apply button is enabled
    /// exactly while unsaved edits exist.
    /// </summary>
    private bool Dirty{
      get {
        return mDirty;
      }
      set {
        mDirty= value;
        mApplyButton.Enabled= mDirty;
      }
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.mConfirmFlashCheckBox = new System.Windows.Forms.CheckBox();
      this.mConfirmUploadImageCheckBox = new System.Windows.Forms.CheckBox();
      this.mApplyButton = new System.Windows.Forms.Button();
      this.mCancelButton = new System.Windows.Forms.Button();
      this.mOkButton = new System.Windows.Forms.Button();
      this.mTextColorButton = new System.Windows.Forms.Button();
      this.mTextFontLabel = new System.Windows.Forms.Label();
      this.mTextFontButton = new System.Windows.Forms.Button();
      this.mTextColorPanel = new System.Windows.Forms.Panel();
      this.mBackgroundColorButton = new System.Windows.Forms.Button();
      this.mBackgroundColorPanel = new System.Windows.Forms.Panel();
      this.mColorDialog = new System.Windows.Forms.ColorDialog();
      this.mFontDialog = new System.Windows.Forms.FontDialog();
      this.mStyledTextCheckBox = new System.Windows.Forms.CheckBox();
      this.mWorkingDirectoryTextBox = new System.Windows.Forms.TextBox();
      this.mWorkingDirectoryButton = new System.Windows.Forms.Button();
      this.mTabControl = new System.Windows.Forms.TabControl();
      this.mGeneralTabPage = new System.Windows.Forms.TabPage();
      this.mNetLogCheckBox = new System.Windows.Forms.CheckBox();
      this.mDragAndDropTabPage = new System.Windows.Forms.TabPage();
      this.mEditButton = new System.Windows.Forms.Button();
      this.mDeleteButton = new System.Windows.Forms.Button();
      this.mNewButton = new System.Windows.Forms.Button();
      this.mDragAndDropListBox = new System.Windows.Forms.ListBox();
      this.mTabControl.SuspendLayout();
      this.mGeneralTabPage.SuspendLayout();
      this.mDragAndDropTabPage.SuspendLayout();
      this.SuspendLayout();
      // 
      // mConfirmFlashCheckBox
      // 
      this.mConfirmFlashCheckBox.Location = new System.Drawing.Point(8, 208);
      this.mConfirmFlashCheckBox.Name = "mConfirmFlashCheckBox";
      this.mConfirmFlashCheckBox.Size = new System.Drawing.Size(352, 24);
      this.mConfirmFlashCheckBox.TabIndex = 6;
      this.mConfirmFlashCheckBox.Text = "Show confirmation box before flashing device.";
      this.mConfirmFlashCheckBox.CheckedChanged += new System.EventHandler(this.ConfirmCheckBox_CheckedChanged);
      // 
      // mConfirmUploadImageCheckBox
      // 
      this.mConfirmUploadImageCheckBox.Location = new System.Drawing.Point(8, 184);
      this.mConfirmUploadImageCheckBox.Name = "mConfirmUploadImageCheckBox";
      this.mConfirmUploadImageCheckBox.Size = new System.Drawing.Size(352, 24);
      this.mConfirmUploadImageCheckBox.TabIndex = 5;
      this.mConfirmUploadImageCheckBox.Text = "Show confirmation box before uploading png to device. ";
      this.mConfirmUploadImageCheckBox.CheckedChanged += new System.EventHandler(this.ConfirmCheckBox_CheckedChanged);
      // 
      // mApplyButton
      // 
      this.mApplyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mApplyButton.Location = new System.Drawing.Point(376, 304);
      this.mApplyButton.Name = "mApplyButton";
      this.mApplyButton.TabIndex = 9;
      this.mApplyButton.Text = "Apply";
      this.mApplyButton.Click += new System.EventHandler(this.ApplyButton_Click);
      // 
      // mCancelButton
      // 
      this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.mCancelButton.Location = new System.Drawing.Point(296, 304);
      this.mCancelButton.Name = "mCancelButton";
      this.mCancelButton.TabIndex = 8;
      this.mCancelButton.Text = "Cancel";
      this.mCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      // 
      // mOkButton
      // 
      this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mOkButton.Location = new System.Drawing.Point(216, 304);
      this.mOkButton.Name = "mOkButton";
      this.mOkButton.TabIndex = 7;
      this.mOkButton.Text = "OK";
      this.mOkButton.Click += new System.EventHandler(this.OKButton_Click);
      // 
      // mTextColorButton
      // 
      this.mTextColorButton.Location = new System.Drawing.Point(8, 8);
      this.mTextColorButton.Name = "mTextColorButton";
      this.mTextColorButton.Size = new System.Drawing.Size(104, 23);
      this.mTextColorButton.TabIndex = 0;
      this.mTextColorButton.Text = "Text Color";
      this.mTextColorButton.Click += new System.EventHandler(this.TextColorButton_Click);
      // 
      // mTextFontLabel
      // 
      this.mTextFontLabel.Location = new System.Drawing.Point(120, 88);
      this.mTextFontLabel.Name = "mTextFontLabel";
      this.mTextFontLabel.Size = new System.Drawing.Size(296, 23);
      this.mTextFontLabel.TabIndex = 8;
      this.mTextFontLabel.Text = "Current default font is";
      this.mTextFontLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // mTextFontButton
      // 
      this.mTextFontButton.Location = new System.Drawing.Point(8, 88);
      this.mTextFontButton.Name = "mTextFontButton";
      this.mTextFontButton.Size = new System.Drawing.Size(104, 23);
      this.mTextFontButton.TabIndex = 2;
      this.mTextFontButton.Text = "Text Font";
      this.mTextFontButton.Click += new System.EventHandler(this.TextFontButton_Click);
      // 
      // mTextColorPanel
      // 
      this.mTextColorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.mTextColorPanel.Location = new System.Drawing.Point(128, 8);
      this.mTextColorPanel.Name = "mTextColorPanel";
      this.mTextColorPanel.Size = new System.Drawing.Size(48, 24);
      this.mTextColorPanel.TabIndex = 10;
      this.mTextColorPanel.Click += new System.EventHandler(this.TextColorButton_Click);
      // 
      // mBackgroundColorButton
      // 
      this.mBackgroundColorButton.Location = new System.Drawing.Point(8, 48);
      this.mBackgroundColorButton.Name = "mBackgroundColorButton";
      this.mBackgroundColorButton.Size = new System.Drawing.Size(104, 24);
      this.mBackgroundColorButton.TabIndex = 1;
      this.mBackgroundColorButton.Text = "Background Color";
      this.mBackgroundColorButton.Click += new System.EventHandler(this.BackgroundColorButton_Click);
      // 
      // mBackgroundColorPanel
      // 
      this.mBackgroundColorPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.mBackgroundColorPanel.Location = new System.Drawing.Point(128, 48);
      this.mBackgroundColorPanel.Name = "mBackgroundColorPanel";
      this.mBackgroundColorPanel.Size = new System.Drawing.Size(48, 24);
      this.mBackgroundColorPanel.TabIndex = 12;
      this.mBackgroundColorPanel.Click += new System.EventHandler(this.BackgroundColorButton_Click);
      // 
      // mStyledTextCheckBox
      // 
      this.mStyledTextCheckBox.Location = new System.Drawing.Point(8, 160);
      this.mStyledTextCheckBox.Name = "mStyledTextCheckBox";
      this.mStyledTextCheckBox.Size = new System.Drawing.Size(352, 24);
      this.mStyledTextCheckBox.TabIndex = 4;
      this.mStyledTextCheckBox.Text = "Use text colors on command input box.";
      this.mStyledTextCheckBox.CheckedChanged += new System.EventHandler(this.ConfirmCheckBox_CheckedChanged);
      // 
      // mWorkingDirectoryTextBox
      // 
      this.mWorkingDirectoryTextBox.Location = new System.Drawing.Point(128, 128);
      this.mWorkingDirectoryTextBox.Name = "mWorkingDirectoryTextBox";
      this.mWorkingDirectoryTextBox.Size = new System.Drawing.Size(296, 20);
      this.mWorkingDirectoryTextBox.TabIndex = 3;
      this.mWorkingDirectoryTextBox.Text = "c:\\Vendor\\platform\\target";
      this.mWorkingDirectoryTextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
      // 
      // mWorkingDirectoryButton
      // 
      this.mWorkingDirectoryButton.Location = new System.Drawing.Point(8, 128);
      this.mWorkingDirectoryButton.Name = "mWorkingDirectoryButton";
      this.mWorkingDirectoryButton.Size = new System.Drawing.Size(104, 23);
      this.mWorkingDirectoryButton.TabIndex = 18;
      this.mWorkingDirectoryButton.Text = "Working Directory";
      this.mWorkingDirectoryButton.Click += new System.EventHandler(this.WorkingDirectoryButton_Click);
      // 
      // mTabControl
      // 
      this.mTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.mTabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                              this.mGeneralTabPage,
                                                                              this.mDragAndDropTabPage});
      this.mTabControl.Location = new System.Drawing.Point(8, 8);
      this.mTabControl.Name = "mTabControl";
      this.mTabControl.SelectedIndex = 0;
      this.mTabControl.Size = new System.Drawing.Size(442, 288);
      this.mTabControl.TabIndex = 20;
      // 
      // mGeneralTabPage
      // 
      this.mGeneralTabPage.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                  this.mNetLogCheckBox,
                                                                                  this.mBackgroundColorButton,
                                                                                  this.mTextFontButton,
                                                                                  this.mTextFontLabel,
                                                                                  this.mWorkingDirectoryTextBox,
                                                                                  this.mBackgroundColorPanel,
                                                                                  this.mWorkingDirectoryButton,
                                                                                  this.mTextColorButton,
                                                                                  this.mTextColorPanel,
                                                                                  this.mConfirmUploadImageCheckBox,
                                                                                  this.mStyledTextCheckBox,
                                                                                  this.mConfirmFlashCheckBox});
      this.mGeneralTabPage.Location = new System.Drawing.Point(4, 22);
      this.mGeneralTabPage.Name = "mGeneralTabPage";
      this.mGeneralTabPage.Size = new System.Drawing.Size(434, 262);
      this.mGeneralTabPage.TabIndex = 0;
      this.mGeneralTabPage.Text = "General";
      // 
      // mNetLogCheckBox
      // 
      this.mNetLogCheckBox.Location = new System.Drawing.Point(8, 232);
      this.mNetLogCheckBox.Name = "mNetLogCheckBox";
      this.mNetLogCheckBox.Size = new System.Drawing.Size(352, 24);
      this.mNetLogCheckBox.TabIndex = 20;
      this.mNetLogCheckBox.Text = "Automatically enable netlog on launch.";
      this.mNetLogCheckBox.Click += new System.EventHandler(this.ConfirmCheckBox_CheckedChanged);
      // 
      // mDragAndDropTabPage
      // 
      this.mDragAndDropTabPage.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.mEditButton,
                                                                                      this.mDeleteButton,
                                                                                      this.mNewButton,
                                                                                      this.mDragAndDropListBox});
      this.mDragAndDropTabPage.Location = new System.Drawing.Point(4, 22);
      this.mDragAndDropTabPage.Name = "mDragAndDropTabPage";
      this.mDragAndDropTabPage.Size = new System.Drawing.Size(434, 310);
      this.mDragAndDropTabPage.TabIndex = 1;
      this.mDragAndDropTabPage.Text = "Drag and Drop";
      // 
      // mEditButton
      // 
      this.mEditButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mEditButton.Location = new System.Drawing.Point(352, 40);
      this.mEditButton.Name = "mEditButton";
      this.mEditButton.TabIndex = 3;
      this.mEditButton.Text = "Edit";
      this.mEditButton.Click += new System.EventHandler(this.DragAndDropEditButton_Click);
      // 
      // mDeleteButton
      // 
      this.mDeleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mDeleteButton.Location = new System.Drawing.Point(352, 72);
      this.mDeleteButton.Name = "mDeleteButton";
      this.mDeleteButton.TabIndex = 2;
      this.mDeleteButton.Text = "Delete";
      this.mDeleteButton.Click += new System.EventHandler(this.DragAndDropDeleteButton_Click);
      // 
      // mNewButton
      // 
      this.mNewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mNewButton.Location = new System.Drawing.Point(352, 8);
      this.mNewButton.Name = "mNewButton";
      this.mNewButton.TabIndex = 1;
      this.mNewButton.Text = "New";
      this.mNewButton.Click += new System.EventHandler(this.DragAndDropNewButton_Click);
      // 
      // mDragAndDropListBox
      // 
      this.mDragAndDropListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.mDragAndDropListBox.Location = new System.Drawing.Point(8, 8);
      this.mDragAndDropListBox.Name = "mDragAndDropListBox";
      this.mDragAndDropListBox.Size = new System.Drawing.Size(336, 292);
      this.mDragAndDropListBox.TabIndex = 0;
      this.mDragAndDropListBox.DoubleClick += new System.EventHandler(this.DragAndDropEditButton_Click);
      // 
      // SettingsWindow
      // 
      this.AcceptButton = this.mOkButton;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.mCancelButton;
      this.ClientSize = new System.Drawing.Size(458, 335);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                   this.mTabControl,
                                                                   this.mOkButton,
                                                                   this.mCancelButton,
                                                                   this.mApplyButton});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SettingsWindow";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Settings";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.SettingsWindow_Closing);
      this.mTabControl.ResumeLayout(false);
      this.mGeneralTabPage.ResumeLayout(false);
      this.mDragAndDropTabPage.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }


  /// <summary>
  /// Derives from FolderNameEditor only to reach its protected FolderBrowser class and
  /// InitializeDialog hook, and is used here as a plain dialog.
  /// </summary>
  public class DirectoryDialog : FolderNameEditor {
    private FolderBrowser fb;
    public DirectoryDialog() {
      fb= new FolderBrowser();
    }

    public DialogResult ShowDialog() {
      // Called on every show, before the description and style are set.
      InitializeDialog(fb);
      fb.Description= "Select Directory";
      // Adds the path text box to whatever style flags are already set.
      fb.Style |= FolderNameEditor.FolderBrowserStyles.ShowTextBox;

      return fb.ShowDialog();
    }

    /// <summary>
    /// Meaningful after ShowDialog returns OK, which WorkingDirectoryButton_Click checks before
    /// reading it.
    /// </summary>
    public string Directory {
      get {
        return fb.DirectoryPath;
      }
    }
  }
}
