/*
 * Checks the main window's menus, settings dialogs, file drop handling and flash command against
 * the shared running program. Private menu items and handlers are reached by reflection and
 * clicked directly, and any dialog they raise is answered through the fixture. Mappings and
 * windows that a test adds are saved to the settings file, which the tests read to check what was
 * stored. Some tests remove what they added so later tests start from the same mappings.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace PritaTra.Tests
{
	/// <summary>
	/// The main window's menus, its drop target, and the windows they open.
	/// </summary>
	[Collection("Program")]
	public class MenuTests
	{
		private readonly ProgramFixture mProgram;

		public MenuTests(ProgramFixture program)
		{
			mProgram = program;
		}

		/// <summary>
		/// GetField returns null for an unknown name, so a misspelt field fails here with a null
		/// reference and not in an assert.
		/// </summary>
		private MenuItem Item(string name)
		{
			return (MenuItem)typeof(MainWindow).GetField(name, System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic).GetValue(MainWindow.Instance);
		}

		/// <summary>
		/// Builds a window definition with one filter that lets through only the given channel. A
		/// negative channel leaves it with no filter. Adding the definition to the manager opens
		/// its window and saves it.
		/// </summary>
		private OutputWindowContainer AddWindow(string name, int channel)
		{
			OutputWindowContainer container = new OutputWindowContainer();
			container.WindowName = name;
			container.ContainerID = DateTime.Now.Ticks;
			// The filter turns on only the given entry of its channel table, so lines on other
			// channels do not match.
			if (channel >= 0)
			{
				FilterContainer filter = new FilterContainer();
				filter.MatchAgainstChannel = true;
				filter.Channels[channel] = true;
				container.Filters.Add(filter);
			}
			mProgram.Ui(() => OutputWindowsManager.Instance.AddWindowContainer(container));
			return container;
		}

		[Fact]
		public void LoadedAndPastedTextReachesItsChannel()
		{
			// Opens a window for channel 12 so the load below has somewhere to go other than
			// Syslog.
			AddWindow("Channel 12", 12);
			string path = Path.Combine(mProgram.Folder, "channels.log");
			File.WriteAllText(path, "loaded first\nloaded second\n");

			// The file's lines go out on channel 3, which the default Syslog window shows.
			DeviceManager.Instance.LoadFile(path, 3, null);
			mProgram.WaitForDevice();
			Assert.Contains("loaded first\nloaded second\n", mProgram.TextOf(mProgram.Window("Syslog")));

			File.WriteAllText(path, "twelve\n");
			// Channel 12 lines reach only the new window; the next assert checks that they stay
			// out of Syslog.
			DeviceManager.Instance.LoadFile(path, 12, null);
			mProgram.WaitForDevice();
			Assert.Contains("twelve", mProgram.TextOf(mProgram.Window("Channel 12")));
			Assert.DoesNotContain("twelve", mProgram.TextOf(mProgram.Window("Syslog")));

			// A file that can't be read is told on its channel, and later commands still run.
			DeviceManager.Instance.LoadFile(Path.Combine(mProgram.Folder, "missing.log"), 3, null);
			mProgram.WaitForDevice();
			Assert.Contains("missing.log", mProgram.TextOf(mProgram.Window("Syslog")));

			// Paste Into Channel takes the clipboard's text and asks for the channel.
			mProgram.Ui(() => Clipboard.SetDataObject("pasted line"));
			// The click opens a dialog, so it is started with UiBegin and the test then answers
			// the dialog itself.
			mProgram.UiBegin(() => Item("mPasteIntoChannelMenuItem").PerformClick());
			Form dialog = mProgram.WaitForForm("LoadFileChannelDialog");
			// Channel 4 is the channel that the default Netlog window shows, where the pasted line
			// is awaited.
			mProgram.Ui(() => ((LoadFileChannelDialog)dialog).Channel = 4);
			mProgram.Click(dialog, "OK");
			// The paste is sent only after the dialog closes, so the window is polled.
			ProgramFixture.WaitFor(() => mProgram.TextOf(mProgram.Window("Netlog")).Contains("pasted line"));
		}

		[Fact]
		public void NewAndImportedWindowsOpenAndAreKept()
		{
			OutputWindowContainer container = AddWindow("Kept", 3);
			OutputWindow window = mProgram.Window("Kept");
			Assert.NotNull(window);
			// Adding a window also writes its definition into the settings file right away.
			Assert.Contains("<name>Kept</name>", mProgram.SettingsFile.OuterXml);

			string path = Path.Combine(mProgram.Folder, "kept.xml");
			// Export ends with a message box, which must be dismissed before the import.
			mProgram.UiBegin(() => OutputWindowsManager.Instance.ExportWindow(path, window));
			mProgram.Click(mProgram.WaitForForm("MessageBoxForm"), "OK");

			// The exported ID is taken, so the imported copy gets a new one.
			mProgram.Ui(() => OutputWindowsManager.Instance.ImportWindow(path));
			int count = 0;
			foreach (OutputWindowContainer each in OutputWindowsManager.Instance.ContainerList)
				if (each.WindowName == "Kept")
				{
					count++;
					// Every "Kept" definition is either the original or has an ID different from
					// it.
					Assert.True(each == container || each.ContainerID != container.ContainerID);
					// The imported copy brings its channel-3 filter with it.
					Assert.True(((FilterContainer)each.Filters[0]).IsChannelChecked(3));
				}
			Assert.Equal(2, count);
			// Both definitions have an open MDI child, so an imported window opens just like a new
			// one.
			Assert.Equal(2, mProgram.Ui(() => {
				int windows = 0;
				foreach (Form child in MainWindow.Instance.MdiChildren)
					if (child is OutputWindow && ((OutputWindow)child).WindowName == "Kept")
						windows++;
				return windows;
			}));
		}

		[Fact]
		public void SettingsApplyStoresAndRestylesAndCancelKeeps()
		{
			mProgram.Ui(() => {
				// The font and colour are put straight into the dialog's private fields, which
				// skips the picker dialogs.
				Font font = new Font(FontFamily.GenericSerif, 13);
				SettingsWindow settings = new SettingsWindow();
				settings.Show();
				typeof(SettingsWindow).GetField("mTextFont", System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.NonPublic).SetValue(settings, font);
				typeof(SettingsWindow).GetField("mTextColor", System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.NonPublic).SetValue(settings, Color.Blue);
				((CheckBox)ProgramFixture.Find(settings, "mStyledTextCheckBox")).Checked = true;
				((CheckBox)ProgramFixture.Find(settings, "mConfirmFlashCheckBox")).Checked = false;
				ProgramFixture.Find(settings, "mWorkingDirectoryTextBox").Text = mProgram.Folder;
				((Button)ProgramFixture.Find(settings, "mApplyButton")).PerformClick();
				settings.Close();
			});

			// The stored directory may end in '/', so it is trimmed before it is compared with the
			// folder.
			Assert.Equal(Path.Combine(mProgram.Folder, ""), SettingsManager.Instance.WorkingDirectory.TrimEnd('/'));
			Assert.False(SettingsManager.Instance.ConfirmFlash);
			Assert.Equal("true", mProgram.SettingsFile.DocumentElement["preferences"]["useStyledTextInCommandBox"].InnerText);
			mProgram.Ui(() => {
				Control field = ProgramFixture.Find(MainWindow.Instance, "mCommandInputField");
				Assert.Equal(13, field.Font.SizeInPoints);
				// Colours are compared as ARGB values because a named colour and an unnamed colour
				// of the same value are not equal.
				Assert.Equal(Color.Blue.ToArgb(), field.ForeColor.ToArgb());
				Assert.Equal(13, ProgramFixture.Find(mProgram.Window("Syslog"), "mTextBox").Font.SizeInPoints);

				SettingsWindow cancelled = new SettingsWindow();
				cancelled.Show();
				((CheckBox)ProgramFixture.Find(cancelled, "mStyledTextCheckBox")).Checked = false;
				((Button)ProgramFixture.Find(cancelled, "mCancelButton")).PerformClick();
			});
			// Cancel drops the unchecked box, so the setting applied above is still true.
			Assert.True(SettingsManager.Instance.UseStyledTextInCommandBox);
		}

		/// <summary>
		/// OK on a mapping dialog whose extension is taken shows the message and keeps the dialog open.
		/// </summary>
		private void AssertRefused(Form dialog)
		{
			mProgram.UiBegin(() => ((Button)ProgramFixture.Find(dialog, "mOKButton")).PerformClick());
			mProgram.Click(mProgram.WaitForForm("MessageBoxForm"), "OK");
			// A refused OK must leave the dialog shown; it is then closed by hand so it does not
			// stay open.
			Assert.True(mProgram.Ui(() => dialog.Visible));
			mProgram.Ui(() => dialog.Close());
		}

		[Fact]
		public void MappingsAreAddedRefusedEditedAndDeleted()
		{
			SettingsWindow settings = mProgram.Ui(() => { SettingsWindow window = new SettingsWindow(); window.Show(); return window; });
			ListBox list = (ListBox)mProgram.Ui(() => ProgramFixture.Find(settings, "mDragAndDropListBox"));

			Form dialog = mProgram.Ui(() => {
				DragAndDropEditDialog edit = new DragAndDropEditDialog();
				// The extension is typed with a leading dot, but the lookup below uses "hex", so
				// the dot is removed when the mapping is stored.
				ProgramFixture.Find(edit, "mExtensionTextBox").Text = ".hex";
				ProgramFixture.Find(edit, "mCommandTextBox").Text = "loadhex";
				edit.Show();
				return (Form)edit;
			});
			mProgram.Click(dialog, "OK");
			mProgram.Sync();
			DragAndDropContainer mapping = DragAndDropManager.Instance.GetMappingForExtension("hex");
			Assert.Equal("loadhex", mapping.Command);
			// The list's items are copied on the UI side, then searched here for the new mapping.
			Assert.Contains(mapping, mProgram.Ui(() => new ArrayList(list.Items)).ToArray());

			// A taken extension is refused with a message, and the dialog stays open.
			Form again = mProgram.Ui(() => {
				DragAndDropEditDialog edit = new DragAndDropEditDialog();
				// Typing the same extension without the dot is still seen as taken.
				ProgramFixture.Find(edit, "mExtensionTextBox").Text = "hex";
				edit.Show();
				return (Form)edit;
			});
			AssertRefused(again);

			// Editing a mapping without changing its extension is allowed; only its command
			// changes.
			Form edited = mProgram.Ui(() => { DragAndDropEditDialog edit = new DragAndDropEditDialog(mapping); edit.Show(); return (Form)edit; });
			mProgram.Ui(() => ProgramFixture.Find(edited, "mCommandTextBox").Text = "burnhex");
			mProgram.Click(edited, "OK");
			mProgram.Sync();
			Assert.Contains("<command>burnhex</command>", mProgram.SettingsFile.OuterXml);

			// Editing another mapping to the taken extension is refused the same way.
			DragAndDropContainer other = new DragAndDropContainer("bin", "loadbin");
			Form taken = mProgram.Ui(() => {
				DragAndDropManager.Instance.AddMapping(other);
				DragAndDropEditDialog edit = new DragAndDropEditDialog(other);
				ProgramFixture.Find(edit, "mExtensionTextBox").Text = ".hex";
				edit.Show();
				return (Form)edit;
			});
			AssertRefused(taken);
			// The refused edit left the other mapping's extension unchanged.
			Assert.Equal("bin", other.Extension);
			// Removed so that later tests do not find a "bin" mapping.
			mProgram.Ui(() => DragAndDropManager.Instance.RemoveMapping(other));

			mProgram.Ui(() => {
				((TabControl)ProgramFixture.Find(settings, "mTabControl")).SelectedIndex = 1;
				list.SelectedItem = mapping;
				((Button)ProgramFixture.Find(settings, "mDeleteButton")).PerformClick();
				settings.Close();
			});
			// Delete removes the mapping both from the manager and from the saved settings.
			Assert.Null(DragAndDropManager.Instance.GetMappingForExtension("hex"));
			Assert.DoesNotContain("burnhex", mProgram.SettingsFile.OuterXml);
		}

		[Fact]
		public void DroppedFilesRunTheirMapping()
		{
			mProgram.Ui(() => {
				// The png mapping is set to ask for confirmation before it runs.
				DragAndDropManager.Instance.AddMapping(new DragAndDropContainer("log", "loadlog"));
				DragAndDropManager.Instance.AddMapping(new DragAndDropContainer("png", "upload"));
				SettingsManager.Instance.ConfirmUploadImage = true;
			});
			string log = Path.Combine(mProgram.Folder, "dropped.log");

			// The mapped command is sent with the quoted path even though the file was never
			// created. The device does not know "loadlog", so it answers with an unknown command
			// line.
			mProgram.Ui(() => ProgramFixture.Call(MainWindow.Instance, "RunDroppedFile", log));
			// A .txt file has no mapping, so nothing is sent.
			mProgram.Ui(() => ProgramFixture.Call(MainWindow.Instance, "RunDroppedFile", Path.Combine(mProgram.Folder, "nothing.txt")));
			// Answering No to the confirmation below keeps the upload command from being sent.
			mProgram.UiBegin(() => ProgramFixture.Call(MainWindow.Instance, "RunDroppedFile", Path.Combine(mProgram.Folder, "picture.png")));
			mProgram.Click(mProgram.WaitForForm("MessageBoxForm"), "No");
			mProgram.WaitForDevice();

			string syslog = mProgram.TextOf(mProgram.Window("Syslog"));
			Assert.Contains("unknown command: loadlog \"" + log + "\"", syslog);
			Assert.DoesNotContain("nothing.txt", syslog);
			Assert.DoesNotContain("upload", syslog);
		}

		[Fact]
		public void FlashSendsTheCopiedBuildUnlessRefused()
		{
			// The file is 10 bytes, which is the size the device reports below.
			File.WriteAllText(Path.Combine(mProgram.Folder, "danger.sq"), "0123456789");
			mProgram.Ui(() => {
				SettingsManager.Instance.WorkingDirectory = mProgram.Folder;
				SettingsManager.Instance.ConfirmFlash = false;
			});

			mProgram.Ui(() => Item("mFlashMenuItem").PerformClick());
			mProgram.WaitForDevice();
			// The device reports the file under the system temp folder and not the working
			// directory, so the build is copied before it is sent.
			Assert.Contains("flash: C:\\WINDOWS\\Temp\\danger.sq: 10 bytes", mProgram.TextOf(mProgram.Window("Syslog")));

			mProgram.Ui(() => {
				SettingsManager.Instance.ConfirmFlash = true;
				MainWindow.Instance.Controls["mCommandInputField"].Text = "";
			});
			// The windows are cleared first so the check below sees only what the refused flash
			// might have sent.
			DeviceManager.Instance.ExecuteCommand("cls");
			mProgram.UiBegin(() => Item("mFlashMenuItem").PerformClick());
			mProgram.Click(mProgram.WaitForForm("MessageBoxForm"), "No");
			mProgram.WaitForDevice();
			Assert.DoesNotContain("flash:", mProgram.TextOf(mProgram.Window("Syslog")));
		}
	}
}
