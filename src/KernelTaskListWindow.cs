/*
 * Lists the kernel tasks on the device: the window sends a "tasks" command when it is shown and
 * whenever Refresh is clicked, and turns each reply line into a row of a twelve-column table. The
 * table is viewed through a read-only DataView sorted by the integer ID and bound to the grid,
 * with a table style matched to each column by name. ReadSettingsFromDevice disables Refresh,
 * clears the rows and sends the command. HandleCommandCompleted moves onto the UI thread, has
 * ParseCommandResponse fill the table, then enables Refresh again and shows the row count. Reply
 * lines come in two layouts, told apart by the fifth token.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace PritaTra {
    public class KernelTaskListWindow : System.Windows.Forms.Form {
        private System.Windows.Forms.Label mShadowDivider;
        private System.Windows.Forms.Label mCountLabel;
        private System.Windows.Forms.Label mCountValue;
        private System.Windows.Forms.Button mRefreshButton;
        private ObjectDataGrid mDataGrid;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The shared DeviceManager instance that runs the "tasks" command.
        /// </summary>
        private DeviceManager mDeviceManager;
        /// <summary>
        /// A read-only view of mDataTable sorted by ID; it stays bound to the grid the whole time,
        /// including while rows are added.
        /// </summary>
        private System.Data.DataView mDataView;
        private System.Data.DataTable mDataTable;
        private System.Windows.Forms.DataGridTableStyle mDataGridTableStyle;

        /// <summary>
        /// The only column that is not a string, so the ID token of each line must be an integer
        /// for the row to be filled.
        /// </summary>
        private System.Data.DataColumn mIDColumn;
        private System.Data.DataColumn mPriorityColumn;
        private System.Data.DataColumn mBasePriorityColumn;
        private System.Data.DataColumn mQuantumColumn;
        private System.Data.DataColumn mKernelAddressColumn;
        private System.Data.DataColumn mUserAddressColumn;
        private System.Data.DataColumn mUserProgramCounterColumn;
        private System.Data.DataColumn mKernelStackPointerColumn;
        private System.Data.DataColumn mUserStackPointerColumn;
        private System.Data.DataColumn mTaskStateColumn;
        private System.Data.DataColumn mTaskStateInfoColumn;
        private System.Data.DataColumn mTaskNameColumn;
        /// <summary>
        /// Twelve column styles, one per DataColumn above, each joined to its column through
        /// MappingName.
        /// </summary>
        private KernelObjectIDColumnStyle mIDColumnStyle;
        private StaticLabelColumnStyle mPriorityColumnStyle;
        private StaticLabelColumnStyle mBasePriorityColumnStyle;
        private StaticLabelColumnStyle mQuantumColumnStyle;
        private MemoryAddressColumnStyle mKernelAddressColumnStyle;
        private MemoryAddressColumnStyle mUserAddressColumnStyle;
        private MemoryAddressColumnStyle mUserProgramCounterColumnStyle;
        private MemoryAddressColumnStyle mKernelStackPointerColumnStyle;
        private MemoryAddressColumnStyle mUserStackPointerColumnStyle;
        private StaticLabelColumnStyle mTaskStateColumnStyle;
        /// <summary>
        /// The info column uses the same style class as the ID column.
        /// </summary>
        private KernelObjectIDColumnStyle mTaskStateInfoColumnStyle;
        private StaticLabelColumnStyle mTaskNameColumnStyle;

        /// <summary>
        /// InitializeComponent must run first, because CreateDataView binds mDataGrid. The window
        /// asks the device for tasks as soon as it is shown.
        /// </summary>
        public KernelTaskListWindow() {
            InitializeComponent();
            mDeviceManager = DeviceManager.Instance;
            CreateDataView();
            CreateTableStyle();
        }

        /// <summary>
        /// The request waits until the window is shown, so its reply is parsed on the UI thread.
        /// </summary>
        protected override void OnShown(EventArgs args) {
            base.OnShown(args);
            ReadSettingsFromDevice();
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
        /// ID is typed Int32 so that the "ID ASC" sort is numeric. For example, IDs 2 and 10 sort
        /// as 2, 10; as strings they would sort as "10", "2". The table name must stay equal to the
        /// MappingName in CreateTableStyle.
        /// </summary>
        private void CreateDataView() {
            mDataTable = new System.Data.DataTable("TaskListTable");

            mIDColumn = new System.Data.DataColumn("ID");
            mIDColumn.DataType = System.Type.GetType("System.Int32");
            mDataTable.Columns.Add(mIDColumn);

            mPriorityColumn = new System.Data.DataColumn("Priority");
            mPriorityColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mPriorityColumn);

            mBasePriorityColumn = new System.Data.DataColumn("BasePriority");
            mBasePriorityColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mBasePriorityColumn);

            mQuantumColumn = new System.Data.DataColumn("Quantum");
            mQuantumColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mQuantumColumn);

            mKernelAddressColumn = new System.Data.DataColumn("KernelAddress");
            mKernelAddressColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mKernelAddressColumn);

            mUserAddressColumn = new System.Data.DataColumn("UserAddress");
            mUserAddressColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mUserAddressColumn);

            mUserProgramCounterColumn = new System.Data.DataColumn("UserProgramCounter");
            mUserProgramCounterColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mUserProgramCounterColumn);

            mKernelStackPointerColumn = new System.Data.DataColumn("KernelStackPointer");
            mKernelStackPointerColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mKernelStackPointerColumn);

            mUserStackPointerColumn = new System.Data.DataColumn("UserStackPointer");
            mUserStackPointerColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mUserStackPointerColumn);

            mTaskStateColumn = new System.Data.DataColumn("TaskState");
            mTaskStateColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mTaskStateColumn);

            mTaskStateInfoColumn = new System.Data.DataColumn("TaskStateInfo");
            mTaskStateInfoColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mTaskStateInfoColumn);

            mTaskNameColumn = new System.Data.DataColumn("TaskName");
            mTaskNameColumn.DataType = System.Type.GetType("System.String");
            mDataTable.Columns.Add(mTaskNameColumn);

            // New, edit and delete are turned off, so the grid only displays rows; only the parser
            // adds them.
            mDataView = new System.Data.DataView(mDataTable);
            mDataView.AllowNew = false;
            mDataView.AllowEdit = false;
            mDataView.AllowDelete = false;
            mDataView.Sort = "ID ASC";
            mDataGrid.DataSource = mDataView;
        }

        /// <summary>
        /// Style positions run 0 to 11 in the same order as the columns. Header texts differ from
        /// the column names, for example KernelAddress is shown as "Kernel Stack Address". ID is 50
        /// wide and every other column is 75.
        /// </summary>
        private void CreateTableStyle() {
            mDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
            mDataGridTableStyle.MappingName = "TaskListTable";
            mDataGridTableStyle.RowHeadersVisible = false;

            mIDColumnStyle = new KernelObjectIDColumnStyle(0);
            mIDColumnStyle.MappingName = "ID";
            mIDColumnStyle.HeaderText = "ID";
            mIDColumnStyle.Width = 50;
            mDataGridTableStyle.GridColumnStyles.Add(mIDColumnStyle);

            mPriorityColumnStyle = new StaticLabelColumnStyle(1);
            mPriorityColumnStyle.MappingName = "Priority";
            mPriorityColumnStyle.HeaderText = "Priority";
            mPriorityColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mPriorityColumnStyle);

            mBasePriorityColumnStyle = new StaticLabelColumnStyle(2);
            mBasePriorityColumnStyle.MappingName = "BasePriority";
            mBasePriorityColumnStyle.HeaderText = "Base Priority";
            mBasePriorityColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mBasePriorityColumnStyle);

            mQuantumColumnStyle = new StaticLabelColumnStyle(3);
            mQuantumColumnStyle.MappingName = "Quantum";
            mQuantumColumnStyle.HeaderText = "Quantum";
            mQuantumColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mQuantumColumnStyle);

            mKernelAddressColumnStyle = new MemoryAddressColumnStyle(4);
            mKernelAddressColumnStyle.MappingName = "KernelAddress";
            mKernelAddressColumnStyle.HeaderText = "Kernel Stack Address";
            mKernelAddressColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mKernelAddressColumnStyle);

            mUserAddressColumnStyle = new MemoryAddressColumnStyle(5);
            mUserAddressColumnStyle.MappingName = "UserAddress";
            mUserAddressColumnStyle.HeaderText = "User Stack Address";
            mUserAddressColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mUserAddressColumnStyle);

            mUserProgramCounterColumnStyle = new MemoryAddressColumnStyle(6);
            mUserProgramCounterColumnStyle.MappingName = "UserProgramCounter";
            mUserProgramCounterColumnStyle.HeaderText = "User Program Counter";
            mUserProgramCounterColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mUserProgramCounterColumnStyle);

            mKernelStackPointerColumnStyle = new MemoryAddressColumnStyle(7);
            mKernelStackPointerColumnStyle.MappingName = "KernelStackPointer";
            mKernelStackPointerColumnStyle.HeaderText = "Kernel Stack Pointer";
            mKernelStackPointerColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mKernelStackPointerColumnStyle);

            mUserStackPointerColumnStyle = new MemoryAddressColumnStyle(8);
            mUserStackPointerColumnStyle.MappingName = "UserStackPointer";
            mUserStackPointerColumnStyle.HeaderText = "User Stack Pointer";
            mUserStackPointerColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mUserStackPointerColumnStyle);

            mTaskStateColumnStyle = new StaticLabelColumnStyle(9);
            mTaskStateColumnStyle.MappingName = "TaskState";
            mTaskStateColumnStyle.HeaderText = "State";
            mTaskStateColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mTaskStateColumnStyle);

            mTaskStateInfoColumnStyle = new KernelObjectIDColumnStyle(10);
            mTaskStateInfoColumnStyle.MappingName = "TaskStateInfo";
            mTaskStateInfoColumnStyle.HeaderText = "Info";
            mTaskStateInfoColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mTaskStateInfoColumnStyle);

            mTaskNameColumnStyle = new StaticLabelColumnStyle(11);
            mTaskNameColumnStyle.MappingName = "TaskName";
            mTaskNameColumnStyle.HeaderText = "Name";
            mTaskNameColumnStyle.Width = 75;
            mDataGridTableStyle.GridColumnStyles.Add(mTaskNameColumnStyle);

            // Adding the style to the grid's TableStyles makes these column styles apply to
            // TaskListTable.
            mDataGrid.TableStyles.Add(mDataGridTableStyle);
        }

        /// <summary>
        /// Refresh repeats the same request that OnShown sends.
        /// </summary>
        private void RefreshButton_Click(object sender, System.EventArgs args) {
            ReadSettingsFromDevice();
        }

        /// <summary>
        /// The device may report completion on another thread. The method calls itself again
        /// through Invoke, which waits for the UI thread, then parses the reply, enables Refresh
        /// and shows the row count, which is 0 if the reply was null.
        /// </summary>
        private void HandleCommandCompleted(CommandContainer container) {
            if (InvokeRequired) {
                Invoke(new CommandCompletedHandler(HandleCommandCompleted), new Object[] {container});
                return;
            }
            ParseCommandResponse(container);
            mRefreshButton.Enabled = true;
            mCountValue.Text = "" + mDataTable.Rows.Count;
        }

        /// <summary>
        /// Refresh stays disabled until HandleCommandCompleted runs. The rows are cleared first
        /// because parsing only adds rows.
        /// </summary>
        private void ReadSettingsFromDevice() {
            mRefreshButton.Enabled = false;
            mCountValue.Text = "0";

            if (mDataTable.Rows != null && mDataTable.Rows.Count > 0) {
                mDataTable.Rows.Clear();
            }

            // Each request gets its own container, and this window's handler is added to it before
            // it is sent.
            CommandContainer cc = new CommandContainer("tasks");
            cc.SuppressOutput = true;
            cc.kCmd_CommandCompleted += new CommandCompletedHandler(this.HandleCommandCompleted);
            mDeviceManager.ExecuteCommand(cc);
        }


        /// <summary>
        /// This also moves itself onto the UI thread. A null container or a null response leaves
        /// the table empty. The first line is a header that is only written to the console. Reading
        /// stops at "[FIN]" or at the end of the text. The sorted view places each added row by ID.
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

            while(currentLine != null) {
                
                if(currentLine == "[FIN]") {
                    break;
                }

                if(lineCount < 1) {
                    System.Console.WriteLine("Eating tasks header line: " + currentLine);
                    lineCount++;
                } else {
                    DataRow row = mDataTable.NewRow();

                    // Tokens are split on spaces. The first token is a leading label and is
                    // discarded.
                    StringTokenizer st = new StringTokenizer(currentLine, ' ');
                    st.GetNextToken(); // skip 'Task:' field

                    // Tokens 2 to 4 hold the ID, the priority and the base priority. The ID goes
                    // into the Int32 column.
                    row[mIDColumn.ColumnName] = st.GetNextToken();
                    row[mPriorityColumn.ColumnName] = st.GetNextToken();
                    row[mBasePriorityColumn.ColumnName] = st.GetNextToken();

                    // The fifth token picks the layout. If it is "RQ", the quantum follows it, and
                    // each of the five addresses comes after a label token that is discarded. Any
                    // other value is the quantum itself, and the five addresses follow without
                    // labels.
                    string fieldLabel = st.GetNextToken();

                    // Labelled layout after "RQ": quantum, label, kernel address, label, user
                    // address, label, program counter, label, kernel stack pointer, label, user
                    // stack pointer, state, then the info token unless the state is IDLE.
                    if(fieldLabel == "RQ") {
                        row[mQuantumColumn.ColumnName] = st.GetNextToken();
                        st.GetNextToken(); // skip 'Kernel:'  field label
                        row[mKernelAddressColumn.ColumnName] = st.GetNextToken();
                        st.GetNextToken(); // skip 'User:' field label
                        row[mUserAddressColumn.ColumnName] = st.GetNextToken();
                        st.GetNextToken(); // skip 'prog.c:' field label
                        row[mUserProgramCounterColumn.ColumnName] = st.GetNextToken();
                        st.GetNextToken(); // skip 'kern:' field label
                        row[mKernelStackPointerColumn.ColumnName] = st.GetNextToken();
                        st.GetNextToken(); // skip 'user:' field label
                        row[mUserStackPointerColumn.ColumnName] = st.GetNextToken();
                        row[mTaskStateColumn.ColumnName] = st.GetNextToken();
                        // The check is case-sensitive. Only the state "IDLE" has no info token, so
                        // "-" is stored and no token is read. Any other state reads one token as
                        // the info.
                        if(!row[mTaskStateColumn.ColumnName].ToString().Equals("IDLE")){
                            row[mTaskStateInfoColumn.ColumnName] = st.GetNextToken();
                        } else{
                            row[mTaskStateInfoColumn.ColumnName] = "-";
                        }
                    }
                    else {
                        // Unlabelled layout: the token already read is the quantum, then five
                        // addresses in the same order as the labelled layout, then the state.
                        row[mQuantumColumn.ColumnName] = fieldLabel;
                        row[mKernelAddressColumn.ColumnName] = st.GetNextToken();
                        row[mUserAddressColumn.ColumnName] = st.GetNextToken();
                        row[mUserProgramCounterColumn.ColumnName] = st.GetNextToken();
                        row[mKernelStackPointerColumn.ColumnName] = st.GetNextToken();
                        row[mUserStackPointerColumn.ColumnName] = st.GetNextToken();
                        row[mTaskStateColumn.ColumnName] = st.GetNextToken();
                        // The same IDLE rule as the labelled layout: "-" is stored and no token is
                        // read for IDLE, and any other state reads one info token.
                        if(!row[mTaskStateColumn.ColumnName].ToString().Equals("IDLE")){
                            row[mTaskStateInfoColumn.ColumnName] = st.GetNextToken();
                        } else{
                            row[mTaskStateInfoColumn.ColumnName] = "-";
                        }
                    }

                    // The rest of the line after the state and its info becomes the task name.
                    row[mTaskNameColumn.ColumnName] = st.GetRemainingText();
                    mDataTable.Rows.Add(row);
                }

                currentLine = reader.ReadLine();
            }
            return;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The grid is anchored on all four sides, so it stretches when the window is resized. The
        /// count, the divider and Refresh are anchored to the bottom, so they stay along the lower
        /// edge. The window opens centred on its parent.
        /// </summary>
        private void InitializeComponent() {
            this.mRefreshButton = new System.Windows.Forms.Button();
            this.mShadowDivider = new System.Windows.Forms.Label();
            this.mCountLabel = new System.Windows.Forms.Label();
            this.mCountValue = new System.Windows.Forms.Label();
            this.mDataGrid = new PritaTra.ObjectDataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.mDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mRefreshButton
            // 
            this.mRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mRefreshButton.Location = new System.Drawing.Point(432, 288);
            this.mRefreshButton.Name = "mRefreshButton";
            this.mRefreshButton.TabIndex = 4;
            this.mRefreshButton.Text = "Refresh";
            this.mRefreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
            // 
            // mShadowDivider
            // 
            this.mShadowDivider.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mShadowDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mShadowDivider.Location = new System.Drawing.Point(8, 272);
            this.mShadowDivider.Name = "mShadowDivider";
            this.mShadowDivider.Size = new System.Drawing.Size(496, 2);
            this.mShadowDivider.TabIndex = 3;
            // 
            // mCountLabel
            // 
            this.mCountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mCountLabel.Location = new System.Drawing.Point(8, 248);
            this.mCountLabel.Name = "mCountLabel";
            this.mCountLabel.Size = new System.Drawing.Size(40, 23);
            this.mCountLabel.TabIndex = 1;
            this.mCountLabel.Text = "Count:";
            this.mCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mCountValue
            // 
            this.mCountValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mCountValue.Location = new System.Drawing.Point(44, 248);
            this.mCountValue.Name = "mCountValue";
            this.mCountValue.Size = new System.Drawing.Size(52, 23);
            this.mCountValue.TabIndex = 2;
            this.mCountValue.Text = "0";
            this.mCountValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.mDataGrid.Location = new System.Drawing.Point(8, 8);
            this.mDataGrid.Name = "mDataGrid";
            this.mDataGrid.ParentRowsVisible = false;
            this.mDataGrid.RowHeadersVisible = false;
            this.mDataGrid.Size = new System.Drawing.Size(496, 240);
            this.mDataGrid.TabIndex = 5;
            // 
            // KernelTaskListWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(512, 317);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.mDataGrid,
                                                                          this.mCountValue,
                                                                          this.mCountLabel,
                                                                          this.mShadowDivider,
                                                                          this.mRefreshButton});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KernelTaskListWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kernel Task List";
            ((System.ComponentModel.ISupportInitialize)(this.mDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
