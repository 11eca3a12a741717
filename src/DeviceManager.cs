/*
 * Queues device commands and runs them one at a time, oldest first, on a background thread, and
 * turns the native library's output into lines for each channel. Callers add CommandContainer
 * objects under sCommandLock and pulse it. CommandThread waits on the same lock, takes the oldest
 * command and makes it current. It then either reads a file or string locally or forwards the text
 * to DeviceController. Output arrives through ChatterReceived, which splits it into lines per
 * channel, adds lines from channels 0 and 2 to the current command's response, and raises
 * kCmd_BufferLineReady.
 */
using System;
using System.Collections;
using System.Text;
using System.Threading;
using System.IO;

namespace PritaTra
{
	public class DeviceManager
	{
		private HandleUIHandler mUIOnlineHandler;
		private HandleUIHandler mUIOfflineHandler;
		private HandleUIHandler mUIInitHandler;
		private HandleUIHandler mUIRunHandler;
		private HandleUIHandler mUIShutdownHandler;
		private HandleUIHandler mUIClearScreenHandler;

		private BufferLineReadyHandler mBufferLineReadyHandler;

		/// <summary>
		/// Held in fields so they stay reachable while the manager lives; a delegate handed to
		/// native code and otherwise unreferenced may be collected while the library still calls
		/// it.
		/// </summary>
		private UIDelegate mUIOnlineDelegate;
		private UIDelegate mUIOfflineDelegate;
		private UIDelegate mUIInitDelegate;
		private UIDelegate mUIRunDelegate;
		private UIDelegate mUIShutdownDelegate;
		private UIDelegate mUIClearScreenDelegate;
		private UIDelegate mUIReaderThreadExitedDelegate;
		private ChatterDelegate mChatterReceivedDelegate;

		private DeviceController mCurrentController;
		/// <summary>
		/// Written by the worker and read by ChatterReceived on whatever thread delivers output, so
		/// readers copy it into a local first.
		/// </summary>
		private CommandContainer mCurrentCommandContainer;
		/// <summary>
		/// One builder per channel holds the text received since that channel's last newline.
		/// </summary>
		private StringBuilder[] mChannelStringBuilders;
		private bool mDeviceOnline;

		// Command execution management
		private ArrayList mCommandsToExecute;
		private bool mRunning;
		private Thread mCommandThread;

		/// <summary>
		/// Creation and reads both happen under sCommandLock.
		/// </summary>
		static volatile DeviceManager sInstance = null;
		static object sCommandLock = new object();

		public static DeviceManager Instance
		{
		
			get
			{
				lock (sCommandLock) {
					if (sInstance == null) {
						sInstance = new DeviceManager();
					}
						
					return sInstance;
				}
			}
		}

		public void Start()
		{
			lock (sCommandLock) {
				// An early return keeps a second Start from creating a second worker or restarting
				// the controller.
				if (mRunning == true) {
					return;
				}
				
				mRunning = true;
				mCommandThread = new Thread(new ThreadStart(CommandThread));
				mCommandThread.Name = "DeviceManager";
				mCommandThread.Start();
				mCurrentController.Start();
				if (SettingsManager.Instance.EnableNetLogOnStartup) {
					// ExecuteCommand takes sCommandLock again on this thread, which is allowed
					// because Monitor locks are reentrant.
					ExecuteCommand("show netlog");
				}
			}
		}

		public void Shutdown()
		{
			lock (sCommandLock) {
				if (mRunning == false) {
					return;
				}

				mRunning = false;
				// Wakes the worker from Monitor.Wait so it can see mRunning is false and leave its
				// loop.
				Monitor.Pulse(sCommandLock);
			}

			// Joined outside the lock, because the worker has to reacquire sCommandLock to return
			// from Wait; joining while holding it would block both threads.
			mCommandThread.Join();
			// Runs only after the worker has exited, so no command is forwarded after this point.
			mCurrentController.Shutdown();
		}

		public bool Online
		{
			// Set and cleared by the UIOnline and UIOffline callbacks.
			get { return mDeviceOnline; }
		}
		
		public void LoadFile(string path, int channel, OutputWindow pipeWindow)
		{
			// The worker reads the channel up to the first space after "loadlogfile ", and the
			// path after that space.
			string commandstr = "loadlogfile " + channel + " " + path;

			lock (sCommandLock) {
				CommandContainer container = new CommandContainer(commandstr);
				container.PipeWindow = pipeWindow;
				mCommandsToExecute.Add(container);
				Monitor.Pulse(sCommandLock);
			}
		}

