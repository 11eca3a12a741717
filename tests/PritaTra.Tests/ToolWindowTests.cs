/*
 * Drives each tool window as a user would: it opens the window as an MDI child of the main window,
 * lets it send its command, and checks the parsed reply in its text fields and DataGrid. The
 * helpers read controls by name on the UI thread through ProgramFixture.Ui. DoubleClick sends a
 * grid a two-click mouse-down, then polls the MDI children for the window with the expected title.
 * The memory viewer test points EDLL_SCRIPT at its own script, whose replies echo each exact
 * command, and sets the variable back in finally so later tests get the usual replies.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PritaTra.Tests
{
	/// <summary>
	/// Each tool window sends its command, parses the stand-in device's reply, and opens the next
	/// window on a double-click.
	/// </summary>
	[Collection("Program")]
	public class ToolWindowTests
	{
		private readonly ProgramFixture mProgram;

		public ToolWindowTests(ProgramFixture program)
		{
			mProgram = program;
		}

		private T Open<T>(Func<T> make) where T : Form
		{
			// Creating, parenting and showing all happen on the UI thread. The stats and task list
			// tests send nothing themselves, so opening the window is what requests their data.
			return mProgram.Ui(() => {
				T window = make();
				window.MdiParent = MainWindow.Instance;
				window.Show();
				return window;
			});
		}

		private string Text(Form window, string control)
		{
			return mProgram.Ui(() => ProgramFixture.Find(window, control).Text);
		}

		private void WaitForText(Form window, string control, string text)
		{
			ProgramFixture.WaitFor(() => Text(window, control).Contains(text));
		}

		private object Cell(Form window, int row, int column)
		{
			// The DataGrid indexer returns the stored cell value, so its type matters: 4096
			// compares as an int, while "32" compares as a string.
			return mProgram.Ui(() => ((DataGrid)ProgramFixture.Find(window, "mDataGrid"))[row, column]);
		}

		/// <summary>
		/// Double-clicks a grid cell and returns the window that opens.
		/// </summary>
		private Form DoubleClick(Form window, int row, int column, string title)
		{
			mProgram.Ui(() => {
				DataGrid grid = (DataGrid)ProgramFixture.Find(window, "mDataGrid");
				Rectangle bounds = grid.GetCellBounds(row, column);
				// OnMouseDown is protected, so it is called by reflection. A click count of 2 acts
				// as the double-click, and the point lies 2 pixels inside the cell so that it hits
				// the cell and not its border.
				typeof(DataGrid).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid,
					new object[] { new MouseEventArgs(MouseButtons.Left, 2, bounds.X + 2, bounds.Y + 2, 0) });
			});
			Form opened = null;
			// The new window may open only after a reply arrives, so it is polled by title; a
			// title that never appears times out after 20 seconds in WaitFor.
			ProgramFixture.WaitFor(() => (opened = mProgram.Ui(() => {
				foreach (Form child in MainWindow.Instance.MdiChildren)
					if (child.Text == title)
						return child;
				return null;
			})) != null);
			return opened;
		}

		[Fact]
		public void JavaMemoryUsageShowsFreeAndUsed()
		{
			JavaMemoryUsageWindow window = Open(() => new JavaMemoryUsageWindow());
			DeviceManager.Instance.ExecuteCommand("cls");
			mProgram.Ui(() => {
				((CheckBox)ProgramFixture.Find(window, "mRunGCCheckBox")).Checked = true;
				((Button)ProgramFixture.Find(window, "mUpdateButton")).PerformClick();
			});
			// The reply arrives asynchronously, so the free value is waited for first; once it
			// shows, the used value and the log line come from the same reply.
			WaitForText(window, "mFreeTextField", "2048");
			Assert.Equal("6144", Text(window, "mUsedTextField"));
			Assert.Contains("6144 used, 2048 free", Text(window, "mLogTextBox"));
			// WaitForDevice makes sure every reply has reached Syslog before checking that the
			// collection, asked for by the checked box, was logged.
			mProgram.WaitForDevice();
			Assert.Contains("gc: collected", mProgram.TextOf(mProgram.Window("Syslog")));
			Assert.DoesNotContain("objects: 412", mProgram.TextOf(mProgram.Window("Syslog")));

			// PerformClick runs synchronously on the UI thread, and clearing needs no device, so
			// the fields can be read at once.
			mProgram.Ui(() => ((Button)ProgramFixture.Find(window, "mClearButton")).PerformClick());
			Assert.Equal("-", Text(window, "mFreeTextField"));
			Assert.Equal("", Text(window, "mLogTextBox"));
			mProgram.Ui(() => window.Close());
		}

		[Fact]
		public void JavaObjectStatsSortsByBytesAndOpensTheClassList()
		{
			JavaObjectStatsWindow window = Open(() => new JavaObjectStatsWindow());
			// Three rows are expected, sorted by bytes: the largest, 4096, is row 0 and 512 is row
			// 2.
			WaitForText(window, "mCountValue", "3");
			Assert.Equal(4096, Cell(window, 0, 0));
			Assert.Equal("java.util.Hashtable", Cell(window, 0, 3));
			Assert.Equal(512, Cell(window, 2, 0));

			// A double-click on the class name in column 3 opens the object list for that class.
			Form list = DoubleClick(window, 0, 3, "Object List: java.util.Hashtable");
			WaitForText(list, "mObjectCountValue", "2");
			mProgram.Ui(() => { list.Close(); window.Close(); });
		}

		[Fact]
		public void JavaObjectListOpensObjectInfoAndMemory()
		{
			JavaObjectListWindow window = Open(() => new JavaObjectListWindow());
			mProgram.Ui(() => {
				TextBox classname = (TextBox)ProgramFixture.Find(window, "mClassnameTextBox");
				classname.Text = "java.lang.String";
				// The key handler is private, so it is invoked by reflection with Return, as
				// pressing Return in the box would invoke it.
				ProgramFixture.Call(window, "ClassnameTextBox_KeyDown", classname, new KeyEventArgs(Keys.Return));
			});
			WaitForText(window, "mObjectCountValue", "2");
			Assert.Equal("0x00b02040", Cell(window, 1, 1));
			Assert.Equal("32", Cell(window, 0, 3));

			// Column 0 opens the object's info window; column 1 opens a Memory Viewer at that
			// address.
			Form info = DoubleClick(window, 0, 0, "Java Object: 0x00a01000");
			WaitForText(info, "mInfoTextBox", "class java.lang.String");
			Assert.DoesNotContain("[FIN]", Text(info, "mInfoTextBox"));
			Form memory = DoubleClick(window, 0, 1, "Memory Viewer");
			Assert.Equal("0x00b02000", Text(memory, "mAddressTextBox"));
			WaitForText(memory, "mMemoryDumpTextBox", "11111111");
			mProgram.Ui(() => { info.Close(); memory.Close(); window.Close(); });
		}

		[Fact]
		public void KernelTaskListParsesBothLayoutsAndOpensTheTask()
		{
			KernelTaskListWindow window = Open(() => new KernelTaskListWindow());
			WaitForText(window, "mCountValue", "3");
			// Sorted by ID: the IDLE task, the task without RQ, then the one with RQ.
			Assert.Equal(1, Cell(window, 0, 0));
			Assert.Equal("-", Cell(window, 0, 10));
			Assert.Equal("idle task", Cell(window, 0, 11));
			Assert.Equal("2", Cell(window, 1, 3));
			Assert.Equal("0x80002000", Cell(window, 1, 4));
			Assert.Equal("0x8000b000", Cell(window, 1, 10));
			Assert.Equal("5", Cell(window, 2, 3));
			Assert.Equal("0x00401ff0", Cell(window, 1, 8));
			Assert.Equal("net server", Cell(window, 2, 11));

			Form info = DoubleClick(window, 2, 0, "Kernel Object: 12");
			WaitForText(info, "mInfoTextBox", "task \"net server\"");
			// A double-click in column 4 opens a Memory Viewer at that row's address.
			Form memory = DoubleClick(window, 2, 4, "Memory Viewer");
			Assert.Equal("0x80001000", Text(memory, "mAddressTextBox"));
			mProgram.Ui(() => { info.Close(); memory.Close(); window.Close(); });
		}

		[Fact]
		public void MemoryViewerAlignsLooksUpSymbolsAndFollowsSelections()
		{
			// Replies that name the exact command, so the command sent can be read from them.
			string script = Path.Combine(mProgram.Folder, "memory.txt");
			// Each reply echoes its command, so the dump shows what was sent: 1007 read as words
			// goes out as dw 1004 and 100f as halves as dh 100e, rounded down to the unit size,
			// while the length "many" goes out as 100.
			File.WriteAllText(script, "> dw 1004 200\nwords at 1004\n> dh 100e 64\nhalves at 100e\n" +
				"> db 1007 100\nbytes at 1007\n> dw 00001000 200\n00001010: 1 2 3 4\n" +
				"> dw 00001010 200\nwords at 00001010\n> dw 00001100 200\nwords at helper\n");
			string map = Path.Combine(mProgram.Folder, "program.map");
			// A header line is passed over.
			File.WriteAllText(map, "Address Type Symbol\n00001000 T main\n00001100 T helper\n00002000 D table\n");
			// Kept so that finally can restore the script the fixture set.
			string shipped = Environment.GetEnvironmentVariable("EDLL_SCRIPT");
			Environment.SetEnvironmentVariable("EDLL_SCRIPT", script);
			try
			{
				MemoryViewerWindow window = Open(() => new MemoryViewerWindow());
				// As a user does: a new format sends at once, otherwise Refresh sends.
				Action<int, string, string> read = (format, address, length) => mProgram.Ui(() => {
					ComboBox output = (ComboBox)ProgramFixture.Find(window, "mOutputAsComboBox");
					ProgramFixture.Find(window, "mLengthTextBox").Text = length;
					ProgramFixture.Find(window, "mAddressTextBox").Text = address;
					// Setting the index it already has raises no change, so Refresh is clicked
					// instead.
					if (output.SelectedIndex != format)
						output.SelectedIndex = format;
					else
						((Button)ProgramFixture.Find(window, "mRefreshButton")).PerformClick();
				});
				read(0, "1007", "200");
				WaitForText(window, "mMemoryDumpTextBox", "words at 1004");
				read(1, "100f", "64");
				WaitForText(window, "mMemoryDumpTextBox", "halves at 100e");
				read(2, "1007", "many");
				WaitForText(window, "mMemoryDumpTextBox", "bytes at 1007");

				// Click does not wait, because the dialog is modal; AnswerFileDialog then finds
				// the dialog, fills in the path and presses Open.
				mProgram.Click(window, "Load Map File");
				mProgram.AnswerFileDialog(map, "Open");
				WaitForText(window, "mMapFileTextBox", map);
				// With a map loaded, the symbol "main" resolves to 00001000, which is written back
				// to the address box with offset 0.
				read(0, "main", "200");
				WaitForText(window, "mMemoryDumpTextBox", "00001010: 1 2 3 4");
				Assert.Equal("00001000", Text(window, "mAddressTextBox"));
				Assert.Equal("main", Text(window, "mSymbolTextBox"));
				Assert.Equal("0 (0x0)", Text(window, "mOffsetTextBox"));

				// Look-up Address takes the selected address, trimmed of its colon.
				mProgram.Ui(() => {
					TextBox dump = (TextBox)ProgramFixture.Find(window, "mMemoryDumpTextBox");
					// The first 9 characters are "00001010:", so the look-up must drop the colon;
					// 0x1010 lies 0x10 past main at 0x1000, which gives offset 16.
					dump.Select(0, 9);
					((MenuItem)typeof(MemoryViewerWindow).GetField("mLookUpAddressContextMenuItem",
						BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window)).PerformClick();
				});
				WaitForText(window, "mMemoryDumpTextBox", "words at 00001010");
				Assert.Equal("16 (0x10)", Text(window, "mOffsetTextBox"));

				mProgram.Click(window, "Show Symbols");
				Assert.True(mProgram.Ui(() => ProgramFixture.Find(window, "mDataGrid").Visible));
				// The viewer is itself titled "Memory Viewer", so the poll finds this window, now
				// jumped to helper at 00001100, the second symbol in the map.
				DoubleClick(window, 1, 1, "Memory Viewer");
				WaitForText(window, "mMemoryDumpTextBox", "words at helper");
				Assert.Equal("00001100", Text(window, "mAddressTextBox"));
				mProgram.Ui(() => window.Close());
			}
			finally
			{
				// Restored even when an assert fails, so the tests after this one still get the
				// usual replies.
				Environment.SetEnvironmentVariable("EDLL_SCRIPT", shipped);
			}
		}
	}
}
