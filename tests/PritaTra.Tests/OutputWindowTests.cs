/*
 * Checks an output window's context menu against the shared running program. Windows are opened
 * with no filters, and menu items and private controls are reached by reflection and clicked, with
 * dialogs answered through the fixture. Lines are sent to the device with a wait after each, and
 * the window text, the selection, the settings file or the log file is then checked. A window
 * created here is saved like any other, and one test deletes its own by closing it.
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
	/// An output window's context menu: filters, quick find, log to file, export, and closing.
	/// </summary>
	[Collection("Program")]
	public class OutputWindowTests
	{
		private readonly ProgramFixture mProgram;

		public OutputWindowTests(ProgramFixture program)
		{
			mProgram = program;
		}

		/// <summary>
		/// Reads a private instance field of the object's actual type, so it works for any window
		/// passed in.
		/// </summary>
		private static object Field(object target, string name)
		{
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// The new definition has no filters and a fresh ID; the window that opens for it is
		/// returned.
		/// </summary>
		private OutputWindow Open(string name)
		{
			OutputWindowContainer container = new OutputWindowContainer();
			container.WindowName = name;
			container.ContainerID = DateTime.Now.Ticks;
			mProgram.Ui(() => OutputWindowsManager.Instance.AddWindowContainer(container));
			return mProgram.Window(name);
		}

		/// <summary>
		/// Items are started with UiBegin because some of them open dialogs that the test then
		/// answers.
		/// </summary>
		private void Menu(OutputWindow window, string item)
		{
			mProgram.UiBegin(() => ((MenuItem)Field(window, item)).PerformClick());
		}

		/// <summary>
		/// Opens the Edit or Delete submenu as the context menu's popup builds it, and picks its first
		/// filter.
		/// </summary>
		private void FirstFilterOf(OutputWindow window, string submenu)
		{
			// The Edit and Delete submenus are filled when the popup handler runs, so it is called
			// before their first item is clicked.
			mProgram.UiBegin(() => {
				ProgramFixture.Call(window, "ContextMenu_Popup", null, EventArgs.Empty);
				((MenuItem)Field(window, submenu)).MenuItems[0].PerformClick();
			});
		}

		private void Send(string command)
		{
			DeviceManager.Instance.ExecuteCommand(command);
			mProgram.WaitForDevice();
		}

		[Fact]
		public void FiltersAreMadeEditedAndDeletedFromTheWindow()
		{
			OutputWindow window = Open("Filtered");
			Menu(window, "mNewFilterMenuItem");
			Form dialog = mProgram.WaitForForm("FilterEditWindow");
			mProgram.Ui(() => {
				ProgramFixture.Find(dialog, "mFilterNameBox").Text = "errors";
				((CheckBox)ProgramFixture.Find(dialog, "mFilterOnPatternCheckBox")).Checked = true;
				ProgramFixture.Find(dialog, "mPatternTextBox").Text = "err(or)?";
				((CheckBox)ProgramFixture.Find(dialog, "mIsRegExCheckBox")).Checked = true;
				((CheckBox)ProgramFixture.Find(dialog, "mUseCustomColorsCheckBox")).Checked = true;
				// TextColor is not public, so it is set by reflection in place of the colour
				// picker.
				dialog.GetType().GetProperty("TextColor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, Color.Green);
			});
			mProgram.Click(dialog, "OK");
			mProgram.Sync();

			// "ERROR" in upper case matches the lower-case pattern, so the match ignores case
			// here. "all fine" matches nothing and is hidden.
			Send("an ERROR here");
			Send("all fine");
			string text = mProgram.TextOf(window);
			Assert.Contains("unknown command: an ERROR here", text);
			Assert.DoesNotContain("all fine", text);

			// With non-matching text shown, a line that the filter misses now appears.
			Menu(window, "mShowNonMatchingMenuItem");
			Send("shown now");
			Assert.Contains("unknown command: shown now", mProgram.TextOf(window));

			// An invalid pattern is refused with its message and the window stays open.
			Menu(window, "mNewFilterMenuItem");
			Form bad = mProgram.WaitForForm("FilterEditWindow");
			mProgram.Ui(() => {
				ProgramFixture.Find(bad, "mFilterNameBox").Text = "bad";
				((CheckBox)ProgramFixture.Find(bad, "mFilterOnPatternCheckBox")).Checked = true;
				((CheckBox)ProgramFixture.Find(bad, "mIsRegExCheckBox")).Checked = true;
				// A lone "(" is not a valid regular expression, so OK raises an error message.
				ProgramFixture.Find(bad, "mPatternTextBox").Text = "(";
			});
			mProgram.Click(bad, "OK");
			mProgram.Click(mProgram.WaitForForm("MessageBoxForm"), "OK");
			// The refused OK has ended once the dialog's result is cleared; the dialog stays open.
			ProgramFixture.WaitFor(() => mProgram.Ui(() => bad.DialogResult == DialogResult.None));
			Assert.True(mProgram.Ui(() => bad.Visible));
			mProgram.Click(bad, "Cancel");
			// Cancel asks a question first; answering No lets the dialog close, as the wait below
			// shows.
			mProgram.Click(mProgram.WaitForForm("MessageBoxForm"), "No");
			ProgramFixture.WaitFor(() => !mProgram.Ui(() => bad.Visible));
			// Closing the dialog stored its location; the coloured line keeps its colour.
			mProgram.Ui(() => {
				RichTextBox box = (RichTextBox)ProgramFixture.Find(window, "mTextBox");
				// One character of the matched line is selected so its colour can be read.
				box.Select(box.Text.IndexOf("an ERROR"), 1);
				Assert.Equal(Color.Green.ToArgb(), box.SelectionColor.ToArgb());
			});

			// With "Display matching text" off, the filter hides its lines.
			FirstFilterOf(window, "mEditFilterMenuItem");
			Form edit = mProgram.WaitForForm("FilterEditWindow");
			// Turning off display of matching text makes the filter hide the lines it matches.
			mProgram.Ui(() => ((CheckBox)ProgramFixture.Find(edit, "mDisplayTextCheckBox")).Checked = false);
			mProgram.Click(edit, "OK");
			mProgram.Sync();
			Send("another error");
			Assert.DoesNotContain("another error", mProgram.TextOf(window));
			// The edit changed the existing filter in place and did not add a second one.
			Assert.Single(window.Container.Filters);
			Assert.Contains("<pattern>err(or)?</pattern>", mProgram.SettingsFile.OuterXml);
			// The changed flag reaches the settings file a little later, so the file is polled.
			ProgramFixture.WaitFor(() => mProgram.SettingsFile.OuterXml.Contains("<displayText>false</displayText>"));

			FirstFilterOf(window, "mDeleteFilterMenuItem");
			// Delete asks nothing, so the wait only needs the filter list to empty.
			ProgramFixture.WaitFor(() => window.Container.Filters.Count == 0);
			Assert.DoesNotContain("<pattern>err(or)?</pattern>", mProgram.SettingsFile.OuterXml);
		}

		[Fact]
		public void QuickFindSelectsTheFirstMatchAndEscapeHidesIt()
		{
			OutputWindow window = Open("Find");
			mProgram.Ui(() => {
				window.Container.DisplayNonMatchingFilteredText = true;
				// "alpha" plus its line break is 6 characters, so "beta one" starts at 6, and a
				// search for "beta" selects offset 6 with length 4.
				window.AppendLine(new BufferLineContainer("alpha", 0));
				window.AppendLine(new BufferLineContainer("beta one", 0));
				window.AppendLine(new BufferLineContainer("beta two", 0));
			});
			Menu(window, "mQuickFindMenuItem");
			ProgramFixture.WaitFor(() => window.Container.QuickFindPanelVisible);

			mProgram.Ui(() => {
				QuickFindPanel panel = (QuickFindPanel)ProgramFixture.Find(window, "mQuickFindPanel");
				RichTextBox box = (RichTextBox)ProgramFixture.Find(window, "mTextBox");
				panel.FindText = "beta";
				Assert.Equal(6, box.SelectionStart);
				Assert.Equal(4, box.SelectionLength);

				// An empty message is enough here, since ProcessCmdKey only needs the Escape key
				// it is given.
				Message message = new Message();
				typeof(QuickFindPanel).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(panel, new object[] { message, Keys.Escape });
				Assert.Equal("", panel.FindText);
			});
			// Escape both cleared the search text and hid the panel.
			Assert.False(window.Container.QuickFindPanelVisible);
		}

		[Fact]
		public void LogToFileWritesANewFileOfTheLinesShownWhileLogging()
		{
			OutputWindow window = Open("Logged");
			mProgram.Ui(() => window.Container.DisplayNonMatchingFilteredText = true);
			string path = Path.Combine(mProgram.Folder, "logged.txt");
			Menu(window, "mLogToFileMenuItem");
			ProgramFixture.WaitFor(() => window.Container.FileLoggingPanelVisible);
			LogToFilePanel panel = (LogToFilePanel)mProgram.Ui(() => ProgramFixture.Find(window, "mLogToFilePanel"));

			// The file already has text, so the save dialog warns before it is overwritten and the
			// test can check that the old text is gone.
			File.WriteAllText(path, "old content\n");
			mProgram.UiBegin(() => ((Button)ProgramFixture.Find(panel, "mStartStopButton")).PerformClick());
			mProgram.AnswerFileDialog(path, "Save");
			// The dialog asks before it lets an existing file be overwritten.
			mProgram.Click(mProgram.WaitForForm("MessageBoxForm"), "OK");
			ProgramFixture.WaitFor(() => panel.IsLogging);
			Send("logged line");
			// The size label follows the file as it grows.
			Send(new string('x', 1100));
			ProgramFixture.WaitFor(() => mProgram.Ui(() => ProgramFixture.Find(panel, "mLogSizeLabel").Text) == "1 kb");
			mProgram.Ui(() => ((Button)ProgramFixture.Find(panel, "mStartStopButton")).PerformClick());
			// Sent after logging stops, so it must not reach the file.
			Send("after stop");

			string logged = File.ReadAllText(path);
			Assert.Contains("unknown command: logged line", logged);
			Assert.DoesNotContain("after stop", logged);
			// Logging starts a new file and does not append to the old one.
			Assert.DoesNotContain("old content", logged);
		}

		[Fact]
		public void ExportWritesTheWindowAndClosingDeletesIt()
		{
			OutputWindow window = Open("Exported");
			string path = Path.Combine(mProgram.Folder, "exported.xml");
			// Export asks for a path through a save dialog, then confirms with a message box.
			Menu(window, "mExportMenuItem");
			mProgram.AnswerFileDialog(path, "Save");
			mProgram.Click(mProgram.WaitForForm("MessageBoxForm"), "OK");
			Assert.Contains("<name>Exported</name>", File.ReadAllText(path));

			// Only the user's close deletes the definition, not an application exit.
			mProgram.Ui(() => ProgramFixture.Call(window, "OnFormClosing", new FormClosingEventArgs(CloseReason.ApplicationExitCall, false)));
			Assert.NotNull(OutputWindowsManager.Instance.FindContainerWithWindowName("Exported"));
			mProgram.Ui(() => window.Close());
			// A normal close removes the definition, and the next assert checks that the settings
			// file no longer has it.
			Assert.Null(OutputWindowsManager.Instance.FindContainerWithWindowName("Exported"));
			Assert.DoesNotContain("<name>Exported</name>", mProgram.SettingsFile.OuterXml);
		}
	}
}