		public void LoadString(string text, int channel, OutputWindow pipeWindow)
		{
			// The text goes in Payload rather than in the command string, so it can hold spaces
			// and line breaks.
			string commandstr = "loadstring " + channel;

			lock (sCommandLock) {
				CommandContainer container = new CommandContainer(commandstr);
				container.PipeWindow = pipeWindow;
				container.Payload = text;
				mCommandsToExecute.Add(container);
				Monitor.Pulse(sCommandLock);
			}
		}

		public void ExecuteCommand(string command)
		{
			char[] commandARR;
			Queue commandQUEUE = new Queue();
			Queue indexQUEUE = new Queue();
			string nextcommand;

			// Looking for '++' seperator (i.e. "help trace list++trace stop")
			int lastStart = 0;
			commandARR = command.ToCharArray();
			
			// Splitting happens only when the string begins with "++". For "++a++b" the pairs are
			// found at 0 and 3, the slices are "++a" and "++b", and removing the two leading
			// characters queues "a" and then "b". A string with "++" only in the middle is queued
			// whole.
			if(commandARR.Length > 1 && commandARR[0].Equals('+') && commandARR[1].Equals('+'))
			{
				for(int i = 0; i < commandARR.Length - 1; i++) {
					if ( (commandARR[i].Equals('+')) && (commandARR[i + 1].Equals('+')) ) {
						indexQUEUE.Enqueue(i);
					}
				}
				object[] indexARR = indexQUEUE.ToArray();

				for(int i = 0; i < indexARR.Length; i++) {
					if ( i == indexARR.Length - 1) {
						nextcommand = command.Substring(lastStart, command.Length - lastStart);
					}
					else {
						nextcommand = command.Substring((int)indexARR[i], (int)indexARR[i + 1] - (int)indexARR[i]);
						lastStart = (int)indexARR[i + 1];
					}
					commandQUEUE.Enqueue(nextcommand);
				
				}

				while (commandQUEUE.Count > 0)
				{
					nextcommand = (string)commandQUEUE.Dequeue();
					nextcommand = nextcommand.Remove(0, 2);
					this.ExecuteCommand(new CommandContainer(nextcommand));
				}
			}
				// Execute commands individually
			else
			{
				this.ExecuteCommand(new CommandContainer(command));
			}

		}

		/// <summary>
		/// Only queues the command and returns. The command runs later on the worker, which calls
		/// CommandCompleted when it is done.
		/// </summary>
		public void ExecuteCommand(CommandContainer container)
		{
			DebugLog.Log("DeviceManager.ExecuteCommand is trying to acquire lock...");
			lock (sCommandLock) {
				DebugLog.Log("DeviceManager.ExecuteCommand acquired lock...");
				mCommandsToExecute.Add(container);
				Monitor.Pulse(sCommandLock);
			}
		}

		public event HandleUIHandler kCmd_UIOnline
		{
			add { mUIOnlineHandler += value; }
			remove { mUIOnlineHandler -= value; }
		}

		public event HandleUIHandler kCmd_UIOffline
		{
			add { mUIOfflineHandler += value; }
			remove { mUIOfflineHandler -= value; }
		}

		public event HandleUIHandler kCmd_UIInit
		{
			add { mUIInitHandler += value; }
			remove { mUIInitHandler -= value; }
		}

		public event HandleUIHandler kCmd_UIRun
		{
			add { mUIRunHandler += value; }
			remove { mUIRunHandler -= value; }
		}

		public event HandleUIHandler kCmd_UIShutdown
		{
			add { mUIShutdownHandler += value; }
			remove { mUIShutdownHandler -= value; }
		}

		public event HandleUIHandler kCmd_UIClearScreen
		{
			add { mUIClearScreenHandler += value; }
			remove { mUIClearScreenHandler -= value; }
		}
		
		public event BufferLineReadyHandler kCmd_BufferLineReady
		{
			add { mBufferLineReadyHandler += value; }
			remove { mBufferLineReadyHandler -= value; }
		}

		protected void UIOnline()
		{
			// Set before the handlers run, so they already see Online as true; UIOffline clears it
			// first in the same way.
			mDeviceOnline = true;
			if (mUIOnlineHandler != null) mUIOnlineHandler();
		}

		protected void UIOffline()
		{
			mDeviceOnline = false;
			if (mUIOfflineHandler != null) mUIOfflineHandler();
		}

