using System;
using System.Collections;
using System.Xml;

namespace PritaTra
{
	/// <summary>
	/// One profile: a name, the group (submenu) it is listed in, a build to flash first and the
	/// commands it sends, in order. A locked profile can't be edited.
	/// </summary>
	public class ProfileContainer
	{
		private string mName;
		private string mGroup;
		private string mBuild;
		private ArrayList mCommands;
		private bool mIsLocked;

		public ProfileContainer(bool isLocked)
		{
			mName = String.Empty;
			mGroup = String.Empty;
			mBuild = String.Empty;
			mCommands = new ArrayList();
			mIsLocked = isLocked;
		}

		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		public string Group
		{
			get { return mGroup; }
			set { mGroup = value; }
		}

		/// <summary>
		/// Path of a .sq, .zip or .jar build, or empty.
		/// </summary>
		public string Build
		{
			get { return mBuild; }
			set { mBuild = value; }
		}

		/// <summary>
		/// The live list of command strings.
		/// </summary>
		public ArrayList Commands
		{
			get { return mCommands; }
		}

		public bool IsLocked
		{
			get { return mIsLocked; }
		}

		public void AddCommand(string command)
		{
			mCommands.Add(command);
		}

		public void RestoreFromXml(XmlNode node)
		{
			mName = Utilities.XmlReadString(node, "name");
			mGroup = Utilities.XmlReadString(node, "group");
			mBuild = Utilities.XmlReadString(node, "build");
			mCommands.Clear();
			XmlNode commandsNode = node["commands"];
			if (commandsNode != null)
			{
				for (XmlNode child = commandsNode.FirstChild; child != null; child = child.NextSibling)
					mCommands.Add(child.InnerText);
			}
		}

		public void SaveToXml(XmlElement element)
		{
			Utilities.XmlWriteString(element, "name", mName);
			Utilities.XmlWriteString(element, "group", mGroup);
			Utilities.XmlWriteString(element, "build", mBuild);
			XmlElement commandsNode = element.OwnerDocument.CreateElement("commands");
			element.AppendChild(commandsNode);
			foreach (string command in mCommands)
				Utilities.XmlWriteString(commandsNode, SettingsManager.kCommandTag, command);
		}

		/// <summary>
		/// The name, marked " *" when locked.
		/// </summary>
		public override string ToString()
		{
			return mIsLocked ? mName + " *" : mName;
		}
	}
}
