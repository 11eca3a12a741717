using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace PritaTra.Tests
{
	/// <summary>
	/// Starts the program once for all tests, as Main does: the main window runs its message loop
	/// on its own thread, with the stand-in device answering from stubs/edll/device.txt and the
	/// settings file in a temporary folder. Tests act on the UI thread through Ui.
	/// </summary>
	public class ProgramFixture : IDisposable
	{
		public readonly string Folder;
		private readonly Thread mUiThread;

		public ProgramFixture()
		{
			Folder = Path.Combine(Path.GetTempPath(), "PritaTra.Tests." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
			Environment.SetEnvironmentVariable("EDLL_SCRIPT", Path.Combine(RepositoryFolder, "stubs", "edll", "device.txt"));

			// A control touched off the UI thread throws, as it does on Windows.
			Control.CheckForIllegalCrossThreadCalls = true;
			ManualResetEvent created = new ManualResetEvent(false);
			mUiThread = new Thread(() => {
				MainWindow window = MainWindow.Instance;
				created.Set();
				Application.Run(window);
			});
			mUiThread.SetApartmentState(ApartmentState.STA);
			// A failing test that leaves a dialog open must not keep the test host alive.
			mUiThread.IsBackground = true;
			mUiThread.Start();
			created.WaitOne();
			WaitFor(() => MainWindow.Instance.IsHandleCreated && DeviceManager.Instance.Online);
		}

		public static string RepositoryFolder
		{
			get
			{
				string folder = AppDomain.CurrentDomain.BaseDirectory;
				while (!Directory.Exists(Path.Combine(folder, "stubs")))
					folder = Path.GetDirectoryName(folder);
				return folder;
			}
		}

		/// <summary>
		/// Settings.xml as it is on disk now.
		/// </summary>
		public XmlDocument SettingsFile
		{
			get
			{
				// The program may be writing the file at this moment; then it is read again. The
				// file is shared for writing, as Mono refuses the program's write to a file that
				// this same process holds open otherwise.
				for (int attempt = 0; ; attempt++)
				{
					try
					{
						XmlDocument document = new XmlDocument();
						using (FileStream file = new FileStream(Path.Combine(Folder, "PritaTra", "Settings.xml"),
							FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
							document.Load(file);
						return document;
					}
					catch (XmlException) when (attempt < 200)
					{
						Thread.Sleep(50);
					}
				}
			}
		}

		/// <summary>
		/// Runs a function on the UI thread and returns its result; a UI thread that does not get
		/// to it in time fails the test instead of hanging it.
		/// </summary>
		public T Ui<T>(Func<T> function)
		{
			if (!MainWindow.Instance.InvokeRequired)
				return function();
			T value = default(T);
			Exception error = null;
			IAsyncResult result = MainWindow.Instance.BeginInvoke((Action)(() => {
				try { value = function(); }
				catch (Exception e) { error = e; }
			}));
			if (!result.AsyncWaitHandle.WaitOne(20000))
				throw new TimeoutException("the UI thread did not answer");
			if (error != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
			return value;
		}

		public void Ui(Action action)
		{
			Ui(() => { action(); return true; });
		}

		/// <summary>
		/// Runs an action that opens a modal dialog, without waiting for it to return.
		/// </summary>
		public void UiBegin(Action action)
		{
			MainWindow.Instance.BeginInvoke(action);
		}

		public OutputWindow Window(string name)
		{
			return Ui(() => {
				foreach (Form child in MainWindow.Instance.MdiChildren)
					if (child is OutputWindow && ((OutputWindow)child).WindowName == name)
						return (OutputWindow)child;
				return null;
			});
		}

		public string TextOf(OutputWindow window)
		{
			return Ui(() => Find(window, "mTextBox").Text);
		}

		public static Control Find(Control parent, string name)
		{
			return parent.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Calls a member that is not public, as the form's own events would.
		/// </summary>
		public static object Call(object target, string method, params object[] args)
		{
			return target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(target, args);
		}

		/// <summary>
		/// Types a command into the main window's command field and presses Return.
		/// </summary>
		public void Type(string command)
		{
			Ui(() => {
				Control field = Find(MainWindow.Instance, "mCommandInputField");
				field.Text = command;
				Call(field, "ProcessDialogKey", Keys.Return);
			});
		}

		/// <summary>
		/// Waits until the device has answered everything sent so far: a marker command is sent
		/// last and its reply awaited in Syslog.
		/// </summary>
		public void WaitForDevice()
		{
			string marker = "marker-" + Guid.NewGuid().ToString("N");
			DeviceManager.Instance.ExecuteCommand(marker);
			WaitFor(() => TextOf(Window("Syslog")).Contains("unknown command: " + marker));
		}

		/// <summary>
		/// Answers an open or save file dialog with a path, as a user types it and presses the button.
		/// </summary>
		public void AnswerFileDialog(string path, string button)
		{
			Form dialog = WaitForForm("DialogForm");
			Ui(() => {
				foreach (Control control in AllControls(dialog))
					if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
						control.Text = path;
			});
			Click(dialog, button);
		}

		public void Sync()
		{
			Ui(() => { });
		}

		/// <summary>
		/// Waits for an open form of the named type, such as a modal dialog or "MessageBoxForm".
		/// </summary>
		public Form WaitForForm(string typeName)
		{
			Form found = null;
			WaitFor(() => (found = Ui(() => {
				foreach (Form form in Application.OpenForms)
					if (form.GetType().Name == typeName && form.Visible)
						return form;
				return null;
			})) != null);
			return found;
		}

		/// <summary>
		/// Clicks the button with this text on an open form, as a user answers a dialog. The click
		/// is not waited for, since it may open a message box of its own; Sync waits for it where
		/// it opens none.
		/// </summary>
		public void Click(Form form, string buttonText)
		{
			Button button = Ui(() => {
				foreach (Control control in AllControls(form))
					if (control is Button && control.Text == buttonText)
						return (Button)control;
				throw new InvalidOperationException("no button " + buttonText);
			});
			// A disabled button ignores the click; a window enables its buttons when a reply has come.
			WaitFor(() => Ui(() => button.CanSelect));
			UiBegin(() => button.PerformClick());
		}

		public static System.Collections.Generic.List<Control> AllControls(Control parent)
		{
			System.Collections.Generic.List<Control> all = new System.Collections.Generic.List<Control>();
			foreach (Control child in parent.Controls)
			{
				all.Add(child);
				all.AddRange(AllControls(child));
			}
			return all;
		}

		public static void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!condition())
			{
				if (DateTime.Now > end)
					throw new TimeoutException("condition not met");
				Thread.Sleep(50);
			}
		}

		public void Dispose()
		{
			Ui(() => MainWindow.Instance.Close());
			mUiThread.Join(10000);
		}
	}

	[CollectionDefinition("Program")]
	public class ProgramCollection : ICollectionFixture<ProgramFixture>
	{
	}
}