		protected void UIInit()
		{
			if (mUIInitHandler != null) mUIInitHandler();
		}

		protected void UIRun()
		{
			if (mUIRunHandler != null) mUIRunHandler();
		}

		protected void UIShutdown()
		{
			if (mUIShutdownHandler != null) mUIShutdownHandler();
		}

		protected void UIClearScreen()
		{
			if (mUIClearScreenHandler != null) mUIClearScreenHandler();
		}

		protected void UIReaderThreadExited()
		{
			System.Console.WriteLine("UIReaderThreadExited....");
		}
		
		/// <summary>
		/// Builds lines from chunks that may split a line anywhere. For "ab\r\ncd", "ab" is sent as
		/// a line, the carriage return is dropped, and "cd" waits in the channel's builder for a
		/// later newline.
		/// </summary>
		protected void ChatterReceived(int channel, string chatter)
		{
			if (chatter == null) {
				return;
			}
				
			try {
				// A channel outside 0 to 15 throws here, and the catch below drops the whole
				// chunk.
				StringBuilder builder = mChannelStringBuilders[channel];

				for (int i = 0, length = chatter.Length; i < length; i++ ) {
					if (chatter[i] != '\n' && chatter[i] != '\r') {
						builder.Append(chatter[i]);
					}
					
					if (chatter[i] == '\n') {
						BufferLineContainer blc = new BufferLineContainer(builder.ToString(), channel);
						CommandContainer comdcontainer = mCurrentCommandContainer;
						
						if (comdcontainer != null) {
							// Only lines from channels 0 and 2 become part of the command's
							// response or go to its pipe window.
							if (channel == 0 || channel == 2) {
								comdcontainer.AppendResponse(blc.Line + "\r\n");

								if (comdcontainer.PipeWindow != null) {
									blc.PipeWindow = comdcontainer.PipeWindow;
								}
							}
						}

						// Output to all windows unless suppressed by command.
						if (comdcontainer == null || (comdcontainer.SuppressOutput == false)) {
							if (mBufferLineReadyHandler != null) {
								mBufferLineReadyHandler(blc);
							}
						}
						
						// Clears the builder but keeps its capacity for the next line.
						builder.Length = 0;
					}
				}
			}
			catch (Exception e) {
				System.Console.WriteLine("Exception in DeviceManager.ChatterReceived");
				System.Console.WriteLine(e.ToString());
			}
		}

		private void ReadAndLoadFile(string path, int channel)
		{
			StreamReader reader = null;

			try {
				reader = new StreamReader(path);
				string line = "";

				// The final ReadLine returns null, and null + "\n" is "\n", so one empty line
				// follows the file's content.
				while (line != null) {
					line = reader.ReadLine();
					this.ChatterReceived(channel, line + "\n");
				}
			}
			catch (Exception e) {
				// A file that can't be opened or read is told on its channel, and the command
				// still completes.
				this.ChatterReceived(channel, e.Message + "\n");
			}
			finally {
				if (reader != null) {
					reader.Close();
				}
			}
		}

		private void ReadAndLoadString(string text, int channel)
		{
			StringReader reader = new StringReader(text);
			string line = string.Empty;
			
			while (line != null) {
				line = reader.ReadLine();
				this.ChatterReceived(channel, line + "\n");
			}
		}

