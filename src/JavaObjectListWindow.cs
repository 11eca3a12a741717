/*
 * Lists the objects of one class on the device as a read-only grid with a row count: the user
 * types a class name and the window sends an "obj-list" command through the shared DeviceManager.
 * Each constructor builds the controls, then a four-column string DataTable wrapped in a
 * non-editable DataView bound to the grid, then a table style matched to that table by name. A
 * fetch starts when the window is shown with a name already filled in, on a Fetch List click, or
 * on Return in the text box. ReadSettingsFromDevice disables input, clears the rows and sends the
 * command. The completion callback is moved onto the UI thread, where the reply is parsed into
 * rows, input is enabled again and the count is updated.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace PritaTra {
    public class JavaObjectListWindow : System.Windows.Forms.Form {
        private System.Windows.Forms.Label mClassnameLabel;
        private System.Windows.Forms.TextBox mClassnameTextBox;
        private System.Windows.Forms.Label mShadowDivider;
        private System.Windows.Forms.Button mRefreshButton;
        private System.Windows.Forms.Label mObjectCountLabel;
        private System.Windows.Forms.Label mObjectCountValue;
        private ObjectDataGrid mDataGrid;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The shared DeviceManager instance that runs every command this window sends; both
        /// constructors set it before any fetch can start.
        /// </summary>
        private DeviceManager mDeviceManager;
        /// <summary>
        /// The grid's DataSource over mDataTable, except while ParseCommandResponse is filling the
        /// table.
        /// </summary>
        private System.Data.DataView mDataView;
        private System.Data.DataTable mDataTable;
        private System.Windows.Forms.DataGridTableStyle mDataGridTableStyle;

        private System.Data.DataColumn mObjectAddressColumn;
        private System.Data.DataColumn mObjectDataColumn;
        private System.Data.DataColumn mObjectSizeColumn;
        private System.Data.DataColumn mObjectChunkSizeColumn;
        private ObjectAddressColumnStyle mObjectColumnStyle;
        private MemoryAddressColumnStyle mDataColumnStyle;
        private StaticLabelColumnStyle mSizeColumnStyle;
        private StaticLabelColumnStyle mChunkSizeColumnStyle;

        /// <summary>
        /// InitializeComponent must run before CreateDataView, because that method binds mDataGrid.
        /// The designer leaves the text box empty, so OnShown starts no fetch for a window made
        /// this way.
        /// </summary>
        public JavaObjectListWindow() {
            InitializeComponent();
            mDeviceManager = DeviceManager.Instance;
            CreateDataView();
            CreateTableStyle();
        }

        public JavaObjectListWindow(string classname) {
            InitializeComponent();
            mDeviceManager = DeviceManager.Instance;
            CreateDataView();
            CreateTableStyle();

            // A null or empty name leaves the box empty, so no fetch starts on show. A non-empty
            // name raises TextChanged, so the title becomes "Object List: " followed by the name.
            if(classname != null && classname.Length > 0) {
                mClassnameTextBox.Text = classname;
            }
        }

        /// <summary>
        /// The fetch for a given name waits until the window is shown, so its reply is parsed
        /// on the UI thread.
        /// </summary>
        protected override void OnShown(EventArgs args) {
            base.OnShown(args);
            if(mClassnameTextBox.Text.Length > 0) {
                ReadSettingsFromDevice();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Every column is typed as string, so tokens are stored exactly as they arrive. The table
        /// name "ObjectListTable" must stay equal to the MappingName set in CreateTableStyle.
        /// </summary>
        private void CreateDataView() {
            mDataTable = new System.Data.DataTable("ObjectListTable");

            mObjectAddressColumn = new System.Data.DataColumn("Object");
            mObjectAddressColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mObjectAddressColumn);

            mObjectDataColumn = new System.Data.DataColumn("Data");
            mObjectDataColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mObjectDataColumn);

            mObjectSizeColumn = new System.Data.DataColumn("Size");
            mObjectSizeColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mObjectSizeColumn);

            mObjectChunkSizeColumn = new System.Data.DataColumn("Chunk Size");
            mObjectChunkSizeColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mObjectChunkSizeColumn);
            
            // New, edit and delete are all turned off, so the grid only displays rows. Rows change
            // only through mDataTable in ReadSettingsFromDevice and ParseCommandResponse.
            mDataView = new System.Data.DataView(mDataTable);
            mDataView.AllowNew = false;
            mDataView.AllowEdit = false;
            mDataView.AllowDelete = false;

            mDataGrid.DataSource = mDataView;
        }

        /// <summary>
        /// Each style's MappingName must equal a column name from CreateDataView. Each constructor
        /// receives its column's position, 0 to 3, in the order the columns were added.
        /// </summary>
        private void CreateTableStyle() {
            mDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
            mDataGridTableStyle.MappingName = "ObjectListTable";
            mDataGridTableStyle.RowHeadersVisible = false;

            mObjectColumnStyle = new ObjectAddressColumnStyle(0);
            mObjectColumnStyle.MappingName = "Object";
            mObjectColumnStyle.HeaderText = "Object";
            mObjectColumnStyle.Width = 100;
            mDataGridTableStyle.GridColumnStyles.Add(mObjectColumnStyle);

            mDataColumnStyle = new MemoryAddressColumnStyle(1);
            mDataColumnStyle.MappingName = "Data";
            mDataColumnStyle.HeaderText = "Data";
            mDataColumnStyle.Width = 100;
            mDataGridTableStyle.GridColumnStyles.Add(mDataColumnStyle);

            mSizeColumnStyle = new StaticLabelColumnStyle(2);
            mSizeColumnStyle.MappingName = "Size";
            mSizeColumnStyle.HeaderText = "Size";
            mSizeColumnStyle.Width = 100;
            mDataGridTableStyle.GridColumnStyles.Add(mSizeColumnStyle);

            mChunkSizeColumnStyle = new StaticLabelColumnStyle(3);
            mChunkSizeColumnStyle.MappingName = "Chunk Size";
            mChunkSizeColumnStyle.HeaderText = "Chunk Size";
            mChunkSizeColumnStyle.Width = 100;
            mDataGridTableStyle.GridColumnStyles.Add(mChunkSizeColumnStyle);

            mDataGrid.TableStyles.Add(mDataGridTableStyle);
        }

        /// <summary>
        /// For example, typing "Foo" gives the title "Object List: Foo", and clearing the box gives
        /// "Object List". Until the first change the title is the designer's "Java Object List".
        /// </summary>
        private void ClassnameTextBox_TextChanged(object sender, System.EventArgs e) {
            this.Text = "Object List";
            if(mClassnameTextBox.Text != null && mClassnameTextBox.Text.Length > 0) {
                this.Text += ": " + mClassnameTextBox.Text;
            }
        }

        private void RefreshButton_Click(object sender, System.EventArgs args) {
            ReadSettingsFromDevice();
        }

        /// <summary>
        /// Return starts the same fetch as the Fetch List button.
        /// </summary>
        private void ClassnameTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs args) {
            if(args.KeyCode == Keys.Return) {
                ReadSettingsFromDevice();
            }
        }

        /// <summary>
        /// The device may report completion on another thread. The method calls itself again
        /// through Invoke, which waits for the UI thread, then parses the reply, enables the
        /// controls that ReadSettingsFromDevice disabled, and shows the row count.
        /// </summary>
        private void HandleCommandCompleted(CommandContainer container) {
            if (InvokeRequired) {
                Invoke(new CommandCompletedHandler(HandleCommandCompleted), new Object[] {container});
                return;
            }
            ParseCommandResponse(container);
            mRefreshButton.Enabled = true;
            mClassnameTextBox.Enabled = true;
            mObjectCountValue.Text = "" + mDataTable.Rows.Count;
        }

        /// <summary>
        /// Disabling the button and the text box stops a second request from starting. They stay
        /// disabled until HandleCommandCompleted runs.
        /// </summary>
        private void ReadSettingsFromDevice() {
            mRefreshButton.Enabled = false;
            mClassnameTextBox.Enabled = false;
            mObjectCountValue.Text = "0";

            // Parsing only adds rows, so the old list is cleared here to keep it from mixing with
            // the new reply.
            if (mDataTable.Rows != null && mDataTable.Rows.Count > 0) {
                mDataTable.Rows.Clear();
            }

            // CR and LF are removed so the name stays on one command line, for example "Foo\r\n"
            // becomes "obj-list Foo". An empty box sends "obj-list " with nothing after the space.
            string classname = mClassnameTextBox.Text.Replace("\r", "").Replace("\n", "");
            CommandContainer cc = new CommandContainer("obj-list " + classname);
            cc.SuppressOutput = true;
            cc.kCmd_CommandCompleted += new CommandCompletedHandler(this.HandleCommandCompleted);
            mDeviceManager.ExecuteCommand(cc);
        }


        /// <summary>
        /// This also moves itself onto the UI thread. A null container or a null response returns
        /// at once and leaves the table empty, so the count shows 0. The first line is a header
        /// that is only written to the console. Reading stops at a "[FIN]" line or at the end of
        /// the text.
        /// </summary>
        private void ParseCommandResponse(CommandContainer container) {

            if (InvokeRequired) {
                CommandCompletedHandler handler = new CommandCompletedHandler(ParseCommandResponse);
                Object[] args = new Object[] {container};
                Invoke(handler, args);
                return;
            }

            if (container == null || container.Response == null) {
                return;
            }

            StringReader reader = new StringReader(container.Response);
            string currentLine = reader.ReadLine();
            int lineCount = 0;
            // The grid is detached while rows are added and attached to mDataView again after the
            // loop.
            mDataGrid.DataSource = null;

            while(currentLine != null) {
                
                if(currentLine == "[FIN]") {
                    break;
                }

                if(lineCount < 1) {
                    System.Console.WriteLine("Read Header Line: " + currentLine);
                    lineCount++;
                } else {
                    DataRow row = mDataTable.NewRow();

                    // Values are taken by position among space-separated tokens: the 1st is the
                    // object, the 3rd the data, the 5th the size and the 8th the chunk size. The
                    // 2nd, 4th, 6th and 7th are discarded.
                    StringTokenizer st = new StringTokenizer(currentLine, ' ');
                    st.IgnoreCharacters = ":;";
                    
                    row[mObjectAddressColumn.ColumnName] = st.GetNextToken();
                    st.GetNextToken(); // skip 'data:' field label
                    row[mObjectDataColumn.ColumnName] =  st.GetNextToken();
                    st.GetNextToken(); // skip 'size:' field label
                    row[mObjectSizeColumn.ColumnName] = st.GetNextToken();
                    // Two tokens are discarded here, the 6th and the 7th, so the chunk size comes
                    // from the 8th.
                    st.GetNextToken();
                    st.GetNextToken();
                    row[mObjectChunkSizeColumn.ColumnName] = st.GetNextToken();
                    mDataTable.Rows.Add(row);
                }

                currentLine = reader.ReadLine();
            }
            mDataGrid.DataSource = mDataView;
            return;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The grid is anchored on all four sides, so it stretches when the window is resized. The
        /// count, the divider and the button are anchored to the bottom, so they stay along the
        /// lower edge.
        /// </summary>
        private void InitializeComponent() {
            this.mClassnameLabel = new System.Windows.Forms.Label();
            this.mClassnameTextBox = new System.Windows.Forms.TextBox();
            this.mShadowDivider = new System.Windows.Forms.Label();
            this.mRefreshButton = new System.Windows.Forms.Button();
            this.mObjectCountLabel = new System.Windows.Forms.Label();
            this.mObjectCountValue = new System.Windows.Forms.Label();
            this.mDataGrid = new PritaTra.ObjectDataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.mDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mClassnameLabel
            // 
            this.mClassnameLabel.Location = new System.Drawing.Point(8, 8);
            this.mClassnameLabel.Name = "mClassnameLabel";
            this.mClassnameLabel.Size = new System.Drawing.Size(72, 23);
            this.mClassnameLabel.TabIndex = 0;
            this.mClassnameLabel.Text = "Classname:";
            this.mClassnameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // mClassnameTextBox
            // 
            this.mClassnameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mClassnameTextBox.Location = new System.Drawing.Point(80, 8);
            this.mClassnameTextBox.Name = "mClassnameTextBox";
            this.mClassnameTextBox.Size = new System.Drawing.Size(424, 20);
            this.mClassnameTextBox.TabIndex = 1;
            this.mClassnameTextBox.Text = "";
            this.mClassnameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ClassnameTextBox_KeyDown);
            this.mClassnameTextBox.TextChanged += new System.EventHandler(this.ClassnameTextBox_TextChanged);
            // 
            // mShadowDivider
            // 
            this.mShadowDivider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mShadowDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mShadowDivider.Location = new System.Drawing.Point(8, 328);
            this.mShadowDivider.Name = "mShadowDivider";
            this.mShadowDivider.Size = new System.Drawing.Size(496, 2);
            this.mShadowDivider.TabIndex = 3;
            // 
            // mRefreshButton
            // 
            this.mRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mRefreshButton.Location = new System.Drawing.Point(432, 344);
            this.mRefreshButton.Name = "mRefreshButton";
            this.mRefreshButton.TabIndex = 4;
            this.mRefreshButton.Text = "Fetch List";
            this.mRefreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
            // 
            // mObjectCountLabel
            // 
            this.mObjectCountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mObjectCountLabel.Location = new System.Drawing.Point(8, 304);
            this.mObjectCountLabel.Name = "mObjectCountLabel";
            this.mObjectCountLabel.Size = new System.Drawing.Size(40, 23);
            this.mObjectCountLabel.TabIndex = 5;
            this.mObjectCountLabel.Text = "Count:";
            this.mObjectCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mObjectCountValue
            // 
            this.mObjectCountValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mObjectCountValue.Location = new System.Drawing.Point(48, 304);
            this.mObjectCountValue.Name = "mObjectCountValue";
            this.mObjectCountValue.Size = new System.Drawing.Size(64, 23);
            this.mObjectCountValue.TabIndex = 6;
            this.mObjectCountValue.Text = "0";
            this.mObjectCountValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mDataGrid
            // 
            this.mDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.mDataGrid.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.mDataGrid.CaptionVisible = false;
            this.mDataGrid.DataMember = "";
            this.mDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.mDataGrid.Location = new System.Drawing.Point(8, 40);
            this.mDataGrid.Name = "mDataGrid";
            this.mDataGrid.ParentRowsVisible = false;
            this.mDataGrid.Size = new System.Drawing.Size(496, 264);
            this.mDataGrid.TabIndex = 7;
            // 
            // JavaObjectListWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(512, 373);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.mDataGrid,
                                                                          this.mObjectCountValue,
                                                                          this.mObjectCountLabel,
                                                                          this.mRefreshButton,
                                                                          this.mShadowDivider,
                                                                          this.mClassnameTextBox,
                                                                          this.mClassnameLabel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JavaObjectListWindow";
            this.ShowInTaskbar = false;
            this.Text = "Java Object List";
            ((System.ComponentModel.ISupportInitialize)(this.mDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
