/*
 * Checks the main window by driving the running program through the shared fixture. The tests
 * cover startup lines reaching their channel windows, the command field sending, recalling and
 * clearing, a piped command getting its own window, and the status bar following the device link.
 * All tests in the "Program" collection share one program instance, so windows cleared or history
 * left by one test are seen by the next. Each test sends to the device, waits for it, and only
 * then reads the window text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace PritaTra.Tests
{
	/// <summary>
	/// xUnit runs tests of one collection one at a time and hands them the same fixture instance,
	/// which this shared program needs.
	/// </summary>
	[Collection("Program")]
	public class MainWindowTests
	{
		private readonly ProgramFixture mProgram;

		public MainWindowTests(ProgramFixture program)
		{
			mProgram = program;
		}

		[Fact]
		public void StartOpensTheDefaultWindowsAndRoutesStartupLinesByChannel()
		{
			// Other tests clear the windows, so the link is started again to send the startup block.
			DeviceManager.Instance.ExecuteCommand("cls");
			mProgram.WaitForDevice();
			// Shutting down and starting again re-creates the link, so the device sends its
			// startup block again into the emptied windows.
			DeviceManager.Instance.Shutdown();
			DeviceManager.Instance.Start();
			mProgram.WaitForDevice();

			Assert.Equal("Device online", mProgram.Ui(() => MainWindow.Instance.Controls["mStatusBar"].Text));
			string syslog = mProgram.TextOf(mProgram.Window("Syslog"));
			string netlog = mProgram.TextOf(mProgram.Window("Netlog"));
			string radio = mProgram.TextOf(mProgram.Window("Radio Log"));

			// Each pair of asserts checks that a line reaches its own window and is missing from
			// another, which shows routing by channel and not a copy to every window.
			Assert.Contains("syslog: device booted", syslog);
			Assert.DoesNotContain("netlog: link up", syslog);
			Assert.Contains("netlog: link up", netlog);
			Assert.DoesNotContain("radio: signal acquired", netlog);
			Assert.Contains("radio: signal acquired", radio);
			Assert.DoesNotContain("syslog: device booted", radio);
		}

		[Fact]
		public void CommandLineSendsCommandsKeepsHistoryAndClears()
		{
			mProgram.Type("gc");
			// One typed line carries two commands joined by "++", and the asserts below expect
			// output from both.
			mProgram.Type("++heap-info++obj-info 0x1");
			// An empty line is also typed; the last assert checks that it is not sent as a blank
			// unknown command.
			mProgram.Type("");
			mProgram.WaitForDevice();
			string syslog = mProgram.TextOf(mProgram.Window("Syslog"));
			Assert.Contains("gc: collected 12 objects", syslog);
			Assert.Contains("objects: 412 total", syslog);
			Assert.Contains("object 0x00a01000", syslog);
			Assert.DoesNotContain("unknown command: \n", syslog);

			// Up recalls the newest command first, Down goes back towards it.
			mProgram.Ui(() => {
				TextBox field = (TextBox)ProgramFixture.Find(MainWindow.Instance, "mCommandInputField");
				ProgramFixture.Call(field, "OnKeyDown", new KeyEventArgs(Keys.Up));
				Assert.Equal("++heap-info++obj-info 0x1", field.Text);
				ProgramFixture.Call(field, "OnKeyDown", new KeyEventArgs(Keys.Up));
				Assert.Equal("gc", field.Text);
				ProgramFixture.Call(field, "OnKeyDown", new KeyEventArgs(Keys.Down));
				Assert.Equal("++heap-info++obj-info 0x1", field.Text);
			});
			// The settings file keeps history newest first, the same order that Up recalls.
			XmlNode history = mProgram.SettingsFile.DocumentElement["commandHistory"];
			Assert.Equal("++heap-info++obj-info 0x1", history.ChildNodes[0].InnerText);
			Assert.Equal("gc", history.ChildNodes[1].InnerText);

			mProgram.Type("cls");
			mProgram.WaitForDevice();
			// The typed cls empties every window, so Netlog is checked for no text at all.
			Assert.DoesNotContain("gc: collected", mProgram.TextOf(mProgram.Window("Syslog")));
			Assert.Equal("", mProgram.TextOf(mProgram.Window("Netlog")));
		}

		[Fact]
		public void PipedCommandOpensItsOwnWindow()
		{
			// The "> mytasks" suffix sends the output to a window of that name and not to Syslog.
			mProgram.Type("tasks > mytasks");
			mProgram.WaitForDevice();

			OutputWindow pipe = mProgram.Window("mytasks");
			Assert.Contains("Task: 12 10 10 RQ", mProgram.TextOf(pipe));
			Assert.DoesNotContain("Task: 12 10 10 RQ", mProgram.TextOf(mProgram.Window("Syslog")));
			// The piped window has no stored definition, so it disappears once the program ends.
			Assert.Null(OutputWindowsManager.Instance.FindContainerWithWindowName("mytasks"));
			// Closed so that later tests in the shared program do not see it.
			mProgram.Ui(() => pipe.Close());
		}

		[Fact]
		public void StatusFollowsTheLinkAndTheDeviceClearsTheScreen()
		{
			DeviceManager.Instance.Shutdown();
			// The status text changes only after the link does, so it is polled until it matches
			// and not read once.
			ProgramFixture.WaitFor(() => mProgram.Ui(() => MainWindow.Instance.Controls["mStatusBar"].Text) == "Device offline");
			DeviceManager.Instance.Start();
			ProgramFixture.WaitFor(() => mProgram.Ui(() => MainWindow.Instance.Controls["mStatusBar"].Text) == "Device online");

			// The device's own clear-screen callback, not the command field, clears here.
			DeviceManager.Instance.ExecuteCommand("cls");
			mProgram.WaitForDevice();
			Assert.DoesNotContain("radio: signal acquired", mProgram.TextOf(mProgram.Window("Radio Log")));
		}
	}
}
