/*
 * Builds a profile through the profiles window and its editor, then runs it from the Profiles menu
 * and deletes it again. The editor adds and removes commands through its own dialog, and the saved
 * profile, the settings file and the menu are each checked. Running the profile is expected to
 * flash its build first and then send its commands in the order listed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PritaTra.Tests
{
	[Collection("Program")]
	public class ProfileTests
	{
		private readonly ProgramFixture mProgram;

		public ProfileTests(ProgramFixture program)
		{
			mProgram = program;
		}

		/// <summary>
		/// Reads the main window's private Profiles menu item so the test can look at its submenus.
		/// </summary>
		private MenuItem ProfilesMenu
		{
			get
			{
				return (MenuItem)typeof(MainWindow).GetField("mProfilesMenuItem", BindingFlags.Instance |
					BindingFlags.NonPublic).GetValue(MainWindow.Instance);
			}
		}

		/// <summary>
		/// Each command goes through its own dialog. The test waits until that dialog is hidden so
		/// the next Add does not start while it is still open.
		/// </summary>
		private void AddCommand(Form editor, string command)
		{
			mProgram.Click(editor, "Add");
			Form dialog = mProgram.WaitForForm("ProfileCustomCommandDialog");
			mProgram.Ui(() => ProgramFixture.Find(dialog, "mCommandTextBox").Text = command);
			mProgram.Click(dialog, "OK");
			ProgramFixture.WaitFor(() => !mProgram.Ui(() => dialog.Visible));
		}

		[Fact]
		public void ProfileMadeInTheWindowRunsFromTheMenu()
		{
			string build = Path.Combine(mProgram.Folder, "build.sq");
			File.WriteAllText(build, "12345");
			// With confirmation off, running the profile flashes without showing a message box.
			mProgram.Ui(() => SettingsManager.Instance.ConfirmFlash = false);

			mProgram.Ui(() => ((MenuItem)typeof(MainWindow).GetField("mManageProfilesMenuItem", BindingFlags.Instance |
				BindingFlags.NonPublic).GetValue(MainWindow.Instance)).PerformClick());
			ProfilesWindow profiles = ProfilesWindow.Instance;
			// The profiles window opens as an MDI child of the main window.
			Assert.True(mProgram.Ui(() => profiles.Visible && profiles.MdiParent == MainWindow.Instance));

			mProgram.Click(profiles, "New");
			Form editor = mProgram.WaitForForm("ProfileEditWindow");
			mProgram.Ui(() => {
				ProgramFixture.Find(editor, "mProfileNameTextBox").Text = "Nightly";
				ProgramFixture.Find(editor, "mGroupTextBox").Text = "Builds";
				ProgramFixture.Find(editor, "mBuildTextBox").Text = build;
			});
			AddCommand(editor, "gc");
			AddCommand(editor, "heap-info");
			AddCommand(editor, "tasks");
			mProgram.Ui(() => {
				ListBox commands = (ListBox)ProgramFixture.Find(editor, "mCommandsListBox");
				// Selects "tasks", the third command, so Remove leaves only "gc" and "heap-info".
				commands.SelectedIndex = 2;
			});
			mProgram.Click(editor, "Remove");
			mProgram.Click(editor, "OK");
			// The profile is saved once OK is handled, so the list is polled.
			ProgramFixture.WaitFor(() => ProfileManager.Instance.ProfileList.Count > 0);

			ProfileContainer profile = (ProfileContainer)ProfileManager.Instance.ProfileList[0];
			Assert.Equal(new object[] { "gc", "heap-info" }, profile.Commands.ToArray());
			Assert.Contains("<name>Nightly</name>", mProgram.SettingsFile.OuterXml);
			Assert.Equal("Nightly", mProgram.Ui(() => ((ListBox)ProgramFixture.Find(profiles, "mProfilesListBox")).Items[0].ToString()));

			// A second profile of the same name is refused.
			ProfileContainer twin = new ProfileContainer(false);
			twin.Name = "Nightly";
			// AddProfile refuses the same name by returning false, not by throwing.
			Assert.False(mProgram.Ui(() => ProfileManager.Instance.AddProfile(twin)));

			MenuItem item = mProgram.Ui(() => {
				// The group submenu sits at index 2 of the Profiles menu. After the delete below
				// the menu has 2 items again, so the group adds one item while the profile exists.
				MenuItem group = ProfilesMenu.MenuItems[2];
				Assert.Equal("Builds", group.Text);
				return group.MenuItems[0];
			});
			Assert.Equal("Nightly", item.Text);
			DeviceManager.Instance.ExecuteCommand("cls");
			mProgram.Ui(() => item.PerformClick());
			mProgram.WaitForDevice();

			string syslog = mProgram.TextOf(mProgram.Window("Syslog"));
			// "12345" is 5 bytes. The indexes must rise from flash to gc to heap info, which shows
			// that the build is flashed before the commands and the commands run in list order.
			int flashed = syslog.IndexOf("flash: " + build + ": 5 bytes");
			int collected = syslog.IndexOf("gc: collected");
			int heap = syslog.IndexOf("objects: 412 total");
			Assert.True(flashed >= 0 && flashed < collected && collected < heap, syslog);

			mProgram.Ui(() => {
				((ListBox)ProgramFixture.Find(profiles, "mProfilesListBox")).SelectedIndex = 0;
				((Button)ProgramFixture.Find(profiles, "mDeleteButton")).PerformClick();
			});
			Assert.Empty(ProfileManager.Instance.ProfileList);
			// Deleting the group's last profile also removes the group's submenu.
			Assert.Equal(2, mProgram.Ui(() => ProfilesMenu.MenuItems.Count));
			mProgram.Ui(() => profiles.Close());
		}
	}
}
