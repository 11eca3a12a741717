/*
 * A Windows Forms tool window that reads a block of device memory by sending a text dump command
 * through the shared DeviceManager and shows the reply, optionally naming addresses from a loaded
 * symbol map file. The address box takes a hex address or a symbol name. ReadSettingsFromDevice
 * resolves it against the mappings, shows the symbol and offset, builds a "dw", "dh" or "db"
 * command, disables three buttons and hands the command off. HandleCommandCompleted brings the
 * reply back to the UI thread, appends it and re-enables the buttons. LoadMapFile fills both the
 * lookup list and the symbols grid; the grid's double-click and the dump's context menu feed new
 * addresses back into the same read path.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PritaTra
{
	public class MemoryViewerWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button mRefreshButton;
		private System.Windows.Forms.Button mLoadMapFileButton;
		private System.Windows.Forms.Label mMapFileLabel;
		private System.Windows.Forms.TextBox mMapFileTextBox;
		private System.Windows.Forms.TextBox mMemoryDumpTextBox;
		private System.Windows.Forms.Label mAddressLabel;
		private System.Windows.Forms.TextBox mAddressTextBox;
		private System.Windows.Forms.ContextMenu mTextBoxContextMenu;
		private System.Windows.Forms.MenuItem mCopyContextMenuItem;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Button mShowSymbolsButton;
		private System.Windows.Forms.MenuItem mLookUpAddressContextMenuItem;
		private System.Windows.Forms.MenuItem mLookUpAddressNewWindowContextMenuItem;
		private System.Windows.Forms.Label mSymbolLabel;
		private System.Windows.Forms.TextBox mSymbolTextBox;
		private System.Windows.Forms.Label mOutputAsLabel;
		private System.Windows.Forms.ComboBox mOutputAsComboBox;
		private System.Windows.Forms.Label mOffsetLabel;
		private System.Windows.Forms.TextBox mOffsetTextBox;
		private System.Windows.Forms.OpenFileDialog mOpenFileDialog;
		private System.Windows.Forms.TextBox mLengthTextBox;
		private System.Windows.Forms.Label mLengthLabel;
		private System.Windows.Forms.Splitter mSplitter;
		private System.Windows.Forms.Panel mSplitterPanel;
		private ObjectDataGrid mDataGrid;
	
		private System.ComponentModel.Container components = null;
		private DeviceManager mDeviceManager;
		/// <summary>
		/// Address/symbol pairs in map-file order. FindSymbolMapping stops at the first entry above
		/// the target, so it returns the nearest symbol at or below an address only when the file
		/// lists addresses in ascending order.
		/// </summary>
		private ArrayList mSymbolMappings;
		private DataView mDataView;
		/// <summary>
		/// Holds the same entries as mSymbolMappings, but keeps each address as the text read from
		/// the file; it exists only to feed the symbols grid through mDataView.
		/// </summary>
		private DataTable mDataTable;
		private DataGridTableStyle mDataGridTableStyle;
		private DataColumn mAddressColumn;
		private DataColumn mSymbolColumn;
		private StaticLabelColumnStyle mAddressColumnStyle;
		private GroupBox mMapFileGroupBox;
		private StaticLabelColumnStyle mSymbolColumnStyle;

		#region MemoryViewerWindow constructors
		public MemoryViewerWindow() 
		{
			InitializeComponent();

			mDeviceManager = DeviceManager.Instance;
			mSymbolMappings = new ArrayList();
			
			// Setting the index raises SelectedIndexChanged, which calls ReadSettingsFromDevice;
			// the address box is still empty here, so that call returns without sending anything.
			mOutputAsComboBox.SelectedIndex = 0;

			// Set up the data grid view
			CreateDataView();
			CreateTableStyle();

			// Hide the symbols grid control
			mDataGrid.Visible = false;
			mSplitter.Visible = false;
		}
		public MemoryViewerWindow(string address, string mapFile)
		{
			InitializeComponent();

			mDeviceManager = DeviceManager.Instance;
			mSymbolMappings = new ArrayList();
			
			mOutputAsComboBox.SelectedIndex = 0;

			// Set up the data grid view
			CreateDataView();
			CreateTableStyle();

			mSplitter.Visible = false;
			mDataGrid.Visible = false;

			// The map is loaded before the address is set, so the first read in OnShown can
			// already resolve a symbol name passed as the address.
			if (mapFile != null && mapFile.Length > 0)
			{
				LoadMapFile(mapFile);
			}
			if (address != null && address.Length > 0)
			{
				// Setting the text raises TextChanged, which enables the Refresh button.
				mAddressTextBox.Text = address;
			}
		}
		#endregion

		#region Dispose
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

		#region OnLoad
		protected override void OnLoad( EventArgs args )
		{
			base.OnLoad( args );

			mMemoryDumpTextBox.Font = SettingsManager.Instance.TextFont;

			// Register for the symbol grid double click event
			mDataGrid.kCmd_CellDoubleClicked += new CellDoubleClickedHandler( HandleSymbolGridDoubleClick );
		}

		/// <summary>
		/// A given address is read once the window is shown, so the reply is shown on the UI thread.
		/// </summary>
		protected override void OnShown( EventArgs args )
		{
			base.OnShown( args );
			// With no address given, the read returns at once and the dump stays empty.
			ReadSettingsFromDevice();
		}
		#endregion

		#region CreateDataView & CreateTableStyle
		private void CreateDataView()
		{
			// Create the symbols data table
			mDataTable = new DataTable( "SymbolTable" );
			mAddressColumn = new DataColumn( "Address" );
			mAddressColumn.DataType = Type.GetType( "System.String" );
			mDataTable.Columns.Add( mAddressColumn );
			mSymbolColumn = new DataColumn( "Symbol" );
			mSymbolColumn.DataType = Type.GetType( "System.String" );
			mDataTable.Columns.Add( mSymbolColumn );

			// Create the symbol data view and bind it to its data grid view control
			mDataView = new DataView( mDataTable );
			// All editing is switched off, so the grid only displays what LoadMapFile puts in the
			// table.
			mDataView.AllowNew = false;
			mDataView.AllowEdit = false;
			mDataView.AllowDelete = false;
			mDataGrid.DataSource = mDataView;
		}

		private void CreateTableStyle()
		{
			// Create the data grid table style
			mDataGridTableStyle = new DataGridTableStyle();
			// Must match the DataTable name "SymbolTable", or the DataGrid does not apply this
			// style.
			mDataGridTableStyle.MappingName = "SymbolTable";
			mDataGridTableStyle.RowHeadersVisible = false;

			mAddressColumnStyle = new StaticLabelColumnStyle( 0 );
			mAddressColumnStyle.MappingName = "Address";
			mAddressColumnStyle.HeaderText = "Address";
			mAddressColumnStyle.Width = 75;
			mDataGridTableStyle.GridColumnStyles.Add( mAddressColumnStyle );

			mSymbolColumnStyle = new StaticLabelColumnStyle( 1 );
			mSymbolColumnStyle.MappingName = "Symbol";
			mSymbolColumnStyle.HeaderText = "Symbol";
			mSymbolColumnStyle.Width = 75;
			mDataGridTableStyle.GridColumnStyles.Add( mSymbolColumnStyle );

			mDataGrid.TableStyles.Add( mDataGridTableStyle );
		}
		#endregion

		#region TextBoxContextMenu Events
		private void TextBoxContextMenu_Popup( object sender, EventArgs e )
		{
			// Copy and both look-ups act on the selection, so they are enabled only when some text
			// is selected.
			mCopyContextMenuItem.Enabled = mMemoryDumpTextBox.SelectionLength > 0;
			mLookUpAddressContextMenuItem.Enabled = mMemoryDumpTextBox.SelectionLength > 0;
			mLookUpAddressNewWindowContextMenuItem.Enabled = mMemoryDumpTextBox.SelectionLength > 0;
		}

		private void CopyContextMenuItem_Click( object sender, EventArgs e )
		{
			Clipboard.SetDataObject( mMemoryDumpTextBox.SelectedText );
		}
		private void LookUpAddressContextMenuItem_Click( object sender, EventArgs e )
		{
			string address = GetSelectedAddress();
			mAddressTextBox.Text = address;
			ReadSettingsFromDevice();
		}
		private void LookUpAddressNewWindowContextMenuItem_Click( object sender, EventArgs e )
		{
			string address = GetSelectedAddress();
			// The map path is passed only if at least one mapping was loaded; otherwise the box
			// holds the placeholder "(no map file loaded)", which is not a file. The new window
			// reads the map file again on its own.
			MemoryViewerWindow w = new MemoryViewerWindow( address, (mSymbolMappings.Count > 0) ? mMapFileTextBox.Text : null );
			w.MdiParent = MainWindow.Instance;
			w.Show();
			w.BringToFront();
		}
		#endregion

		#region AddressTextBox events
		private void AddressTextBox_TextChanged( object sender, EventArgs args )
		{
			// ReadSettingsFromDevice also returns early on an empty address, so this only keeps
			// the button's state in line with it.
			mRefreshButton.Enabled = ( mAddressTextBox.Text != null && mAddressTextBox.Text.Length > 0 );
		}
		
		private void AddressTextBox_KeyDown( object sender, KeyEventArgs args )
		{
			// The length box is wired to this handler too, so Return in either box starts a read.
			if( args.KeyCode == Keys.Return )
			{
				ReadSettingsFromDevice();
			}
		}
		#endregion
		
		#region OtherButton events
		private void OutputAsComboBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			ReadSettingsFromDevice();
		}

		private void RefreshButton_Click( object sender, EventArgs args )
		{
			ReadSettingsFromDevice();
		}

		private void ShowSymbolsGridButton_Click( object sender, EventArgs args )
		{
			mDataGrid.Visible = !mDataGrid.Visible;
			mSplitter.Visible = !mSplitter.Visible;
			mSplitter.BringToFront();
			// Grid and splitter are toggled together, and the caption follows the grid's new
			// state.
			mShowSymbolsButton.Text = ( mDataGrid.Visible ) ? "Hide Symbols" : "Show Symbols";
		}

		private void LoadMapFileButton_Click( object sender, EventArgs args )
		{
			DialogResult dr = mOpenFileDialog.ShowDialog();
			if( dr == DialogResult.OK )
			{
				LoadMapFile( mOpenFileDialog.FileName );
			}
		}

		private void HandleSymbolGridDoubleClick( string text, DataGridColumnStyle style )
		{
			if( text == null || text.Length == 0 )
				return;

			// Either an address or a symbol name can arrive here; ReadSettingsFromDevice accepts
			// both forms.
			mAddressTextBox.Text = text;
			ReadSettingsFromDevice();
		}
		#endregion

		#region LoadMapFile
		private void LoadMapFile( string path )
		{
			StreamReader reader = null;
			try
			{
				// The old map is cleared only after the file opens and its first line is read. If
				// the path cannot be opened, the exception skips the clearing and the previous
				// mappings stay.
				reader = new StreamReader( path );

				// Read the first line
				string line = reader.ReadLine();

				// Clear the existing data
				mDataGrid.DataSource = null;
				if( mDataTable.Rows != null && mDataTable.Rows.Count > 0 )
				{
					mDataTable.Rows.Clear();
				}
				mSymbolMappings.Clear();

				// Set map file path
				mMapFileTextBox.Text = path;

				// Read each line
				while( line != null )
				{
					// Parse hex address value
					StringTokenizer tokenizer = new StringTokenizer( line, ' ' );
					// The first space-separated token is taken as the hex address, the second is
					// skipped, and the rest of the line becomes the symbol name.
					string address = tokenizer.GetNextToken();
					tokenizer.GetNextToken();			// unused
					string symbol = tokenizer.GetRemainingText();

					// A line whose first token is no hex number, such as a header, is passed over.
					int value;
					try
					{
						// Base-16 parsing fills all 32 bits, so addresses from 80000000 upward
						// come back as negative ints; for example "0001a2f0" gives 107248.
						value = Convert.ToInt32( address, 16 );
					}
					catch( Exception )
					{
						line = reader.ReadLine();
						continue;
					}

					// Create a symbol mapping data item
					mSymbolMappings.Add( new SymbolMapping( value, symbol ) );

					// Add the data row for the data grid
					DataRow row = mDataTable.NewRow();
					// The grid keeps the address text from the file as it was written, not a value
					// reformatted from the parsed number.
					row["Address"] = address;
					row["Symbol"] = symbol;
					mDataTable.Rows.Add( row );

					// Read next symbol
					line = reader.ReadLine();
				}

				// Now re-bind the grid
				mDataGrid.DataSource = mDataView;
			}
			catch( Exception ex )
			{
				Console.WriteLine( "MemoryViewerWindow.LoadMapFile caugh exception: " + ex.ToString() );
				Console.WriteLine( "Path: " + path );
			}
			finally
			{
				if( reader != null )
				{
					reader.Close();
				}
			}
		}
		#endregion

		private void ReadSettingsFromDevice()
		{
			if( mAddressTextBox.Text == null || mAddressTextBox.Text.Length == 0 )
				return;
			
			// First, disable our refresh button
			mRefreshButton.Enabled = false;
			// These stay disabled until HandleCommandCompleted runs for this command.
			mShowSymbolsButton.Enabled = false;
			mLoadMapFileButton.Enabled = false;
			mMemoryDumpTextBox.Text = String.Empty;
			mSymbolTextBox.Text = String.Empty;
			mOffsetTextBox.Text = String.Empty;

			// Search for a symbol for this address
			SymbolMapping sm = FindSymbolMapping( mAddressTextBox.Text );
			if( sm != null )		
			{
				// Set symbol
				mSymbolTextBox.Text = sm.Symbol;

				// Convert input address to hex address if input was in symbol form
				if( !IsHexAddress( mAddressTextBox.Text ) )
				{
					// Rewrites a symbol entered by name as an 8-digit hex address; for example,
					// 0x1a2f0 becomes "1a2f0" and is padded to "0001a2f0".
					string address = Convert.ToString( sm.Address, 16 );
					while( address.Length < 8 )
						address = "0" + address;
					mAddressTextBox.Text = address;
				}
				// Distance from the matched symbol: with symbol 0x1a2f0 and input "0001a300",
				// offset is 16 and the box shows "16 (0x10)". A symbol entered by name gives 0.
				int offset = Convert.ToInt32( mAddressTextBox.Text, 16 ) - sm.Address;
				mOffsetTextBox.Text = Convert.ToString( offset ) + " (0x" + Convert.ToString( offset, 16 ) + ")"; 
			}
			else if( !IsHexAddress( mAddressTextBox.Text ) )
			{
				// For symbols that were not found...
				mSymbolTextBox.Text = mAddressTextBox.Text + " (symbol not found)";
				// An unknown symbol name falls back to reading from address zero, so the request
				// still goes out.
				mAddressTextBox.Text = "00000000";
				mOffsetTextBox.Text = "0";
			}
				
			string command = String.Empty;
			// Index 0, 1 and 2 are Words, Half-Words and Bytes. Word and half-word reads first
			// align the address to 4 or 2 bytes.
			switch( mOutputAsComboBox.SelectedIndex )
			{
				case 0: command = "dw " + AlignAddress( mAddressTextBox.Text, 4 ); break;
				case 1: command = "dh " + AlignAddress( mAddressTextBox.Text, 2 ); break;
				case 2: command = "db " + mAddressTextBox.Text; break;
			}
			// Without a valid length the command asks for "100"; the box starts at "200".
			command = command + " " + ValidateDumpLength( mLengthTextBox.Text );

			// Execute command
			CommandContainer container = new CommandContainer( command );
			// Completion is reported through the event; the handler checks InvokeRequired because
			// it may run off the UI thread.
			container.SuppressOutput = true;
			container.kCmd_CommandCompleted += new CommandCompletedHandler( HandleCommandCompleted );
			mDeviceManager.ExecuteCommand( container );
		}

		private void HandleCommandCompleted( CommandContainer container )
		{
			if( InvokeRequired )
			{
				// Invoke blocks the calling thread until the handler has run on the UI thread.
				Invoke( new CommandCompletedHandler( HandleCommandCompleted ), new object[] { container } );
				return;
			}

			// First parse and append the response text...
			ParseCommandResponse( container );

			// Now enable the refresh button
			mRefreshButton.Enabled = true;
			mShowSymbolsButton.Enabled = true;
			mLoadMapFileButton.Enabled = true;

			// Puts the caret at the start, so the focused box shows the start of the reply.
			mMemoryDumpTextBox.SelectionStart = 0;
			mMemoryDumpTextBox.Focus();
		}

		private void ParseCommandResponse( CommandContainer container )
		{
			if( InvokeRequired )
			{
				CommandCompletedHandler d = new CommandCompletedHandler( ParseCommandResponse );
				Invoke( d, new object[] { container } );
				return;
			}

			// With no reply, the dump box stays empty; ReadSettingsFromDevice cleared it before
			// the request.
			if( container == null || container.Response == null )
			{
				return;
			}

			StringReader reader = new StringReader( container.Response );

			// Read the first line
			string line = reader.ReadLine();

			// Read each line
			while( line != null )
			{
				// Each line is re-terminated with CRLF, so the multiline box breaks lines whatever
				// line endings the reply used.
				mMemoryDumpTextBox.AppendText( line + "\r\n" );
				line = reader.ReadLine();
			}
		}

		// Returns the address from the current text box selection
		private string GetSelectedAddress()
		{
			// Example: a selection of " 0001a2f0: " comes back as "0001a2f0". Only spaces are
			// stripped at the front; tabs and inner text are kept.
			string address = mMemoryDumpTextBox.SelectedText;

			if( address == null || address.Length == 0 )
			{
				return string.Empty;
			}

			// Get rid of leading spaces
			while( address.Length > 0 && address[ 0 ] == ' ' )
			{
				address = address.Substring( 1 );
			}

			// Get rid of trailing spaces and the address ':' mark and '.'
			while( address.Length > 0 && ( address[ address.Length - 1 ] == ' ' || 
				address[ address.Length - 1 ] == ':' || 
				address[ address.Length - 1 ] == '.' ) )
			{
				address = address.Substring( 0, address.Length - 1 );
			}

			return address;
		}

		// Determines if the input string is a hex value
		private bool IsHexAddress( string input )
		{
			if( input == null || input.Length < 0 )
			{
				return false;
			}

			string lowerStr = input.ToLower();

			// Check for hex prefix
			if( lowerStr.StartsWith( "0x" ) )
			{
				return true;
			}

			// Verify each digit
			bool isHex = true;
			for( int i = 0, len = input.Length; i < len && isHex != false; i++ )
			{
				// Digits and a-f pass, so a symbol name such as "face" also counts as hex.
				isHex = ( Char.IsDigit( lowerStr[ i ] ) || ( lowerStr[ i ] >= 'a' && lowerStr[ i ] <= 'f' ) );
			}

			return isHex;
		}

		// Returns input address with last address value piece aligned to a specific boundary 
		private string AlignAddress( string input, int alignment )
		{
			// Rounds only the last hex digit down to the alignment. For example, "0001a2f7" with 4
			// gives last digit 7, 7/4*4 = 4, so "0001a2f4"; with 2 it gives "0001a2f6". The input
			// must end in a hex digit.
			string output = input.Substring( 0, input.Length - 1 );
			int lastDigit = Convert.ToInt32( input[ input.Length - 1 ].ToString(), 16 );
			output += Convert.ToString( ( lastDigit / alignment ) * alignment, 16 );
			return output;
		}

		// Returns a valid memory dump length
		private string ValidateDumpLength( string input )
		{
			if( input == null || input.Length == 0 )
			{
				return "100";
			}

			// Verify not text value
			for( int i = 0, len = input.Length; i < len; i++ )
			{
				// Only decimal digits are accepted, so signs, spaces or hex such as "1a" all fall
				// back to "100".
				if( Char.IsDigit( input[ i ] ) == false )
				{
					return "100";
				}
			}

			return input;
		}

		// Private symbol mapping class encapsulates an address / symbol pair
		// Instances of this class are read in from a map file		
		private class SymbolMapping
		{
			private int mAddress;
			private string mSymbol;

			// Constructors
			public SymbolMapping( int address, string symbol )
			{
				mAddress = address;
				mSymbol = symbol;
			}
			
			// Public properties
			public int Address
			{ get { return mAddress; } set { mAddress = value; } }
			public string Symbol
			{ get { return mSymbol; } set { mSymbol = value; } }
		}
		
		// Finds a symbol mapping based on the input address / symbol
		private SymbolMapping FindSymbolMapping( string input )
		{
			if( mSymbolMappings == null || mSymbolMappings.Count == 0 )
				return null;

			// Search by symbol, this method is much easier...
			foreach( SymbolMapping sm in mSymbolMappings )
			{
				// The name match is exact and case-sensitive. With duplicate names, the first one
				// in file order wins.
				if( sm.Symbol.Equals( input ) )
					return sm;
			}

			try
			{	// Search by address...
				// Input that is neither a known symbol nor hex throws FormatException here; it is
				// caught below and the method returns null.
				int address = Convert.ToInt32( input, 16 );
				int numSymbols = mSymbolMappings.Count;
				for( int i = 0; i < numSymbols; i++ )
				{
					SymbolMapping sm = (SymbolMapping)mSymbolMappings[ i ];
					if( sm.Address == address )
					{
						return sm;
					}
					else if( sm.Address > address )
					{
						// Returns the entry just before the first one above the target. With
						// symbols at 0x1000 and 0x1100, "1050" gives the first. "0800" stops at i
						// = 0, and Math.Max keeps index 0, so the first symbol is returned with
						// offset -2048 (0xfffff800). An address past the last entry finds nothing
						// and returns null.
						return (SymbolMapping)mSymbolMappings[ Math.Max( i - 1, 0 ) ];
					}
				}
			}
			catch( Exception e )
			{
				Console.WriteLine( "MemoryViewerWindow.FindSymbolMapping caught exception: " + e.ToString() );
				Console.WriteLine( "input: " + input );
			}

			return null;
		}
		
		#region InitializeComponent
		/// <summary>
		/// Builds the layout and wires every control event used above. The dump box, splitter and
		/// grid share mSplitterPanel, with the splitter and grid docked right.
		/// </summary>
		private void InitializeComponent()
		{
			this.mRefreshButton = new System.Windows.Forms.Button();
			this.mShowSymbolsButton = new System.Windows.Forms.Button();
			this.mLoadMapFileButton = new System.Windows.Forms.Button();
			this.mMapFileLabel = new System.Windows.Forms.Label();
			this.mMapFileTextBox = new System.Windows.Forms.TextBox();
			this.mMemoryDumpTextBox = new System.Windows.Forms.TextBox();
			this.mTextBoxContextMenu = new System.Windows.Forms.ContextMenu();
			this.mCopyContextMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mLookUpAddressContextMenuItem = new System.Windows.Forms.MenuItem();
			this.mLookUpAddressNewWindowContextMenuItem = new System.Windows.Forms.MenuItem();
			this.mAddressLabel = new System.Windows.Forms.Label();
			this.mAddressTextBox = new System.Windows.Forms.TextBox();
			this.mSymbolLabel = new System.Windows.Forms.Label();
			this.mSymbolTextBox = new System.Windows.Forms.TextBox();
			this.mOutputAsLabel = new System.Windows.Forms.Label();
			this.mOutputAsComboBox = new System.Windows.Forms.ComboBox();
			this.mOffsetLabel = new System.Windows.Forms.Label();
			this.mOffsetTextBox = new System.Windows.Forms.TextBox();
			this.mOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.mLengthTextBox = new System.Windows.Forms.TextBox();
			this.mLengthLabel = new System.Windows.Forms.Label();
			this.mSplitterPanel = new System.Windows.Forms.Panel();
			this.mSplitter = new System.Windows.Forms.Splitter();
			this.mDataGrid = new PritaTra.ObjectDataGrid();
			this.mMapFileGroupBox = new System.Windows.Forms.GroupBox();
			this.mSplitterPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mDataGrid)).BeginInit();
			this.mMapFileGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// mRefreshButton
			// 
			this.mRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mRefreshButton.Location = new System.Drawing.Point(496, 472);
			this.mRefreshButton.Name = "mRefreshButton";
			this.mRefreshButton.TabIndex = 16;
			this.mRefreshButton.Text = "Refresh";
			this.mRefreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
			// 
			// mShowSymbolsButton
			// 
			this.mShowSymbolsButton.Location = new System.Drawing.Point(112, 48);
			this.mShowSymbolsButton.Name = "mShowSymbolsButton";
			this.mShowSymbolsButton.Size = new System.Drawing.Size(96, 23);
			this.mShowSymbolsButton.TabIndex = 14;
			this.mShowSymbolsButton.Text = "Show Symbols";
			this.mShowSymbolsButton.Click += new System.EventHandler(this.ShowSymbolsGridButton_Click);
			// 
			// mLoadMapFileButton
			// 
			this.mLoadMapFileButton.Location = new System.Drawing.Point(8, 48);
			this.mLoadMapFileButton.Name = "mLoadMapFileButton";
			this.mLoadMapFileButton.Size = new System.Drawing.Size(96, 23);
			this.mLoadMapFileButton.TabIndex = 15;
			this.mLoadMapFileButton.Text = "Load Map File";
			this.mLoadMapFileButton.Click += new System.EventHandler(this.LoadMapFileButton_Click);
			// 
			// mMapFileLabel
			// 
			this.mMapFileLabel.Location = new System.Drawing.Point(8, 16);
			this.mMapFileLabel.Name = "mMapFileLabel";
			this.mMapFileLabel.Size = new System.Drawing.Size(32, 23);
			this.mMapFileLabel.TabIndex = 11;
			this.mMapFileLabel.Text = "File:";
			this.mMapFileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mMapFileTextBox
			// 
			this.mMapFileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mMapFileTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.mMapFileTextBox.Location = new System.Drawing.Point(40, 21);
			this.mMapFileTextBox.Name = "mMapFileTextBox";
			this.mMapFileTextBox.ReadOnly = true;
			this.mMapFileTextBox.Size = new System.Drawing.Size(512, 13);
			this.mMapFileTextBox.TabIndex = 12;
			this.mMapFileTextBox.Text = "(no map file loaded)";
			// 
			// mMemoryDumpTextBox
			// 
			this.mMemoryDumpTextBox.ContextMenu = this.mTextBoxContextMenu;
			this.mMemoryDumpTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mMemoryDumpTextBox.Multiline = true;
			this.mMemoryDumpTextBox.Name = "mMemoryDumpTextBox";
			this.mMemoryDumpTextBox.ReadOnly = true;
			this.mMemoryDumpTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.mMemoryDumpTextBox.Size = new System.Drawing.Size(405, 320);
			this.mMemoryDumpTextBox.TabIndex = 0;
			this.mMemoryDumpTextBox.Text = "";
			// 
			// mTextBoxContextMenu
			// 
			this.mTextBoxContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.mCopyContextMenuItem,
																								 this.menuItem2,
																								 this.mLookUpAddressContextMenuItem,
																								 this.mLookUpAddressNewWindowContextMenuItem});
			this.mTextBoxContextMenu.Popup += new System.EventHandler(this.TextBoxContextMenu_Popup);
			// 
			// mCopyContextMenuItem
			// 
			this.mCopyContextMenuItem.Index = 0;
			this.mCopyContextMenuItem.Text = "Copy";
			this.mCopyContextMenuItem.Click += new System.EventHandler(this.CopyContextMenuItem_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// mLookUpAddressContextMenuItem
			// 
			this.mLookUpAddressContextMenuItem.Index = 2;
			this.mLookUpAddressContextMenuItem.Text = "Look-up Address";
			this.mLookUpAddressContextMenuItem.Click += new System.EventHandler(this.LookUpAddressContextMenuItem_Click);
			// 
			// mLookUpAddressNewWindowContextMenuItem
			// 
			this.mLookUpAddressNewWindowContextMenuItem.Index = 3;
			this.mLookUpAddressNewWindowContextMenuItem.Text = "Look-up Address In New Window";
			this.mLookUpAddressNewWindowContextMenuItem.Click += new System.EventHandler(this.LookUpAddressNewWindowContextMenuItem_Click);
			// 
			// mAddressLabel
			// 
			this.mAddressLabel.Location = new System.Drawing.Point(8, 5);
			this.mAddressLabel.Name = "mAddressLabel";
			this.mAddressLabel.Size = new System.Drawing.Size(56, 23);
			this.mAddressLabel.TabIndex = 0;
			this.mAddressLabel.Text = "Address:";
			this.mAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mAddressTextBox
			// 
			this.mAddressTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mAddressTextBox.Location = new System.Drawing.Point(64, 8);
			this.mAddressTextBox.Name = "mAddressTextBox";
			this.mAddressTextBox.Size = new System.Drawing.Size(256, 20);
			this.mAddressTextBox.TabIndex = 1;
			this.mAddressTextBox.Text = "";
			this.mAddressTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AddressTextBox_KeyDown);
			this.mAddressTextBox.TextChanged += new System.EventHandler(this.AddressTextBox_TextChanged);
			// 
			// mSymbolLabel
			// 
			this.mSymbolLabel.Location = new System.Drawing.Point(8, 32);
			this.mSymbolLabel.Name = "mSymbolLabel";
			this.mSymbolLabel.Size = new System.Drawing.Size(56, 23);
			this.mSymbolLabel.TabIndex = 6;
			this.mSymbolLabel.Text = "Symbol:";
			this.mSymbolLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mSymbolTextBox
			// 
			this.mSymbolTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mSymbolTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.mSymbolTextBox.Location = new System.Drawing.Point(64, 37);
			this.mSymbolTextBox.Name = "mSymbolTextBox";
			this.mSymbolTextBox.ReadOnly = true;
			this.mSymbolTextBox.Size = new System.Drawing.Size(304, 13);
			this.mSymbolTextBox.TabIndex = 7;
			this.mSymbolTextBox.Text = "-";
			// 
			// mOutputAsLabel
			// 
			this.mOutputAsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mOutputAsLabel.Location = new System.Drawing.Point(408, 7);
			this.mOutputAsLabel.Name = "mOutputAsLabel";
			this.mOutputAsLabel.Size = new System.Drawing.Size(64, 23);
			this.mOutputAsLabel.TabIndex = 4;
			this.mOutputAsLabel.Text = "Output As:";
			this.mOutputAsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mOutputAsComboBox
			// 
			this.mOutputAsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mOutputAsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mOutputAsComboBox.Items.AddRange(new object[] {
																   "Words",
																   "Half-Words",
																   "Bytes"});
			this.mOutputAsComboBox.Location = new System.Drawing.Point(472, 8);
			this.mOutputAsComboBox.MaxDropDownItems = 3;
			this.mOutputAsComboBox.Name = "mOutputAsComboBox";
			this.mOutputAsComboBox.Size = new System.Drawing.Size(96, 21);
			this.mOutputAsComboBox.TabIndex = 5;
			this.mOutputAsComboBox.SelectedIndexChanged += new System.EventHandler(this.OutputAsComboBox_SelectedIndexChanged);
			// 
			// mOffsetLabel
			// 
			this.mOffsetLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mOffsetLabel.Location = new System.Drawing.Point(368, 32);
			this.mOffsetLabel.Name = "mOffsetLabel";
			this.mOffsetLabel.Size = new System.Drawing.Size(112, 23);
			this.mOffsetLabel.TabIndex = 8;
			this.mOffsetLabel.Text = "Offset From Symbol:";
			this.mOffsetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mOffsetTextBox
			// 
			this.mOffsetTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mOffsetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.mOffsetTextBox.Location = new System.Drawing.Point(472, 37);
			this.mOffsetTextBox.Name = "mOffsetTextBox";
			this.mOffsetTextBox.ReadOnly = true;
			this.mOffsetTextBox.Size = new System.Drawing.Size(96, 13);
			this.mOffsetTextBox.TabIndex = 9;
			this.mOffsetTextBox.Text = "-";
			// 
			// mOpenFileDialog
			// 
			this.mOpenFileDialog.Filter = "Map Files|*.map|All files|*.*";
			// 
			// mLengthTextBox
			// 
			this.mLengthTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mLengthTextBox.Location = new System.Drawing.Point(371, 8);
			this.mLengthTextBox.Name = "mLengthTextBox";
			this.mLengthTextBox.Size = new System.Drawing.Size(37, 20);
			this.mLengthTextBox.TabIndex = 3;
			this.mLengthTextBox.Text = "200";
			this.mLengthTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AddressTextBox_KeyDown);
			// 
			// mLengthLabel
			// 
			this.mLengthLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mLengthLabel.Location = new System.Drawing.Point(323, 5);
			this.mLengthLabel.Name = "mLengthLabel";
			this.mLengthLabel.Size = new System.Drawing.Size(48, 23);
			this.mLengthLabel.TabIndex = 2;
			this.mLengthLabel.Text = "Length:";
			this.mLengthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mSplitterPanel
			// 
			this.mSplitterPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mSplitterPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.mMemoryDumpTextBox,
																						  this.mSplitter,
																						  this.mDataGrid});
			this.mSplitterPanel.Location = new System.Drawing.Point(8, 56);
			this.mSplitterPanel.Name = "mSplitterPanel";
			this.mSplitterPanel.Size = new System.Drawing.Size(560, 320);
			this.mSplitterPanel.TabIndex = 10;
			// 
			// mSplitter
			// 
			this.mSplitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.mSplitter.Location = new System.Drawing.Point(405, 0);
			this.mSplitter.Name = "mSplitter";
			this.mSplitter.Size = new System.Drawing.Size(3, 320);
			this.mSplitter.TabIndex = 3;
			this.mSplitter.TabStop = false;
			// 
			// mDataGrid
			// 
			this.mDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.mDataGrid.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mDataGrid.CaptionVisible = false;
			this.mDataGrid.DataMember = "";
			this.mDataGrid.Dock = System.Windows.Forms.DockStyle.Right;
			this.mDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.mDataGrid.Location = new System.Drawing.Point(408, 0);
			this.mDataGrid.Name = "mDataGrid";
			this.mDataGrid.ParentRowsVisible = false;
			this.mDataGrid.RowHeadersVisible = false;
			this.mDataGrid.Size = new System.Drawing.Size(152, 320);
			this.mDataGrid.TabIndex = 2;
			// 
			// mMapFileGroupBox
			// 
			this.mMapFileGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mMapFileGroupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.mMapFileTextBox,
																						   this.mMapFileLabel,
																						   this.mLoadMapFileButton,
																						   this.mShowSymbolsButton});
			this.mMapFileGroupBox.Location = new System.Drawing.Point(8, 384);
			this.mMapFileGroupBox.Name = "mMapFileGroupBox";
			this.mMapFileGroupBox.Size = new System.Drawing.Size(560, 80);
			this.mMapFileGroupBox.TabIndex = 17;
			this.mMapFileGroupBox.TabStop = false;
			this.mMapFileGroupBox.Text = "Map File";
			// 
			// MemoryViewerWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 501);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mMapFileGroupBox,
																		  this.mSplitterPanel,
																		  this.mLengthTextBox,
																		  this.mLengthLabel,
																		  this.mOffsetTextBox,
																		  this.mOffsetLabel,
																		  this.mOutputAsComboBox,
																		  this.mOutputAsLabel,
																		  this.mSymbolTextBox,
																		  this.mSymbolLabel,
																		  this.mAddressTextBox,
																		  this.mAddressLabel,
																		  this.mRefreshButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MemoryViewerWindow";
			this.Text = "Memory Viewer";
			this.mSplitterPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mDataGrid)).EndInit();
			this.mMapFileGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
