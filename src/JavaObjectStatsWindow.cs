/*
 * A tool window lists per-class object statistics read from a device, sorted by the Bytes column
 * in descending order. The constructor builds a four-column DataTable, wraps it in a read-only
 * DataView bound to the grid, and adds a grid table style keyed to the same table name. Each fetch
 * clears the rows, disables the refresh button and sends an obj-stats command through
 * DeviceManager.Instance. The completion handler moves onto the UI thread, parses the reply into
 * rows, then re-enables the button and shows the row count. A fetch runs when the window is first
 * shown and again on each button click.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.IO;

namespace PritaTra
{
	public class JavaObjectStatsWindow : Form
	{
		private System.Windows.Forms.Button mRefreshButton;
		private System.Windows.Forms.Label mShadowDivider;
		private System.Windows.Forms.Label mCountLabel;
		private System.Windows.Forms.Label mCountValue;
		private ObjectDataGrid mDataGrid;
		
		private System.ComponentModel.Container components = null;

		private DeviceManager mDeviceManager;
		/// <summary>
		/// The grid binds to this view, not to mDataTable directly, so sorting and the no-edit
		/// rules apply to what the user sees.
		/// </summary>
		private DataView mDataView;
		private DataTable mDataTable;
		
		private DataGridTableStyle mDataGridTableStyle;
		private DataColumn mBytesColumn;
		private DataColumn mWasteColumn;
		private DataColumn mChunksColumn;
		private DataColumn mClassnameColumn;
		
		private StaticLabelColumnStyle mBytesColumnStyle;
		private StaticLabelColumnStyle mWasteColumnStyle;
		private StaticLabelColumnStyle mChunksColumnStyle;
		private JavaClassnameColumnStyle mClassnameColumnStyle;

		public JavaObjectStatsWindow() {
			InitializeComponent();
			
			mDeviceManager = DeviceManager.Instance;
			
			// Both builders use mDataGrid, so they must run after InitializeComponent.
			CreateDataView();
			CreateTableStyle();
		}

		/// <summary>
		/// The first fetch waits until the window is shown, so its reply is parsed on the UI thread.
		/// </summary>
		protected override void OnShown(EventArgs args) {
			base.OnShown(args);
			ReadSettingsFromDevice();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
				if( disposing ) {
					 if (components != null) {
						  components.Dispose();
					}
				}
				base.Dispose(disposing);
		}

		/// <summary>
		/// Create the DataSource.
		/// </summary>
		private void CreateDataView() {
			// Create the Internal table.
			mDataTable = new DataTable("ObjectStatsTable");

			// Create bytes column.
			mBytesColumn = new DataColumn("Bytes");
			mBytesColumn.DataType = Type.GetType("System.Int32");
			mDataTable.Columns.Add(mBytesColumn);
			
			// Create waste column.
			mWasteColumn = new DataColumn("Waste");
			mWasteColumn.DataType = Type.GetType("System.Int32");
			mDataTable.Columns.Add(mWasteColumn);
			
			// Create chunks column.
			mChunksColumn = new DataColumn("Chunks");
			mChunksColumn.DataType = Type.GetType("System.Int32");
			mDataTable.Columns.Add(mChunksColumn);
			
			mClassnameColumn = new DataColumn("Classname");
			mClassnameColumn.DataType = Type.GetType("System.String");
			mDataTable.Columns.Add(mClassnameColumn);

			// Make a view from the table.
			mDataView = new DataView( mDataTable );
			mDataView.AllowNew 		= false;
			mDataView.AllowEdit 	= false;
			mDataView.AllowDelete 	= false;
			// Bytes is an Int32 column, so the sort is numeric: 1200 lists above 300, which a
			// string sort would reverse.
			mDataView.Sort 			= "Bytes DESC";
			
			// Set the datasource
			mDataGrid.DataSource	= mDataView;
		}

		private void CreateTableStyle() {
			// Create the table style.
			mDataGridTableStyle = new DataGridTableStyle();
			// This must equal the DataTable name "ObjectStatsTable", or the grid will not apply
			// this style to the bound view.
			mDataGridTableStyle.MappingName				= "ObjectStatsTable";
			mDataGridTableStyle.RowHeadersVisible	= false;

			// Bytes column
			mBytesColumnStyle = new StaticLabelColumnStyle(DataGridFileAttributes.DATA_FILENAME);
			// Each column style's MappingName must match a DataColumn name in CreateDataView for
			// the style to bind to that column.
			mBytesColumnStyle.MappingName 			= "Bytes";
			mBytesColumnStyle.HeaderText 			= "Bytes";
			mBytesColumnStyle.Width 				= 75;
			mDataGridTableStyle.GridColumnStyles.Add(mBytesColumnStyle);
			
			// Waste column
			mWasteColumnStyle = new StaticLabelColumnStyle(DataGridFileAttributes.DATA_FILETYPE);
			mWasteColumnStyle.MappingName			= "Waste";
			mWasteColumnStyle.HeaderText			= "Waste";
			mWasteColumnStyle.Width					= 75;
			mDataGridTableStyle.GridColumnStyles.Add(mWasteColumnStyle);
			
			// Chunks column
			mChunksColumnStyle = new StaticLabelColumnStyle(DataGridFileAttributes.DATA_DETAIL);
			mChunksColumnStyle.MappingName 			= "Chunks";
			mChunksColumnStyle.HeaderText 			= "Chunks";
			mChunksColumnStyle.Width 				= 75;
			mDataGridTableStyle.GridColumnStyles.Add(mChunksColumnStyle);
			
			mClassnameColumnStyle = new JavaClassnameColumnStyle(DataGridFileAttributes.DATA_OTHER);
			mClassnameColumnStyle.MappingName		= "Classname";
			mClassnameColumnStyle.HeaderText		= "Classname";
			mClassnameColumnStyle.Width 			= 100;
			mDataGridTableStyle.GridColumnStyles.Add(mClassnameColumnStyle);

			
			// Attach the tablestyle to the datagrid.
			mDataGrid.TableStyles.Add(mDataGridTableStyle);
		}
		
		#region Event Handlers
		private void RefreshButton_Click(Object sender, EventArgs args) {
			ReadSettingsFromDevice();
		}
		#endregion

		#region Commands
		private void HandleCommandCompleted(CommandContainer container) {
			// The command may complete on another thread, so the call re-enters itself through
			// Invoke and the controls are only touched on the UI thread.
			if( this.InvokeRequired ) {
				this.Invoke(new CommandCompletedHandler(HandleCommandCompleted), new Object[] { container });
				return;
			}
			ParseCommandResponse(container);
			mRefreshButton.Enabled = true;
			// This shows the number of rows that were parsed, so a null response gives 0.
			mCountValue.Text = "" + mDataTable.Rows.Count;
		}
		#endregion

		#region Utility Functions
		private void ReadSettingsFromDevice() {
			// The button stays disabled until HandleCommandCompleted runs, which stops a second
			// fetch from starting while one is pending.
			mRefreshButton.Enabled = false;
			mCountValue.Text = "0";
			
			// Old rows are cleared before the request goes out, so a fetch never adds to earlier
			// results.
			if( mDataTable.Rows != null && mDataTable.Rows.Count > 0 ) {
				mDataTable.Rows.Clear();
			}
			
			
			CommandContainer container = new CommandContainer("obj-stats 40");
			container.SuppressOutput = true;
			// Each fetch uses a new container, so the handler is attached once per request.
			container.kCmd_CommandCompleted += new CommandCompletedHandler(HandleCommandCompleted);
			mDeviceManager.ExecuteCommand(container);
		}
		
		
		private void ParseCommandResponse(CommandContainer container) {
			// When reached from HandleCommandCompleted, this is already on the UI thread and the
			// check falls through.
			if( this.InvokeRequired ) {
				this.Invoke(new CommandCompletedHandler(ParseCommandResponse), new Object[] { container });
				return;
			}
			
			if( container == null || container.Response == null ) {
				return;
			}
			
			StringReader sr 			= new StringReader(container.Response);
			String line					= sr.ReadLine();
			int headerCount				= 0;
			
			// The grid is detached while rows are added and reattached at the end, so it does not
			// react to each new row.
			mDataGrid.DataSource		= null;
			
			// Reading stops at the end of the text or at a line that is exactly "[FIN]", whichever
			// comes first.
			while(line != null && line != "[FIN]") {
				
				// The first three lines are treated as headers. They are only echoed to the
				// console, so a reply with three or fewer lines adds no rows.
				if (headerCount < 3) {
					Console.WriteLine("Eating obj-stat header line: " + line);
					headerCount++;
					line 						= sr.ReadLine();
					continue;
				}

				DataRow row 				= mDataTable.NewRow();
							
				StringTokenizer tokenizer	= new StringTokenizer(line, ' ');
				// The first token is read and dropped. The next four fill Bytes, Waste, Chunks and
				// Classname in that order.
				tokenizer.GetNextToken();
				row["Bytes"] = int.Parse(tokenizer.GetNextToken());
				// The string tokens for Waste and Chunks are assigned as-is. The DataRow converts
				// them to the Int32 type of those columns.
				row["Waste"] = tokenizer.GetNextToken();
				row["Chunks"] = tokenizer.GetNextToken();
				row["Classname"] = tokenizer.GetNextToken();


				mDataTable.Rows.Add(row);
				
				line 						= sr.ReadLine();
			}
			
			mDataGrid.DataSource		= mDataView;
		}
		#endregion

		#region Windows Form Designer generated code
		
		private void InitializeComponent() {
			this.mRefreshButton = new System.Windows.Forms.Button();
			this.mShadowDivider = new System.Windows.Forms.Label();
			this.mDataGrid = new PritaTra.ObjectDataGrid();
			this.mCountLabel = new System.Windows.Forms.Label();
			this.mCountValue = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.mDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// mRefreshButton
			// 
			this.mRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mRefreshButton.Location = new System.Drawing.Point(447, 370);
			this.mRefreshButton.Name = "mRefreshButton";
			this.mRefreshButton.TabIndex = 4;
			this.mRefreshButton.Text = "Fetch Stats";
			this.mRefreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
			// 
			// mShadowDivider
			// 
			this.mShadowDivider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.mShadowDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mShadowDivider.Location = new System.Drawing.Point(8, 354);
			this.mShadowDivider.Name = "mShadowDivider";
			this.mShadowDivider.Size = new System.Drawing.Size(514, 2);
			this.mShadowDivider.TabIndex = 3;
			// 
			// mDataGrid
			// 
			this.mDataGrid.AllowNavigation = false;
			this.mDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.mDataGrid.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mDataGrid.CaptionVisible = false;
			this.mDataGrid.DataMember = "";
			this.mDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.mDataGrid.Location = new System.Drawing.Point(8, 8);
			this.mDataGrid.Name = "mDataGrid";
			this.mDataGrid.ParentRowsVisible = false;
			this.mDataGrid.ReadOnly = true;
			this.mDataGrid.RowHeadersVisible = false;
			this.mDataGrid.Size = new System.Drawing.Size(512, 321);
			this.mDataGrid.TabIndex = 0;
			// 
			// mCountLabel
			// 
			this.mCountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mCountLabel.Location = new System.Drawing.Point(8, 330);
			this.mCountLabel.Name = "mCountLabel";
			this.mCountLabel.Size = new System.Drawing.Size(40, 23);
			this.mCountLabel.TabIndex = 1;
			this.mCountLabel.Text = "Count:";
			this.mCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mCountValue
			// 
			this.mCountValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mCountValue.Location = new System.Drawing.Point(48, 330);
			this.mCountValue.Name = "mCountValue";
			this.mCountValue.TabIndex = 2;
			this.mCountValue.Text = "0";
			this.mCountValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// JavaObjectStatsWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 397);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.mCountValue,
																		  this.mCountLabel,
																		  this.mDataGrid,
																		  this.mShadowDivider,
																		  this.mRefreshButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "JavaObjectStatsWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Java Object Stats";
			((System.ComponentModel.ISupportInitialize)(this.mDataGrid)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

	}
}