		private void CommandThread()
		{
			while (mRunning)
			{
				CommandContainer container = null;

				DebugLog.Log("DeviceManager.CommandThread is trying to acquire 'this' lock...");
				lock (sCommandLock) {
					// The worker waits only while the queue is empty; commands added while it was
					// busy run without a new pulse.
					if (mCommandsToExecute.Count == 0) {
						try {
							DebugLog.Log("DeviceManager.CommandThread waiting on monitor...");
							Monitor.Wait(sCommandLock);
							if (mRunning == false) {
								break;
							}
						}
						catch (Exception ie) {
							System.Console.WriteLine(ie);
						}
					}

					container = (CommandContainer)mCommandsToExecute[0];
					mCommandsToExecute.RemoveAt(0);
				}

				DebugLog.Log("DeviceManager.CommandThread executing command: " + container.Command);
				// Set before the command is dispatched, so output produced while it runs is added
				// to this command.
				mCurrentCommandContainer = container;

				if (container.Command.Equals("test")) {
					DateTime now = DateTime.Now;

					this.ReadAndLoadFile(@"c:\scrollTest.txt", 3);
					System.Console.WriteLine("Elapsed: " + DateTime.Now.Subtract(now).ToString());
					
				}
				else if (container.Command.StartsWith("loadlogfile")) {
					// Expects the layout built by LoadFile: "loadlogfile " is 12 characters, then
					// the channel number, then a space and the path.
					int space = container.Command.IndexOf(' ', 12);
					// For "loadlogfile 3 C:\a b.txt", the space at index 13 ends the channel "3",
					// and the path is everything after it, spaces included.
					int channel = int.Parse(container.Command.Substring(12, space - 12));
					string path = container.Command.Substring(space + 1);

					this.ReadAndLoadFile(path, channel);
				}
				else if (container.Command.StartsWith("loadstring")) {
					// "loadstring " is 11 characters, so the channel number starts at index 11.
					int channel = int.Parse(container.Command.Substring(11));
					
					// If Payload is not a string, nothing is loaded, but the command still
					// completes below.
					if (container.Payload is string) {
						string text = (string)container.Payload;

						this.ReadAndLoadString(text, channel);
					}
				}
				else if (container.Command.Equals("flash") || container.Command.Equals("sys")) {
					// See if we have a new danger.sq file.
					string filename = "danger.sq";
					// The .sq file is tried first, then the .zip.
					string filepath = SettingsManager.Instance.WorkingDirectory + filename;

					if (!File.Exists(filepath)) {
						filename = "danger.zip";
						filepath = SettingsManager.Instance.WorkingDirectory + filename;
					}

					if (File.Exists(filepath)) {
						try {
							this.ChatterReceived(3,
								"Copying danger.sq file to C:\\WINDOWS\\Temp\\" + filename + "...\n");
							File.Copy(filepath, "C:\\WINDOWS\\Temp\\" + filename, true);

							// The path of the copied file is added as an argument. If the copy
							// throws, the command goes to the device unchanged.
							container.Command = container.Command + " C:\\WINDOWS\\Temp\\" + filename;
							this.ChatterReceived(3, container.Command + "\n");
						}
						catch (Exception) {	/* try with original dir */ }
					}

					mCurrentController.DeviceExecuteCommand(container.Command);
				}
				else {
					mCurrentController.DeviceExecuteCommand(container.Command);
				}

				// The command is cleared under the lock, so output arriving later is not added to
				// this command. It is marked complete outside the lock: the windows' handlers wait
				// for the UI thread, which may itself be waiting for the lock to queue a command.
				lock (sCommandLock) {
					container = mCurrentCommandContainer;
					mCurrentCommandContainer = null;
				}
				container.CommandCompleted();
			}
		}

		private DeviceManager()
		{
			mUIOnlineDelegate = new UIDelegate(UIOnline);
			mUIOfflineDelegate = new UIDelegate(UIOffline);
			mUIInitDelegate = new UIDelegate(UIInit);
			mUIRunDelegate = new UIDelegate(UIRun);
			mUIShutdownDelegate = new UIDelegate(UIShutdown);
			mUIClearScreenDelegate = new UIDelegate(UIClearScreen);
			mUIReaderThreadExitedDelegate = new UIDelegate(UIReaderThreadExited);
			mChatterReceivedDelegate = new ChatterDelegate(ChatterReceived);
			// Sixteen builders, so valid channels are 0 to 15.
			mChannelStringBuilders = new StringBuilder[16];

			for (int channel = 0; channel < 16; channel++) {
				mChannelStringBuilders[channel] = new StringBuilder(1024);
			}

			mCommandsToExecute = new ArrayList();
			mDeviceOnline = false;
			
			// Every callback is registered as soon as the manager exists, before Start starts the
			// library.
			mCurrentController = DeviceController.Instance;
			mCurrentController.SetUIInitDelegate(mUIInitDelegate);
			mCurrentController.SetUIOnlineDelegate(mUIOnlineDelegate);
			mCurrentController.SetUIOfflineDelegate(mUIOfflineDelegate);
			mCurrentController.SetUIRunDelegate(mUIRunDelegate);
			mCurrentController.SetUIShutdownDelegate(mUIShutdownDelegate);
			mCurrentController.SetUIClearScreenDelegate(mUIClearScreenDelegate);
			mCurrentController.SetUIReaderThreadExitedDelegate(mUIReaderThreadExitedDelegate);
			mCurrentController.SetUIChatterDelegate(mChatterReceivedDelegate);
		}
	}
}
