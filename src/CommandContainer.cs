using System;
using System.Text;
using PritaTra;

namespace PritaTra
{
	/// <summary>
	/// Summary description for CommandContainer.
	/// </summary>
	public class CommandContainer
	{
		// events for window controllers
		public event CommandCompletedHandler kCmd_CommandCompleted;

		// instance variables
		private string mCommand;
		private StringBuilder mResponse;
		private OutputWindow mPipeWindow;
		private object mPayload;
		private bool mSuppressOutput;

		public CommandContainer()
		{
			// initialize instance vars
			mCommand = String.Empty;
			mResponse = new StringBuilder();
			mPayload = null;
			mPipeWindow = null;
			mSuppressOutput = false;
		}

		public CommandContainer(string command)
		{
			// initialize instance vars
			mCommand = command;
			mResponse = new StringBuilder();
			mPayload = null;
			mPipeWindow = null;
			mSuppressOutput = false;
			ParseCommand();
		}

		public string Command
		{
			get { return mCommand; }
			set 
			{
				mCommand = value;
				ParseCommand();
			}
		}

		public string Response
		{
			get { return mResponse.ToString(); }
			set 
			{
				mResponse.Length = 0;
				mResponse.Append(value);
			}
		}

		public OutputWindow PipeWindow 
		{
			get { return mPipeWindow; }
			set { mPipeWindow = value; }
		}

		public object Payload
		{
			get { return mPayload; }
			set { mPayload = value; }
		}

		public bool SuppressOutput 
		{
			get { return mSuppressOutput; }
			set { mSuppressOutput = value; }
		}

		public void AppendResponse(string response)
		{
			mResponse.Append(response);
		}

		public void CommandCompleted()
		{
			if (kCmd_CommandCompleted != null) 
			{
				kCmd_CommandCompleted(this);
			}
		}

		private void ParseCommand()
		{
			if (null == mCommand)
				return;
			// A command ending in "> name" is split: the text before the last '>' becomes the
			// command, and its output goes to a new pipe window.
			int gtPos = mCommand.LastIndexOf(">");
			// A '>' at position 0 is not treated as a pipe.
			if(gtPos > 0)
			{
				string strCommand = mCommand.Substring(0,gtPos);
				// Skips the '>' and the spaces after it, so "ls > out" and "ls >out" both give
				// "out"; nothing after that gives a null name.
				string strFilename = mCommand.Substring(gtPos + 1).TrimStart(' ');
				if (strFilename.Length == 0)
					strFilename = null;

				// The pipe suffix is stripped, so a second ParseCommand on the same text won't
				// open another window.
				mCommand = strCommand;
				mPipeWindow = MainWindow.Instance.CreatePipeWindow(strFilename);
			}
		}

	}

}
