using System;
using System.Xml;
using System.Collections;

namespace PritaTra
{
	/// <summary>
	/// Singleton class for managing the command line command history.
	/// </summary>
	public class CommandHistoryManager
	{
	public static CommandHistoryManager Instance
		{
			get
			{
				// The null check sits inside the lock so two threads reaching here together cannot
				// each construct an instance.
				lock(sLock)
				{
					if (sInstance == null)
						sInstance = new CommandHistoryManager();
				}
				return sInstance;
			}
		}

		/// <summary>
		/// Each item in this array list is a string command.
		/// The collection is sorted by age, with newest commands
		/// at index 0.
		/// </summary>
		public ArrayList CommandHistoryList
		{
			// Callers get a read-only wrapper, so every change has to go through
			// AddCommandToHistory and reach the settings file.
			get { return ArrayList.ReadOnly(mCommands); }
		}
		
		/// <summary>
		/// Saves the specified command to the history file, if it is any different
		/// from the most recent command.
		/// </summary>
		/// <param name="command"></param>
		public void AddCommandToHistory(string command)
		{
			// Only a repeat of the newest entry is dropped; a command equal to an older entry is
			// inserted again, so duplicates can appear further down the list.
			if (mCommands.Count == 0 || !mCommands[0].Equals(command))
			{
				// Trimming from the tail before the insert keeps the list at no more than
				// kMaxHistoryCount (60) entries, oldest removed first.
				while (mCommands.Count >= kMaxHistoryCount)
					mCommands.RemoveAt(mCommands.Count - 1);
				mCommands.Insert(0, command);
				OnCommandHistoryChanged();
			}
		}

		/// <summary>
		/// Saves the current value of the mCommands structure to the Settings.xml file.
		/// </summary>
		private void OnCommandHistoryChanged()
		{
			// The whole history node is rebuilt from mCommands on every change, so the settings
			// file always mirrors the in-memory order, newest first.
			XmlElement parent = mSettingsManager.CommandHistoryNode;
			parent.RemoveAll();
			foreach (string command in mCommands)
			{
				XmlElement newItem = parent.OwnerDocument.CreateElement(SettingsManager.kCommandTag);
				newItem.InnerText = command;
				parent.AppendChild(newItem);
			}
			mSettingsManager.FlushSettingsFile();

			if (kCmd_CommandHistoryChanged != null)
				kCmd_CommandHistoryChanged(this, EventArgs.Empty);
		}

		private CommandHistoryManager()
		{
			mCommands = new ArrayList();
			mSettingsManager = SettingsManager.Instance;
			// Child nodes are read in document order, which matches the newest-first order written
			// by OnCommandHistoryChanged.
			XmlNode currentCommand = mSettingsManager.CommandHistoryNode.FirstChild;
			while (currentCommand != null)
			{
				mCommands.Add(currentCommand.InnerText);
				currentCommand = currentCommand.NextSibling;
			}
		}

		public event EventHandler	kCmd_CommandHistoryChanged;
		
		
		
		
		
		
		// Private fields
		private	static volatile CommandHistoryManager	sInstance = null;
		private	static object				sLock = new Object();
		
		private	static readonly int	kMaxHistoryCount = 60;
		
		private	ArrayList		mCommands;		// each command is a string object, sorted from newest to oldest

		// Other references for convenience
		private	SettingsManager		mSettingsManager;		// reference to singleton object
	}
}
