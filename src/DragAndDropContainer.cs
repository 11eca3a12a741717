/*
 * Holds one drag-and-drop rule: a file extension, the command tied to it, and an enabled flag. The
 * rule can be read from and written to XML attributes through Utilities.
 */
using System.Xml;

namespace PritaTra
{
	public class DragAndDropContainer
	{
		private bool mEnabled;
		private string mExtension;
		private string mCommand;

		public DragAndDropContainer()
		{
			mEnabled = true;
			mExtension = "";
			mCommand = "";
		}

		public DragAndDropContainer(string extension, string command) : this()
		{
			mEnabled = true;
			Extension = extension;
			mCommand = command;
		}

		public bool Enabled
		{
			get	{ return mEnabled; }
			set { mEnabled = value; }
		}

		public string Extension
		{
			get { return mExtension; }
			set {
				mExtension = value;
				// ".txt" is stored as "txt", and ToString adds the dot back. Null and empty values
				// are stored as given.
				if (!string.IsNullOrEmpty(mExtension) && mExtension[0] == '.') {
					mExtension = mExtension.Substring(1);
				}
			}
		}

		public string Command
		{
			get { return mCommand; }
			set { mCommand = value; }
		}

		public void RestoreFromXml(XmlNode node)
		{
			mEnabled = Utilities.XmlReadBool(node, "enabled");
			// Assigns the field directly instead of going through Extension, so a leading dot read
			// from XML is kept.
			mExtension = Utilities.XmlReadString(node, "extension");
			mCommand = Utilities.XmlReadString(node, "command");
		}

		public void SaveToXml(XmlElement element)
		{
			Utilities.XmlWriteBool(element, "enabled", mEnabled);
			Utilities.XmlWriteString(element, "extension", mExtension);
			Utilities.XmlWriteString(element, "command", mCommand);
		}

		public override string ToString()
		{
			string extension = "." + mExtension;

			return (extension + " - " + this.Command);
		}
	}
}
