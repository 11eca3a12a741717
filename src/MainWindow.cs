/*
 * Hosts the program's single form, built on first use of Instance and run by Main, and routes
 * device events to its MDI children. DeviceManager events arrive off the UI thread, so each
 * handler re-posts itself with BeginInvoke before touching controls, and lines then go to every
 * open OutputWindow. The constructor subscribes to the managers' change events and applies
 * settings and the Profiles menu; OnLoad opens windows for stored containers, OnShown starts the
 * device and OnClosed shuts it down. Menus open tool windows, send commands and load files or
 * clipboard text into a channel, and dropped files run the command mapped to their extension.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PritaTra
{
	/// <summary>
	/// The program's MDI parent: the command field at the bottom, one output window per container of
	/// OutputWindowsManager, the menus that open every other window, and the device link, started
	/// when the window is shown and shut down when it closes.
	/// </summary>
	public class MainWindow : System.Windows.Forms.Form
	{
		// singleton object
		private static volatile MainWindow sInstance = null;
		/// <summary>
		/// Guards the creation in Instance so that two threads reaching it together cannot each
		/// build a window.
		/// </summary>
		private static object sLock = new object();

		private CommandInputField mCommandInputField;
		private System.Windows.Forms.StatusBar mStatusBar;
		private System.Windows.Forms.MainMenu mMainMenu;
		private System.Windows.Forms.MenuItem mFileMenuItem;
		private System.Windows.Forms.MenuItem mLoadLogFileMenuItem;
		private System.Windows.Forms.MenuItem mPasteIntoChannelMenuItem;
		private System.Windows.Forms.MenuItem mImportWindowMenuItem;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mExitMenuItem;
		private System.Windows.Forms.MenuItem mEditMenuItem;
		private System.Windows.Forms.MenuItem mSettingsMenuItem;
		private System.Windows.Forms.MenuItem mWindowMenuItem;
		private System.Windows.Forms.MenuItem mNewOutputWindowMenuItem;
		private System.Windows.Forms.MenuItem mToolsMenuItem;
		private System.Windows.Forms.MenuItem mJavaMemoryUsageMenuItem;
		private System.Windows.Forms.MenuItem mJavaObjectStatsMenuItem;
		private System.Windows.Forms.MenuItem mJavaObjectListMenuItem;
		private System.Windows.Forms.MenuItem mKernelTaskListMenuItem;
		private System.Windows.Forms.MenuItem mMemoryViewerMenuItem;
		private System.Windows.Forms.MenuItem mDeviceMenuItem;
		private System.Windows.Forms.MenuItem mFlashMenuItem;
		private System.Windows.Forms.MenuItem mProfilesMenuItem;
		private System.Windows.Forms.MenuItem mManageProfilesMenuItem;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.OpenFileDialog mOpenFileDialog;

		private System.ComponentModel.Container components = null;

		[STAThread]
		public static void Main()
		{
			// Main and every later caller of Instance get the same form, so handlers elsewhere
			// reach this window.
			Application.Run(MainWindow.Instance);
		}

		public static MainWindow Instance
		{
			get
			{
				lock(sLock)
				{
					if (null == sInstance)
						sInstance = new MainWindow();
				}
				return sInstance;
			}
		}

		private MainWindow()
		{
			InitializeComponent();

			foreach (Control control in Controls)
			{
				// Files are dropped on the MDI client area, which covers the window.
				if (control is MdiClient)
				{
					control.AllowDrop = true;
					control.DragEnter += new DragEventHandler(DragEnterEventHandler);
					control.DragDrop += new DragEventHandler(DragDropEventHandler);
				}
			}

			// Online and offline share one handler because it reads DeviceManager.Online instead
			// of which event fired.
			DeviceManager deviceManager = DeviceManager.Instance;
			deviceManager.kCmd_BufferLineReady += new BufferLineReadyHandler(HandleBufferLineReady);
			deviceManager.kCmd_UIClearScreen += new HandleUIHandler(HandleUIClearScreen);
			deviceManager.kCmd_UIOnline += new HandleUIHandler(HandleUIOnlineChanged);
			deviceManager.kCmd_UIOffline += new HandleUIHandler(HandleUIOnlineChanged);
			mCommandInputField.kCmd_ClsCommandEntered += new EventHandler(HandleClsCommandEntered);
			OutputWindowsManager.Instance.kCmd_WindowListChanged += new EventHandler(HandleWindowListChanged);
			SettingsManager.Instance.kCmd_SettingsChanged += new EventHandler(HandleSettingsChanged);
			ProfileManager.Instance.kCmd_ProfileListChanged += new EventHandler(HandleProfileListChanged);

			// Both also run from the change handlers below; calling them here gives the first
			// state before any change event.
			ApplySettings();
			BuildProfilesMenu();
		}

		/// <summary>
		/// Opens a window that shows only the output of the command piped to it. It is not kept in
		/// OutputWindowsManager.
		/// </summary>
		public OutputWindow CreatePipeWindow(string name)
		{
			OutputWindowContainer container = new OutputWindowContainer();
			container.WindowName = name;
			container.IsPipeWindow = true;
			// HandleWindowListChanged only opens containers from the manager's list, so it neither
			// opens nor replaces this window.
			return OpenOutputWindow(container);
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

		protected override void OnLoad(EventArgs args)
		{
			base.OnLoad(args);
			// Opens windows for the containers already held by OutputWindowsManager; later
			// additions arrive through kCmd_WindowListChanged.
			HandleWindowListChanged(this, EventArgs.Empty);
		}

		protected override void OnShown(EventArgs args)
		{
			base.OnShown(args);
			// Starting after the form is shown means its handle, which BeginInvoke needs, exists
			// before the first device event.
			DeviceManager.Instance.Start();
		}

		protected override void OnClosed(EventArgs args)
		{
			DeviceManager.Instance.Shutdown();
			base.OnClosed(args);
		}

		#region Output windows
		private OutputWindow OpenOutputWindow(OutputWindowContainer container)
		{
			OutputWindow window = new OutputWindow(container);
			window.MdiParent = this;
			window.Show();
			return window;
		}

		/// <summary>
		/// Opens a window for every container that has none yet.
		/// </summary>
		private void HandleWindowListChanged(object sender, EventArgs args)
		{
			// Containers that already have a window; with A and B in the manager and A open, only
			// B gets a new window, so repeated events never open a second one.
			ArrayList open = new ArrayList();
			foreach (Form child in MdiChildren)
			{
				if (child is OutputWindow)
					open.Add(((OutputWindow)child).Container);
			}

			foreach (OutputWindowContainer container in OutputWindowsManager.Instance.ContainerList)
			{
				if (!open.Contains(container))
					OpenOutputWindow(container);
			}
		}

		/// <summary>
		/// Lines arrive on the device's threads and are handed to the output windows on the UI
		/// thread, in order.
		/// </summary>
		private void HandleBufferLineReady(BufferLineContainer container)
		{
			if (InvokeRequired)
			{
				// BeginInvoke returns at once, so the device thread is not held, and posted calls
				// run in the order posted, which keeps lines in order.
				BeginInvoke(new BufferLineReadyHandler(HandleBufferLineReady), new object[] { container });
				return;
			}

			// Every open output window receives every line, pipe windows included; which lines
			// each one shows is left to AppendLine.
			foreach (Form child in MdiChildren)
			{
				if (child is OutputWindow)
					((OutputWindow)child).AppendLine(container);
			}
		}

		private void HandleUIClearScreen()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new HandleUIHandler(HandleUIClearScreen));
				return;
			}

			foreach (Form child in MdiChildren)
			{
				if (child is OutputWindow)
					((OutputWindow)child).Clear();
			}
		}

		private void HandleClsCommandEntered(object sender, EventArgs args)
		{
			// The cls command clears the same windows as the device's clear-screen event, on the
			// UI thread already.
			HandleUIClearScreen();
		}

		private void HandleUIOnlineChanged()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new HandleUIHandler(HandleUIOnlineChanged));
				return;
			}

			mStatusBar.Text = DeviceManager.Instance.Online ? "Device online" : "Device offline";
		}
		#endregion

		#region Settings
		/// <summary>
		/// The command field takes the output font and colours only when styled text is chosen.
		/// </summary>
		private void ApplySettings()
		{
			SettingsManager settings = SettingsManager.Instance;
			// Runs at start and on each settings change, so turning the option off puts back the
			// system font and colours instead of keeping the styled ones.
			if (settings.UseStyledTextInCommandBox)
			{
				mCommandInputField.Font = settings.TextFont;
				mCommandInputField.ForeColor = settings.TextColor;
				mCommandInputField.BackColor = settings.BackgroundColor;
			}
			else
			{
				mCommandInputField.Font = Control.DefaultFont;
				mCommandInputField.ForeColor = SystemColors.WindowText;
				mCommandInputField.BackColor = SystemColors.Window;
			}
		}

		private void HandleSettingsChanged(object sender, EventArgs args)
		{
			ApplySettings();
		}
		#endregion

		#region Profiles
		/// <summary>
		/// One item per profile after Manage Profiles; "-" is a separator, and a profile with a
		/// group sits in a submenu of that name.
		/// </summary>
		private void BuildProfilesMenu()
		{
			// The first two items, Manage Profiles and its separator, stay; everything after them
			// is rebuilt from ProfileList, so a rebuild never duplicates entries.
			while (mProfilesMenuItem.MenuItems.Count > 2)
				mProfilesMenuItem.MenuItems.RemoveAt(2);

			// Group name to its submenu: profiles X in group G, Y with none and Z in G give
			// Manage, separator, G holding X and Z, then Y.
			Hashtable groups = new Hashtable();
			foreach (ProfileContainer profile in ProfileManager.Instance.ProfileList)
			{
				MenuItem parent = mProfilesMenuItem;
				if (profile.Group != null && profile.Group.Length > 0)
				{
					parent = (MenuItem)groups[profile.Group];
					if (parent == null)
					{
						parent = mProfilesMenuItem.MenuItems.Add(profile.Group);
						groups[profile.Group] = parent;
					}
				}

				MenuItem item = parent.MenuItems.Add(profile.Name);
				// A "-" item is drawn as a separator and gets no click handler.
				if (profile.Name != "-")
					item.Click += new EventHandler(ProfileMenuItem_Click);
			}
		}

		private void HandleProfileListChanged(object sender, EventArgs args)
		{
			BuildProfilesMenu();
		}

		private void ManageProfilesMenuItem_Click(object sender, EventArgs args)
		{
			ProfilesWindow window = ProfilesWindow.Instance;
			window.MdiParent = this;
			window.Show();
			window.BringToFront();
		}

		/// <summary>
		/// Flashes the profile's build first, when it has one, then sends its commands in order.
		/// </summary>
		private void ProfileMenuItem_Click(object sender, EventArgs args)
		{
			// Found by name, which is unique: the item may be a merged copy.
			ProfileContainer profile = null;
			foreach (ProfileContainer each in ProfileManager.Instance.ProfileList)
				if (each.Name == ((MenuItem)sender).Text)
					profile = each;
			if (profile.Build != null && profile.Build.Length > 0)
			{
				// Declining the flash also skips the profile's commands, since the method returns
				// before the loop.
				if (!ConfirmFlash())
					return;
				DeviceManager.Instance.ExecuteCommand("flash " + profile.Build);
			}

			// Sent one by one in list order, after the flash command when there is one.
			foreach (string command in profile.Commands)
				DeviceManager.Instance.ExecuteCommand(command);
		}
		#endregion

		#region Menu handlers
		private void LoadLogFileMenuItem_Click(object sender, EventArgs args)
		{
			mOpenFileDialog.Filter = "Log Files (*.log;*.txt)|*.log;*.txt|All files (*.*)|*.*";
			// Cancelling the file dialog returns before the channel is asked for.
			if (mOpenFileDialog.ShowDialog() != DialogResult.OK)
				return;

			LoadFileChannelDialog dialog = new LoadFileChannelDialog();
			if (dialog.ShowDialog() == DialogResult.OK)
				DeviceManager.Instance.LoadFile(mOpenFileDialog.FileName, dialog.Channel, null);
		}

		private void PasteIntoChannelMenuItem_Click(object sender, EventArgs args)
		{
			IDataObject data = Clipboard.GetDataObject();
			// Clipboard contents that are not text give null, and nothing is loaded.
			string text = (data == null) ? null : data.GetData(DataFormats.Text) as string;
			if (text == null)
				return;

			LoadFileChannelDialog dialog = new LoadFileChannelDialog();
			if (dialog.ShowDialog() == DialogResult.OK)
				DeviceManager.Instance.LoadString(text, dialog.Channel, null);
		}

		private void ImportWindowMenuItem_Click(object sender, EventArgs args)
		{
			mOpenFileDialog.Filter = "Window Files (*.xml)|*.xml|All files (*.*)|*.*";
			if (mOpenFileDialog.ShowDialog() == DialogResult.OK)
				OutputWindowsManager.Instance.ImportWindow(mOpenFileDialog.FileName);
		}

		private void ExitMenuItem_Click(object sender, EventArgs args)
		{
			Close();
		}

		private void SettingsMenuItem_Click(object sender, EventArgs args)
		{
			SettingsWindow window = new SettingsWindow();
			window.ShowDialog();
		}

		/// <summary>
		/// Asks for a name; an empty or taken one is refused. The new window has no filters.
		/// </summary>
		private void NewOutputWindowMenuItem_Click(object sender, EventArgs args)
		{
			ProfileCustomCommandDialog dialog = new ProfileCustomCommandDialog();
			dialog.Text = "New Output Window";
			// The profile custom-command dialog serves as a name prompt: its title and label are
			// changed, and Command returns the typed name.
			dialog.Controls["mCommandLabel"].Text = "Name:";
			Utilities.CenterForm(dialog, this);
			if (dialog.ShowDialog() != DialogResult.OK)
				return;

			string name = dialog.Command;
			if (name.Length == 0 || OutputWindowsManager.Instance.FindContainerWithWindowName(name) != null)
			{
				MessageBox.Show("Please enter a window name that is not already in use.", "PritaTra", MessageBoxButtons.OK);
				return;
			}

			OutputWindowContainer container = new OutputWindowContainer();
			container.WindowName = name;
			container.ContainerID = DateTime.Now.Ticks;
			OutputWindowsManager.Instance.AddWindowContainer(container);
		}

		// A maximized child merges the menus as copies, so each item has a handler of its own.
		private void JavaMemoryUsageMenuItem_Click(object sender, EventArgs args)
		{
			ShowToolWindow(new JavaMemoryUsageWindow());
		}

		private void JavaObjectStatsMenuItem_Click(object sender, EventArgs args)
		{
			ShowToolWindow(new JavaObjectStatsWindow());
		}

		private void JavaObjectListMenuItem_Click(object sender, EventArgs args)
		{
			ShowToolWindow(new JavaObjectListWindow());
		}

		private void KernelTaskListMenuItem_Click(object sender, EventArgs args)
		{
			ShowToolWindow(new KernelTaskListWindow());
		}

		private void MemoryViewerMenuItem_Click(object sender, EventArgs args)
		{
			ShowToolWindow(new MemoryViewerWindow());
		}

		private void ShowToolWindow(Form window)
		{
			window.MdiParent = this;
			window.Show();
			window.BringToFront();
		}

		private void FlashMenuItem_Click(object sender, EventArgs args)
		{
			if (ConfirmFlash())
				DeviceManager.Instance.ExecuteCommand("flash");
		}

		private bool ConfirmFlash()
		{
			// With ConfirmFlash off no box is shown and the result is true; otherwise only Yes
			// gives true.
			return !SettingsManager.Instance.ConfirmFlash ||
				MessageBox.Show("Do you want to flash the device?", "PritaTra", MessageBoxButtons.YesNo) == DialogResult.Yes;
		}
		#endregion

		#region Drag and drop
		private void DragEnterEventHandler(object sender, DragEventArgs args)
		{
			// Only file drops get the Copy effect; anything else stays at None and cannot be
			// dropped.
			if (args.Data.GetDataPresent(DataFormats.FileDrop))
				args.Effect = DragDropEffects.Copy;
		}

		private void DragDropEventHandler(object sender, DragEventArgs args)
		{
			string[] paths = (string[])args.Data.GetData(DataFormats.FileDrop);
			foreach (string path in paths)
				RunDroppedFile(path);
		}

		/// <summary>
		/// Sends the enabled mapping for the file's extension as COMMAND "PATH"; a .png asks first
		/// when ConfirmUploadImage is on. A file with no mapping does nothing.
		/// </summary>
		private void RunDroppedFile(string path)
		{
			// GetExtension keeps the dot, so "pic.PNG" gives "PNG" for the lookup, and the png
			// check below lowercases it.
			string extension = Path.GetExtension(path).TrimStart('.');
			DragAndDropContainer mapping = DragAndDropManager.Instance.GetMappingForExtension(extension);
			if (mapping == null || !mapping.Enabled)
				return;

			if (extension.ToLower() == "png" && SettingsManager.Instance.ConfirmUploadImage &&
				MessageBox.Show("Do you want to upload this image to the device?", "PritaTra", MessageBoxButtons.YesNo) != DialogResult.Yes)
				return;

			// The path is quoted so spaces survive: mapping command upload and file "my pic.png"
			// send upload "my pic.png" with the full path.
			DeviceManager.Instance.ExecuteCommand(mapping.Command + " \"" + path + "\"");
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.mCommandInputField = new PritaTra.CommandInputField();
			this.mStatusBar = new System.Windows.Forms.StatusBar();
			this.mMainMenu = new System.Windows.Forms.MainMenu();
			this.mFileMenuItem = new System.Windows.Forms.MenuItem();
			this.mLoadLogFileMenuItem = new System.Windows.Forms.MenuItem();
			this.mPasteIntoChannelMenuItem = new System.Windows.Forms.MenuItem();
			this.mImportWindowMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mExitMenuItem = new System.Windows.Forms.MenuItem();
			this.mEditMenuItem = new System.Windows.Forms.MenuItem();
			this.mSettingsMenuItem = new System.Windows.Forms.MenuItem();
			this.mWindowMenuItem = new System.Windows.Forms.MenuItem();
			this.mNewOutputWindowMenuItem = new System.Windows.Forms.MenuItem();
			this.mToolsMenuItem = new System.Windows.Forms.MenuItem();
			this.mJavaMemoryUsageMenuItem = new System.Windows.Forms.MenuItem();
			this.mJavaObjectStatsMenuItem = new System.Windows.Forms.MenuItem();
			this.mJavaObjectListMenuItem = new System.Windows.Forms.MenuItem();
			this.mKernelTaskListMenuItem = new System.Windows.Forms.MenuItem();
			this.mMemoryViewerMenuItem = new System.Windows.Forms.MenuItem();
			this.mDeviceMenuItem = new System.Windows.Forms.MenuItem();
			this.mFlashMenuItem = new System.Windows.Forms.MenuItem();
			this.mProfilesMenuItem = new System.Windows.Forms.MenuItem();
			this.mManageProfilesMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.mOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// mCommandInputField
			// 
			this.mCommandInputField.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.mCommandInputField.Location = new System.Drawing.Point(0, 522);
			this.mCommandInputField.Name = "mCommandInputField";
			this.mCommandInputField.Size = new System.Drawing.Size(792, 20);
			this.mCommandInputField.TabIndex = 0;
			this.mCommandInputField.Text = "";
			// 
			// mStatusBar
			// 
			this.mStatusBar.Location = new System.Drawing.Point(0, 542);
			this.mStatusBar.Name = "mStatusBar";
			this.mStatusBar.Size = new System.Drawing.Size(792, 22);
			this.mStatusBar.TabIndex = 1;
			this.mStatusBar.Text = "Device offline";
			// 
			// mMainMenu
			// 
			this.mMainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mFileMenuItem,
																					  this.mEditMenuItem,
																					  this.mWindowMenuItem,
																					  this.mToolsMenuItem,
																					  this.mDeviceMenuItem,
																					  this.mProfilesMenuItem});
			// 
			// mFileMenuItem
			// 
			this.mFileMenuItem.Index = 0;
			this.mFileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mLoadLogFileMenuItem,
																						  this.mPasteIntoChannelMenuItem,
																						  this.mImportWindowMenuItem,
																						  this.menuItem5,
																						  this.mExitMenuItem});
			this.mFileMenuItem.Text = "&File";
			// 
			// mLoadLogFileMenuItem
			// 
			this.mLoadLogFileMenuItem.Index = 0;
			this.mLoadLogFileMenuItem.Text = "&Load Log File...";
			this.mLoadLogFileMenuItem.Click += new System.EventHandler(this.LoadLogFileMenuItem_Click);
			// 
			// mPasteIntoChannelMenuItem
			// 
			this.mPasteIntoChannelMenuItem.Index = 1;
			this.mPasteIntoChannelMenuItem.Text = "&Paste Into Channel...";
			this.mPasteIntoChannelMenuItem.Click += new System.EventHandler(this.PasteIntoChannelMenuItem_Click);
			// 
			// mImportWindowMenuItem
			// 
			this.mImportWindowMenuItem.Index = 2;
			this.mImportWindowMenuItem.Text = "&Import Window...";
			this.mImportWindowMenuItem.Click += new System.EventHandler(this.ImportWindowMenuItem_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 3;
			this.menuItem5.Text = "-";
			// 
			// mExitMenuItem
			// 
			this.mExitMenuItem.Index = 4;
			this.mExitMenuItem.Text = "E&xit";
			this.mExitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
			// 
			// mEditMenuItem
			// 
			this.mEditMenuItem.Index = 1;
			this.mEditMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mSettingsMenuItem});
			this.mEditMenuItem.Text = "&Edit";
			// 
			// mSettingsMenuItem
			// 
			this.mSettingsMenuItem.Index = 0;
			this.mSettingsMenuItem.Text = "&Settings...";
			this.mSettingsMenuItem.Click += new System.EventHandler(this.SettingsMenuItem_Click);
			// 
			// mWindowMenuItem
			// 
			this.mWindowMenuItem.Index = 2;
			this.mWindowMenuItem.MdiList = true;
			this.mWindowMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mNewOutputWindowMenuItem});
			this.mWindowMenuItem.Text = "&Window";
			// 
			// mNewOutputWindowMenuItem
			// 
			this.mNewOutputWindowMenuItem.Index = 0;
			this.mNewOutputWindowMenuItem.Text = "&New Output Window...";
			this.mNewOutputWindowMenuItem.Click += new System.EventHandler(this.NewOutputWindowMenuItem_Click);
			// 
			// mToolsMenuItem
			// 
			this.mToolsMenuItem.Index = 3;
			this.mToolsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.mJavaMemoryUsageMenuItem,
																						   this.mJavaObjectStatsMenuItem,
																						   this.mJavaObjectListMenuItem,
																						   this.mKernelTaskListMenuItem,
																						   this.mMemoryViewerMenuItem});
			this.mToolsMenuItem.Text = "&Tools";
			// 
			// mJavaMemoryUsageMenuItem
			// 
			this.mJavaMemoryUsageMenuItem.Index = 0;
			this.mJavaMemoryUsageMenuItem.Text = "Java &Memory Usage";
			this.mJavaMemoryUsageMenuItem.Click += new System.EventHandler(this.JavaMemoryUsageMenuItem_Click);
			// 
			// mJavaObjectStatsMenuItem
			// 
			this.mJavaObjectStatsMenuItem.Index = 1;
			this.mJavaObjectStatsMenuItem.Text = "Java Object &Stats";
			this.mJavaObjectStatsMenuItem.Click += new System.EventHandler(this.JavaObjectStatsMenuItem_Click);
			// 
			// mJavaObjectListMenuItem
			// 
			this.mJavaObjectListMenuItem.Index = 2;
			this.mJavaObjectListMenuItem.Text = "Java Object &List";
			this.mJavaObjectListMenuItem.Click += new System.EventHandler(this.JavaObjectListMenuItem_Click);
			// 
			// mKernelTaskListMenuItem
			// 
			this.mKernelTaskListMenuItem.Index = 3;
			this.mKernelTaskListMenuItem.Text = "&Kernel Task List";
			this.mKernelTaskListMenuItem.Click += new System.EventHandler(this.KernelTaskListMenuItem_Click);
			// 
			// mMemoryViewerMenuItem
			// 
			this.mMemoryViewerMenuItem.Index = 4;
			this.mMemoryViewerMenuItem.Text = "Memory &Viewer";
			this.mMemoryViewerMenuItem.Click += new System.EventHandler(this.MemoryViewerMenuItem_Click);
			// 
			// mDeviceMenuItem
			// 
			this.mDeviceMenuItem.Index = 4;
			this.mDeviceMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.mFlashMenuItem});
			this.mDeviceMenuItem.Text = "&Device";
			// 
			// mFlashMenuItem
			// 
			this.mFlashMenuItem.Index = 0;
			this.mFlashMenuItem.Text = "&Flash";
			this.mFlashMenuItem.Click += new System.EventHandler(this.FlashMenuItem_Click);
			// 
			// mProfilesMenuItem
			// 
			this.mProfilesMenuItem.Index = 5;
			this.mProfilesMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.mManageProfilesMenuItem,
																							  this.menuItem23});
			this.mProfilesMenuItem.Text = "&Profiles";
			// 
			// mManageProfilesMenuItem
			// 
			this.mManageProfilesMenuItem.Index = 0;
			this.mManageProfilesMenuItem.Text = "&Manage Profiles...";
			this.mManageProfilesMenuItem.Click += new System.EventHandler(this.ManageProfilesMenuItem_Click);
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 1;
			this.menuItem23.Text = "-";
			// 
			// MainWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 564);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mCommandInputField,
																		  this.mStatusBar});
			this.IsMdiContainer = true;
			this.Menu = this.mMainMenu;
			this.Name = "MainWindow";
			this.Text = "PritaTra";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
