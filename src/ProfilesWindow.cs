/*
 * A single shared tool window lists the profiles held by ProfileManager, skipping entries named
 * "-", and lets the user create, edit or delete them. Instance creates the form on first use under
 * a lock, and Dispose clears the static reference so the next call builds a fresh window. Nothing
 * in the button handlers repopulates the list. It is rebuilt only in HandleProfileListChanged when
 * ProfileManager raises kCmd_ProfileListChanged, and the selection handler then decides whether
 * Edit and Delete are available. The window position is read from SettingsManager in the
 * constructor and written back when the window closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace PritaTra {
  public class ProfilesWindow : System.Windows.Forms.Form {
    /// <summary>
    /// Holds the current window; Dispose resets it to null so that Instance constructs a new form
    /// the next time it is asked.
    /// </summary>
    private volatile static ProfilesWindow sInstance= null;
    /// <summary>
    /// Guards the null check and the construction in Instance so that two callers cannot each
    /// create a window.
    /// </summary>
    private static object sLock= new object();

    private System.Windows.Forms.Button mNewButton;
    private System.Windows.Forms.Button mDeleteButton;
    private System.Windows.Forms.Button mEditButton;
    private System.Windows.Forms.GroupBox mGroupBox;
    private System.Windows.Forms.ListBox mProfilesListBox;
    private System.Windows.Forms.Label label1;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;

    /// <summary>
    /// The one Profiles window, created when first asked for or after the last one was disposed.
    /// </summary>
    public static ProfilesWindow Instance {
      get {
        lock(sLock) {
          if(sInstance == null) {
            sInstance= new ProfilesWindow();
          }
        }
        return sInstance;
      }
    }

    public ProfilesWindow() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      ArrayList profiles= ProfileManager.Instance.ProfileList;
      foreach(ProfileContainer container in profiles) {
        // Exclude separator items.
        if(container.Name != "-") {
          mProfilesListBox.Items.Add(container);
        }
      }

      // Paired with the removal in Dispose; while subscribed, the manager holds a reference to
      // this form and calls into it on every list change.
      ProfileManager.Instance.kCmd_ProfileListChanged += new EventHandler(HandleProfileListChanged);
      // StartPosition is Manual in InitializeComponent, so this saved location is used as given.
      Location= SettingsManager.Instance.ProfileWindowLocation;

      mProfilesListBox.SelectedIndexChanged += new EventHandler(this.SelectionIndexChangedHandler);
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        ProfileManager.Instance.kCmd_ProfileListChanged -= new EventHandler(HandleProfileListChanged);
        if(components != null){
          components.Dispose();
        }

        sInstance= null;
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Worked example: with item 4 selected and the rebuilt list holding 3 items, index 2 becomes
    /// selected. With an empty list, Count - 1 is -1, which leaves nothing selected. With nothing
    /// selected before, index is -1 and stays -1.
    /// </summary>
    private void HandleProfileListChanged(object sender, EventArgs e)
    {
	  // Store the index of the selected item
      int index= mProfilesListBox.SelectedIndex;
      mProfilesListBox.Items.Clear();
      // Stays off until a selection change runs SelectionIndexChangedHandler and decides again for
      // the entry now selected.
      mDeleteButton.Enabled= false;
      ArrayList profiles= ProfileManager.Instance.ProfileList;
      foreach(ProfileContainer container in profiles) {
        // Exclude separator items.
        if(container.Name != "-") {
          mProfilesListBox.Items.Add(container);
        }
      }
      
      // Reselect the new item at that index
      if(index >= mProfilesListBox.Items.Count) {
        mProfilesListBox.SelectedIndex= mProfilesListBox.Items.Count - 1;
      } else {
        mProfilesListBox.SelectedIndex= index;
      }
    }

    private void NewButton_Click(object sender, System.EventArgs e) {
      ProfileEditWindow dialog= new ProfileEditWindow();
      Utilities.CenterForm(dialog, MainWindow.Instance);
      dialog.ShowDialog();
    }

    private void DeleteButton_Click(object sender, System.EventArgs e) {
      ProfileContainer container = (ProfileContainer)mProfilesListBox.SelectedItem;
      ProfileManager.Instance.RemoveProfile(container);
    }

    /// <summary>
    /// Also wired to the list's DoubleClick, so it can run with no item selected; the null check
    /// covers that case.
    /// </summary>
    private void EditButton_Click(object sender, System.EventArgs e) {
      ProfileContainer container= (ProfileContainer)mProfilesListBox.SelectedItem;
      if(container != null) {
        ProfileEditWindow window= new ProfileEditWindow(container);
        Utilities.CenterForm(window, MainWindow.Instance);
        window.ShowDialog();
      }
    }

    private void ProfilesWindow_Closing(object sender, CancelEventArgs e) {
      SettingsManager settings= SettingsManager.Instance;

      settings.ProfileWindowLocation= Location;
    }

    /// <summary>
    /// Edit and Delete are enabled together, only for a selected entry that is not locked.
    /// </summary>
    void SelectionIndexChangedHandler(object sender, EventArgs args) {
      ProfileContainer entry= (ProfileContainer)mProfilesListBox.SelectedItem;
      if(entry != null && entry.IsLocked == false) {
        mDeleteButton.Enabled= true;
        mEditButton.Enabled= true;
      } else {
        mDeleteButton.Enabled= false;
        mEditButton.Enabled= false;
      }
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.mGroupBox = new System.Windows.Forms.GroupBox();
      this.mProfilesListBox = new System.Windows.Forms.ListBox();
      this.mEditButton = new System.Windows.Forms.Button();
      this.mDeleteButton = new System.Windows.Forms.Button();
      this.mNewButton = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.mGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // mGroupBox
      // 
      this.mGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.mGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                            this.label1,
                                                                            this.mProfilesListBox,
                                                                            this.mEditButton,
                                                                            this.mDeleteButton,
                                                                            this.mNewButton});
      this.mGroupBox.Location = new System.Drawing.Point(8, 8);
      this.mGroupBox.Name = "mGroupBox";
      this.mGroupBox.Size = new System.Drawing.Size(424, 256);
      this.mGroupBox.TabIndex = 3;
      this.mGroupBox.TabStop = false;
      this.mGroupBox.Text = "Profiles";
      // 
      // mProfilesListBox
      // 
      this.mProfilesListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.mProfilesListBox.Location = new System.Drawing.Point(16, 24);
      this.mProfilesListBox.Name = "mProfilesListBox";
      this.mProfilesListBox.Size = new System.Drawing.Size(304, 212);
      this.mProfilesListBox.TabIndex = 7;
      this.mProfilesListBox.DoubleClick += new System.EventHandler(this.EditButton_Click);
      // 
      // mEditButton
      // 
      this.mEditButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mEditButton.Enabled = false;
      this.mEditButton.Location = new System.Drawing.Point(336, 56);
      this.mEditButton.Name = "mEditButton";
      this.mEditButton.TabIndex = 4;
      this.mEditButton.Text = "Edit";
      this.mEditButton.Click += new System.EventHandler(this.EditButton_Click);
      // 
      // mDeleteButton
      // 
      this.mDeleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.mDeleteButton.Enabled = false;
      this.mDeleteButton.Location = new System.Drawing.Point(336, 202);
      this.mDeleteButton.Name = "mDeleteButton";
      this.mDeleteButton.TabIndex = 2;
      this.mDeleteButton.Text = "Delete";
      this.mDeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
      // 
      // mNewButton
      // 
      this.mNewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.mNewButton.Location = new System.Drawing.Point(336, 24);
      this.mNewButton.Name = "mNewButton";
      this.mNewButton.TabIndex = 1;
      this.mNewButton.Text = "New";
      this.mNewButton.Click += new System.EventHandler(this.NewButton_Click);
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
      this.label1.Location = new System.Drawing.Point(16, 237);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(304, 16);
      this.label1.TabIndex = 8;
      this.label1.Text = "(* - Profile is locked because it was loaded off the network.)";
      // 
      // ProfilesWindow
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(440, 288);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.mGroupBox});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ProfilesWindow";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Profiles";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.ProfilesWindow_Closing);
      this.mGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
