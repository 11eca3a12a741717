/*
 * Routes each device output line through pipe and filter rules, then shows it in a read-only rich
 * text box, in colors picked per line. It also copies each shown line to a log file while logging
 * is on. AppendLine decides whether a line shows and which colors it gets; ShowLine does the
 * appending and logging. The window holds no settings of its own: filter changes, the non-matching
 * flag and panel visibility are all written to the OutputWindowContainer it was given. It follows
 * SettingsManager changes from construction until Dispose, reapplying the font and base colors
 * only when one of those three changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace PritaTra
{
	/// <summary>
	/// MDI child that shows the device output lines its OutputWindowContainer lets through. A pipe
	/// window shows only the lines piped to it. Any other window skips piped lines; the first
	/// enabled filter that matches a line decides how it shows, and a line that no filter matches
	/// shows only when DisplayNonMatchingFilteredText is set.
	/// </summary>
	public class OutputWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox mTextBox;
		private QuickFindPanel mQuickFindPanel;
		private LogToFilePanel mLogToFilePanel;
		private System.Windows.Forms.ContextMenu mContextMenu;
		private System.Windows.Forms.MenuItem mNewFilterMenuItem;
		private System.Windows.Forms.MenuItem mEditFilterMenuItem;
		private System.Windows.Forms.MenuItem mDeleteFilterMenuItem;
		private System.Windows.Forms.MenuItem mShowNonMatchingMenuItem;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mQuickFindMenuItem;
		private System.Windows.Forms.MenuItem mLogToFileMenuItem;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem mExportMenuItem;
		private System.Windows.Forms.MenuItem mClearMenuItem;
		private System.Windows.Forms.SaveFileDialog mSaveFileDialog;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The window's definition and its only source of filters, flags and panel state; every
		/// change made here is written to it.
		/// </summary>
		private OutputWindowContainer mContainer;

		public OutputWindow( OutputWindowContainer container )
		{
			// Set first: the panels' VisibleChanged handlers write to it during InitializeComponent.
			mContainer = container;
			InitializeComponent();
			// Replaces the "Output" caption set in InitializeComponent.
			this.Text = container.WindowName;

			// Both panels start hidden on every open; the container's panel-visibility flags are
			// not read here.
			mQuickFindPanel.Visible = false;
			mLogToFilePanel.Visible = false;
			ApplySettings();

			// The singleton keeps this delegate, and so the window, until Dispose removes it.
			SettingsManager.Instance.kCmd_SettingsChanged += new EventHandler( HandleSettingsChanged );
		}

		public new OutputWindowContainer Container
		{
			get { return mContainer; }
		}

		public string WindowName
		{
			get { return mContainer.WindowName; }
		}

		public void SaveToXml( XmlElement element )
		{
			mContainer.SaveToXml( element );
		}

		/// <summary>
		/// Shows the line if this window's rules let it through, and logs it to the file while
		/// logging is on.
		/// </summary>
		public void AppendLine( BufferLineContainer line )
		{
			SettingsManager settings = SettingsManager.Instance;

			// Example: a line piped to window A shows in A only. Other ordinary windows skip it,
			// and a pipe window that isn't A shows nothing. A pipe window never shows unpiped
			// lines.
			if ( mContainer.IsPipeWindow || line.PipeWindow != null )
			{
				if ( line.PipeWindow == this )
				{
					ShowLine( line.Line, settings.TextColor, settings.BackgroundColor );
				}
				return;
			}

			// Order decides: the first enabled match wins even if it hides the line. If filter 1
			// hides "debug" and filter 2 colors "error", the line "debug error" is hidden.
			foreach ( FilterContainer filter in mContainer.Filters )
			{
				if ( filter.Enabled && filter.MatchesWithBufferContainer( line ) )
				{
					if ( filter.DisplayText )
					{
						if ( filter.UseCustomColors )
							ShowLine( line.Line, filter.TextColor, filter.TextBackgroundColor );
						else
							ShowLine( line.Line, settings.TextColor, settings.BackgroundColor );
					}
					// Returning whether or not the line was shown means that later filters and the
					// non-matching rule are never consulted for a matched line.
					return;
				}
			}

			// Reached by lines that no enabled filter matched, which includes every line when the
			// filter list is empty.
			if ( mContainer.DisplayNonMatchingFilteredText )
			{
				ShowLine( line.Line, settings.TextColor, settings.BackgroundColor );
			}
		}

		public void Clear()
		{
			mTextBox.Clear();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A new delegate for the same method and target compares equal, so this removes
				// the one added in the constructor.
				SettingsManager.Instance.kCmd_SettingsChanged -= new EventHandler( HandleSettingsChanged );
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Closing the window deletes its definition only when the user closes it.
		/// </summary>
		protected override void OnFormClosing( FormClosingEventArgs args )
		{
			base.OnFormClosing( args );
			// Closes caused by the application or the MDI parent keep the definition in
			// OutputWindowsManager. Pipe windows are never removed here.
			if ( !args.Cancel && args.CloseReason == CloseReason.UserClosing && !mContainer.IsPipeWindow )
			{
				OutputWindowsManager.Instance.RemoveWindowContainer( mContainer );
			}
		}

		private void ShowLine( string text, Color textColor, Color backgroundColor )
		{
			// Collapsing the selection at the end makes the colors set next apply to the appended
			// text rather than to whatever the user had selected. Any quick-find highlight is lost
			// as a result.
			mTextBox.SelectionStart = mTextBox.TextLength;
			mTextBox.SelectionLength = 0;
			mTextBox.SelectionColor = textColor;
			mTextBox.SelectionBackColor = backgroundColor;
			// The box uses "\n" as its line break, while the log file gets Environment.NewLine.
			mTextBox.AppendText( text + "\n" );

			if ( mLogToFilePanel.IsLogging )
			{
				// The file is opened, appended to and closed once for every shown line.
				File.AppendAllText( mLogToFilePanel.LoggingFileName, text + Environment.NewLine );
			}
		}

		private void ApplySettings()
		{
			mTextBox.Font = SettingsManager.Instance.TextFont;
			mTextBox.ForeColor = SettingsManager.Instance.TextColor;
			mTextBox.BackColor = SettingsManager.Instance.BackgroundColor;
		}

		private void HandleSettingsChanged( object sender, EventArgs args )
		{
			// The cast holds for the arguments SettingsManager.OnSettingChanged raises. Other ids,
			// such as window locations, are ignored.
			int setting = ( (SettingsChangedEventArgs)args ).Setting;
			if ( setting == SettingsManager.kTextColorSetting || setting == SettingsManager.kBackgroundColorSetting
				|| setting == SettingsManager.kTextFontSetting )
			{
				ApplySettings();
			}
		}

		/// <summary>
		/// Logging always begins a new file, so a chosen file that exists is emptied.
		/// </summary>
		private void HandleLoggingStateChanged( object sender, EventArgs args )
		{
			if ( mLogToFilePanel.IsLogging )
			{
				File.WriteAllText( mLogToFilePanel.LoggingFileName, string.Empty );
			}
		}

		/// <summary>
		/// Setting the list again is what makes OutputWindowsManager write the change out.
		/// </summary>
		private void FiltersChanged()
		{
			mContainer.Filters = mContainer.Filters;
		}

		#region Context menu
		private void ContextMenu_Popup( object sender, EventArgs args )
		{
			// The submenus are rebuilt on each popup so they match the current list. Tag carries
			// the filter object itself, so two filters with the same name still stay distinct.
			mEditFilterMenuItem.MenuItems.Clear();
			mDeleteFilterMenuItem.MenuItems.Clear();
			foreach ( FilterContainer filter in mContainer.Filters )
			{
				MenuItem editItem = new MenuItem( filter.Name, new EventHandler( EditFilterMenuItem_Click ) );
				editItem.Tag = filter;
				mEditFilterMenuItem.MenuItems.Add( editItem );
				MenuItem deleteItem = new MenuItem( filter.Name, new EventHandler( DeleteFilterMenuItem_Click ) );
				deleteItem.Tag = filter;
				mDeleteFilterMenuItem.MenuItems.Add( deleteItem );
			}
			// With no filters, Edit and Delete are greyed out rather than showing empty submenus.
			mEditFilterMenuItem.Enabled = mContainer.Filters.Count > 0;
			mDeleteFilterMenuItem.Enabled = mContainer.Filters.Count > 0;
			mShowNonMatchingMenuItem.Checked = mContainer.DisplayNonMatchingFilteredText;
			mQuickFindMenuItem.Checked = mQuickFindPanel.Visible;
			mLogToFileMenuItem.Checked = mLogToFilePanel.Visible;
		}

		private void NewFilterMenuItem_Click( object sender, EventArgs args )
		{
			FilterEditWindow window = new FilterEditWindow();
			// A filter is added only through this handler, and HandleFilterSaved appends it last,
			// giving it the lowest precedence in AppendLine.
			window.kCmd_FilterSaved += new FilterSavedHandler( HandleFilterSaved );
			window.ShowDialog();
		}

		private void HandleFilterSaved( FilterContainer filter )
		{
			mContainer.Filters.Add( filter );
			FiltersChanged();
		}

		private void EditFilterMenuItem_Click( object sender, EventArgs args )
		{
			// The dialog edits the filter object in place. FiltersChanged runs however the dialog
			// was closed.
			FilterEditWindow window = new FilterEditWindow( (FilterContainer)((MenuItem)sender).Tag );
			window.ShowDialog();
			FiltersChanged();
		}

		private void DeleteFilterMenuItem_Click( object sender, EventArgs args )
		{
			mContainer.Filters.Remove( ((MenuItem)sender).Tag );
			FiltersChanged();
		}

		private void ShowNonMatchingMenuItem_Click( object sender, EventArgs args )
		{
			// Only lines appended later are affected; text already shown is not filtered again.
			mContainer.DisplayNonMatchingFilteredText = !mContainer.DisplayNonMatchingFilteredText;
		}

		private void QuickFindMenuItem_Click( object sender, EventArgs args )
		{
			mQuickFindPanel.Visible = !mQuickFindPanel.Visible;
			if ( mQuickFindPanel.Visible )
				mQuickFindPanel.FocusTextBox();
		}

		private void LogToFileMenuItem_Click( object sender, EventArgs args )
		{
			mLogToFilePanel.Visible = !mLogToFilePanel.Visible;
		}

		private void ExportMenuItem_Click( object sender, EventArgs args )
		{
			mSaveFileDialog.FileName = mContainer.WindowName;
			if ( mSaveFileDialog.ShowDialog() == DialogResult.OK )
			{
				OutputWindowsManager.Instance.ExportWindow( mSaveFileDialog.FileName, this );
			}
		}

		private void ClearMenuItem_Click( object sender, EventArgs args )
		{
			Clear();
		}
		#endregion

		#region Panels
		/// <summary>
		/// Selects and scrolls to the first match of the find text.
		/// </summary>
		private void HandleQuickFindTextChanged( object sender, EventArgs args )
		{
			string findText = mQuickFindPanel.FindText;
			// This is a case-sensitive search that finds only the first match. For the text
			// "abc\nabd" and the find text "ab", index is 0. Empty find text gives -1.
			int index = ( findText.Length > 0 ) ? mTextBox.Text.IndexOf( findText ) : -1;
			if ( index >= 0 )
			{
				mTextBox.Select( index, findText.Length );
				mTextBox.ScrollToCaret();
			}
			else
			{
				// Collapses the selection so that no stale highlight remains when nothing matches.
				mTextBox.Select( mTextBox.TextLength, 0 );
			}
		}

		private void QuickFindPanel_VisibleChanged( object sender, EventArgs args )
		{
			mContainer.QuickFindPanelVisible = mQuickFindPanel.Visible;
		}

		private void LogToFilePanel_VisibleChanged( object sender, EventArgs args )
		{
			mContainer.FileLoggingPanelVisible = mLogToFilePanel.Visible;
		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// The context menu is attached to the text box. Edit Filter and Delete Filter have no
		/// click handlers of their own, because their submenus are built in ContextMenu_Popup.
		/// </summary>
		private void InitializeComponent()
		{
			this.mTextBox = new System.Windows.Forms.RichTextBox();
			this.mQuickFindPanel = new PritaTra.QuickFindPanel();
			this.mLogToFilePanel = new PritaTra.LogToFilePanel();
			this.mContextMenu = new System.Windows.Forms.ContextMenu();
			this.mNewFilterMenuItem = new System.Windows.Forms.MenuItem();
			this.mEditFilterMenuItem = new System.Windows.Forms.MenuItem();
			this.mDeleteFilterMenuItem = new System.Windows.Forms.MenuItem();
			this.mShowNonMatchingMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mQuickFindMenuItem = new System.Windows.Forms.MenuItem();
			this.mLogToFileMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mExportMenuItem = new System.Windows.Forms.MenuItem();
			this.mClearMenuItem = new System.Windows.Forms.MenuItem();
			this.mSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// mTextBox
			// 
			this.mTextBox.ContextMenu = this.mContextMenu;
			this.mTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mTextBox.HideSelection = false;
			this.mTextBox.Location = new System.Drawing.Point(0, 80);
			this.mTextBox.Name = "mTextBox";
			this.mTextBox.ReadOnly = true;
			this.mTextBox.Size = new System.Drawing.Size(440, 200);
			this.mTextBox.TabIndex = 0;
			this.mTextBox.Text = "";
			this.mTextBox.WordWrap = false;
			// 
			// mQuickFindPanel
			// 
			this.mQuickFindPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.mQuickFindPanel.Location = new System.Drawing.Point(0, 40);
			this.mQuickFindPanel.Name = "mQuickFindPanel";
			this.mQuickFindPanel.Size = new System.Drawing.Size(440, 40);
			this.mQuickFindPanel.TabIndex = 1;
			this.mQuickFindPanel.kCmd_QuickFindTextChanged += new System.EventHandler(this.HandleQuickFindTextChanged);
			this.mQuickFindPanel.VisibleChanged += new System.EventHandler(this.QuickFindPanel_VisibleChanged);
			// 
			// mLogToFilePanel
			// 
			this.mLogToFilePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.mLogToFilePanel.Location = new System.Drawing.Point(0, 0);
			this.mLogToFilePanel.Name = "mLogToFilePanel";
			this.mLogToFilePanel.Size = new System.Drawing.Size(440, 40);
			this.mLogToFilePanel.TabIndex = 2;
			this.mLogToFilePanel.VisibleChanged += new System.EventHandler(this.LogToFilePanel_VisibleChanged);
			this.mLogToFilePanel.kCmd_LoggingStateChanged += new System.EventHandler(this.HandleLoggingStateChanged);
			// 
			// mContextMenu
			// 
			this.mContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mNewFilterMenuItem,
																						  this.mEditFilterMenuItem,
																						  this.mDeleteFilterMenuItem,
																						  this.mShowNonMatchingMenuItem,
																						  this.menuItem5,
																						  this.mQuickFindMenuItem,
																						  this.mLogToFileMenuItem,
																						  this.menuItem8,
																						  this.mExportMenuItem,
																						  this.mClearMenuItem});
			this.mContextMenu.Popup += new System.EventHandler(this.ContextMenu_Popup);
			// 
			// mNewFilterMenuItem
			// 
			this.mNewFilterMenuItem.Index = 0;
			this.mNewFilterMenuItem.Text = "New Filter...";
			this.mNewFilterMenuItem.Click += new System.EventHandler(this.NewFilterMenuItem_Click);
			// 
			// mEditFilterMenuItem
			// 
			this.mEditFilterMenuItem.Index = 1;
			this.mEditFilterMenuItem.Text = "Edit Filter";
			// 
			// mDeleteFilterMenuItem
			// 
			this.mDeleteFilterMenuItem.Index = 2;
			this.mDeleteFilterMenuItem.Text = "Delete Filter";
			// 
			// mShowNonMatchingMenuItem
			// 
			this.mShowNonMatchingMenuItem.Index = 3;
			this.mShowNonMatchingMenuItem.Text = "Show Non-Matching Text";
			this.mShowNonMatchingMenuItem.Click += new System.EventHandler(this.ShowNonMatchingMenuItem_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// mQuickFindMenuItem
			// 
			this.mQuickFindMenuItem.Index = 5;
			this.mQuickFindMenuItem.Text = "Quick Find";
			this.mQuickFindMenuItem.Click += new System.EventHandler(this.QuickFindMenuItem_Click);
			// 
			// mLogToFileMenuItem
			// 
			this.mLogToFileMenuItem.Index = 6;
			this.mLogToFileMenuItem.Text = "Log To File";
			this.mLogToFileMenuItem.Click += new System.EventHandler(this.LogToFileMenuItem_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 7;
			this.menuItem8.Text = "-";
			// 
			// mExportMenuItem
			// 
			this.mExportMenuItem.Index = 8;
			this.mExportMenuItem.Text = "Export Window...";
			this.mExportMenuItem.Click += new System.EventHandler(this.ExportMenuItem_Click);
			// 
			// mClearMenuItem
			// 
			this.mClearMenuItem.Index = 9;
			this.mClearMenuItem.Text = "Clear";
			this.mClearMenuItem.Click += new System.EventHandler(this.ClearMenuItem_Click);
			// 
			// mSaveFileDialog
			// 
			this.mSaveFileDialog.DefaultExt = "xml";
			this.mSaveFileDialog.Filter = "Window Files (*.xml)|*.xml|All files (*.*)|*.*";
			this.mSaveFileDialog.Title = "Export Window";
			// 
			// OutputWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(440, 280);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mTextBox,
																		  this.mQuickFindPanel,
																		  this.mLogToFilePanel});
			this.Name = "OutputWindow";
			this.Text = "Output";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
