using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PritaTra
{
	/// <summary>
	/// Grid that stretches its last column to fill the spare width and opens a detail window when a
	/// cell is double-clicked.
	/// </summary>
	public class ObjectDataGrid : DataGrid
	{
		private CellDoubleClickedHandler mCellDoubleClickedHandler;
    
		private System.ComponentModel.Container components;

		public ObjectDataGrid() : base()
		{
			InitializeComponent();
			TableStyles.CollectionChanged +=
				new CollectionChangeEventHandler(HandleTableStylesCollectionChanged);
			base.VertScrollBar.VisibleChanged += 
				new EventHandler(HandleVertScrollBarVisibleChanged);
		}

		public event CellDoubleClickedHandler kCmd_CellDoubleClicked
		{
			add { mCellDoubleClickedHandler += value; }
			remove { mCellDoubleClickedHandler -= value; }
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
        			
			base.Dispose(disposing);
		}

		protected override void OnSizeChanged(EventArgs args)
		{
			base.OnSizeChanged(args);
			RecalculateLastColumnWidth();
		}

		protected override void OnEnter(EventArgs args)
		{
			// Mono's grid starts editing its current cell when it is entered, and throws while its
			// rows are not laid out yet, before the device's reply has filled them; that exception
			// would end the program. The grid has nothing to edit, so it is passed over.
			try {
				base.OnEnter(args);
			}
			catch (IndexOutOfRangeException) {
			}
		}

		protected override void OnLeave(EventArgs args)
		{
			// The same holds when Mono's grid ends that edit on leaving.
			try {
				base.OnLeave(args);
			}
			catch (IndexOutOfRangeException) {
			}
		}

		protected override void OnGotFocus(EventArgs args)
		{
			base.OnGotFocus (args);
			this.Invalidate();
		}

		protected override void OnLostFocus(EventArgs args)
		{
			base.OnLostFocus (args);
			this.Invalidate();
		}
		
		private void HandleTableStylesCollectionChanged(Object sender, CollectionChangeEventArgs args)
		{
			RecalculateLastColumnWidth();
		}
    
		private void HandleVertScrollBarVisibleChanged(Object sender, EventArgs args)
		{
			RecalculateLastColumnWidth();
		}

		private void ObjectDataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs args)
		{
			// Takes the first table style as the one on screen; a grid with none has no column
			// style to hand on, so its double-click does nothing.
			if (args.Clicks == 2 && base.TableStyles.Count > 0) {
				DataGridTableStyle tableStyle = base.TableStyles[0];
				DataGrid.HitTestInfo hitTestInfo = base.HitTest(args.X, args.Y);

				if (hitTestInfo.Type == DataGrid.HitTestType.Cell) {
					// Reads the hit cell: the grid may not have moved its current cell to the
					// clicked one yet.
					string text = Convert.ToString(this[hitTestInfo.Row, hitTestInfo.Column]);
					DataGridColumnStyle columnStyle = tableStyle.GridColumnStyles[hitTestInfo.Column];

					// A subscriber, if there is one, replaces the built-in handling and no window
					// opens here.
					if (mCellDoubleClickedHandler != null) {
						mCellDoubleClickedHandler(text, columnStyle);
					}
					else {
						this.HandleCellDoubleClicked(text, columnStyle);
					}
				}    
			}
		}

		private void HandleCellDoubleClicked(string text, DataGridColumnStyle columnStyle)
		{
			Form window = null;

			// The column style's type decides which detail window opens. Any other style opens
			// nothing.
			if (columnStyle is ObjectAddressColumnStyle) {
				window = new JavaObjectInfoWindow(text);
			}
			else if (columnStyle is JavaClassnameColumnStyle) {
				window = new JavaObjectListWindow(text);
			}
			else if (columnStyle is MemoryAddressColumnStyle) {
				window = new MemoryViewerWindow(text, null);
			}
			else if (columnStyle is KernelObjectIDColumnStyle) {
				window = new KernelObjectInfoWindow(text);
			}
			
			if (window != null) {
				window.MdiParent = MainWindow.Instance;
				window.Show();
				window.BringToFront();
			}
		}

		private void RecalculateLastColumnWidth()
		{
			GridTableStylesCollection tableStyles = TableStyles;

			if (tableStyles.Count < 1) {
				return;
			}
			
			// The 4 pixels left for borders add to the widths of every column but the last, plus
			// the scrollbar when it shows. For example, with a 376 wide grid, other columns
			// totalling 200, and a visible 17 pixel scrollbar, the last column becomes 376 - 221 =
			// 155. It is never made narrower than 20.
			int nonLastColWidth = 4;
			DataGridTableStyle tableStyle = tableStyles[0];
			int colCount = tableStyle.GridColumnStyles.Count;

			for (int i = 0; i < colCount - 1; i++) {
				nonLastColWidth += tableStyle.GridColumnStyles[i].Width;
			}

			if (VertScrollBar.Visible) {
				nonLastColWidth += VertScrollBar.Width;
			}

			tableStyle.GridColumnStyles[colCount - 1].Width =
				Math.Max(20, Width - nonLastColWidth);
		}

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Size = new System.Drawing.Size(376, 288);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ObjectDataGrid_MouseDown);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
	}
}
