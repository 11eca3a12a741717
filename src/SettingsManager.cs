/*
 * Holds the whole settings file as one XmlDocument. The private constructor loads it, or starts a
 * new one with a "settings" root. Sections are child elements of that root, created on first
 * request by GetNode, and preferences live under one of them. Each setter removes the old element
 * and writes the new value, then OnSettingChanged saves the whole document before raising the
 * event. Each getter falls back to a default when its element is missing. Other managers edit
 * their section nodes directly and call FlushSettingsFile themselves.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace PritaTra
{
	/// <summary>
	/// Singleton that keeps the program's settings in Settings.xml, in the PritaTra folder of the
	/// per-user application data folder. Every preference set is written to the file at once and
	/// raises kCmd_SettingsChanged with the id of that preference.
	/// </summary>
	public class SettingsManager
	{
		// tags used by the managers that keep their lists in this file
		public const string kCommandTag = "command";
		public const string kMappingTag = "mapping";
		public const string kOutputWindowTag = "outputWindow";
		public const string kNameTag = "name";
		public const string kWindowIDTag = "windowID";
		public const string kDisplayNonMatchingFilteredTextTag = "displayNonMatchingFilteredText";

		// ids carried by SettingsChangedEventArgs
		public const int kTextColorSetting = 0;
		public const int kBackgroundColorSetting = 1;
		public const int kTextFontSetting = 2;
		public const int kWorkingDirectorySetting = 3;
		public const int kConfirmFlashSetting = 4;
		public const int kConfirmUploadImageSetting = 5;
		public const int kUseStyledTextInCommandBoxSetting = 6;
		public const int kEnableNetLogOnStartupSetting = 7;
		/// <summary>
		/// All four window-location preferences share this id, so a listener can't tell which
		/// window moved.
		/// </summary>
		public const int kWindowLocationSetting = 8;

		private const string kRootTag = "settings";
		private const string kPreferencesTag = "preferences";

		// singleton object
		private static volatile SettingsManager sInstance = null;
		/// <summary>
		/// Guards the creation of the instance; the lock is taken on every read of Instance.
		/// </summary>
		private static object sLock = new object();

		// events for window controllers
		public event EventHandler kCmd_SettingsChanged;

		// instance variables
		private string mSettingsFilePath;
		/// <summary>
		/// The only in-memory copy of the file. The section nodes handed out are live elements of
		/// it, so edits made through them are saved by the next flush.
		/// </summary>
		private XmlDocument mDocument;

		public static SettingsManager Instance
		{
			get
			{
				lock(sLock)
				{
					// Creating the instance inside the lock ensures the file is loaded only once.
					if (null == sInstance)
						sInstance = new SettingsManager();
				}
				return sInstance;
			}
		}

		#region Nodes
		public XmlElement CommandHistoryNode
		{
			get { return GetNode("commandHistory"); }
		}

		public XmlElement DragAndDropNode
		{
			get { return GetNode("dragAndDrop"); }
		}

		public XmlElement OutputWindowsNode
		{
			get { return GetNode("outputWindows"); }
		}

		public XmlElement ProfilesNode
		{
			get { return GetNode("profiles"); }
		}
		#endregion

		#region Preferences
		public Color TextColor
		{
			// With no stored element, the text color is black.
			get { return HasPreference("textColor") ? Utilities.XmlReadColor(Preferences, "textColor") : Color.Black; }
			set { RemovePreference("textColor"); Utilities.XmlWriteColor(Preferences, "textColor", value); OnSettingChanged(kTextColorSetting); }
		}

		public Color BackgroundColor
		{
			get { return HasPreference("backgroundColor") ? Utilities.XmlReadColor(Preferences, "backgroundColor") : Color.White; }
			set { RemovePreference("backgroundColor"); Utilities.XmlWriteColor(Preferences, "backgroundColor", value); OnSettingChanged(kBackgroundColorSetting); }
		}

		public Font TextFont
		{
			get
			{
				// Returns null when no font is stored, in which case a new 9-point generic
				// monospace font is built on each read.
				Font font = Utilities.XmlReadFont(Preferences, "textFont");
				return (font != null) ? font : new Font(FontFamily.GenericMonospace, 9);
			}
			set { RemovePreference("textFont"); Utilities.XmlWriteFont(Preferences, "textFont", value); OnSettingChanged(kTextFontSetting); }
		}

		/// <summary>
		/// Always ends with a directory separator, since file names are appended straight to it.
		/// The current directory until one is set.
		/// </summary>
		public string WorkingDirectory
		{
			get
			{
				// Example: a stored "D:\out" comes back as "D:\out\". An empty value falls back to
				// the current directory, which gets the same trailing separator.
				string directory = Utilities.XmlReadString(Preferences, "workingDirectory");
				if (directory.Length == 0)
					directory = Directory.GetCurrentDirectory();
				if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString()))
					directory = directory + Path.DirectorySeparatorChar;
				return directory;
			}
			// The value is stored as given; the getter adds the separator on read.
			set { RemovePreference("workingDirectory"); Utilities.XmlWriteString(Preferences, "workingDirectory", value); OnSettingChanged(kWorkingDirectorySetting); }
		}

		public bool ConfirmFlash
		{
			// With no stored element the answer is true, so confirmation is on by default.
			get { return ReadBool("confirmFlash", true); }
			set { WriteBool("confirmFlash", value, kConfirmFlashSetting); }
		}

		public bool ConfirmUploadImage
		{
			get { return ReadBool("confirmUploadImage", true); }
			set { WriteBool("confirmUploadImage", value, kConfirmUploadImageSetting); }
		}

		public bool UseStyledTextInCommandBox
		{
			get { return ReadBool("useStyledTextInCommandBox", false); }
			set { WriteBool("useStyledTextInCommandBox", value, kUseStyledTextInCommandBoxSetting); }
		}

		public bool EnableNetLogOnStartup
		{
			get { return ReadBool("enableNetLogOnStartup", false); }
			set { WriteBool("enableNetLogOnStartup", value, kEnableNetLogOnStartupSetting); }
		}

		public Point SettingsWindowLocation
		{
			get { return ReadLocation("settingsWindowLocation"); }
			set { WriteLocation("settingsWindowLocation", value); }
		}

		public Point FilterEditWindowLocation
		{
			get { return ReadLocation("filterEditWindowLocation"); }
			set { WriteLocation("filterEditWindowLocation", value); }
		}

		public Point ProfileEditWindowLocation
		{
			get { return ReadLocation("profileEditWindowLocation"); }
			set { WriteLocation("profileEditWindowLocation", value); }
		}

		public Point ProfileWindowLocation
		{
			get { return ReadLocation("profileWindowLocation"); }
			set { WriteLocation("profileWindowLocation", value); }
		}
		#endregion

		/// <summary>
		/// Writes the whole settings document to Settings.xml.
		/// </summary>
		public void FlushSettingsFile()
		{
			// A save error is printed to the console and swallowed, so callers aren't told that
			// the file was not written.
			lock(mDocument)
			{
				try
				{
					// Creates the PritaTra folder the first time anything is saved.
					Directory.CreateDirectory(Path.GetDirectoryName(mSettingsFilePath));
					mDocument.Save(mSettingsFilePath);
				}
				catch (Exception e)
				{
					Console.WriteLine("SettingsManager.FlushSettingsFile caught exception: " + e.ToString());
				}
			}
		}

		private XmlElement Preferences
		{
			get { return GetNode(kPreferencesTag); }
		}

		/// <summary>
		/// Returns the child of the root element with this tag, created when absent.
		/// </summary>
		private XmlElement GetNode(string tag)
		{
			lock(mDocument)
			{
				// The indexer returns the first child element with that name, so a duplicate
				// section is never seen.
				XmlElement node = mDocument.DocumentElement[tag];
				if (node == null)
				{
					node = mDocument.CreateElement(tag);
					mDocument.DocumentElement.AppendChild(node);
				}
				return node;
			}
		}

		private bool HasPreference(string tag)
		{
			return Preferences[tag] != null;
		}

		/// <summary>
		/// Removes the stored value of a preference, so that the new one can be written in its place.
		/// </summary>
		private void RemovePreference(string tag)
		{
			XmlElement old = Preferences[tag];
			if (old != null)
				Preferences.RemoveChild(old);
		}

		private bool ReadBool(string tag, bool defaultValue)
		{
			return HasPreference(tag) ? Utilities.XmlReadBool(Preferences, tag) : defaultValue;
		}

		private void WriteBool(string tag, bool value, int setting)
		{
			RemovePreference(tag);
			Utilities.XmlWriteBool(Preferences, tag, value);
			OnSettingChanged(setting);
		}

		private Point ReadLocation(string tag)
		{
			// "40,60" gives (40,60). Any value that doesn't split into exactly two parts gives
			// (100,100). Int32.Parse throws on non-numeric parts such as "a,b".
			string[] parts = Utilities.XmlReadString(Preferences, tag).Split(',');
			if (parts.Length != 2)
				return new Point(100, 100);
			return new Point(Int32.Parse(parts[0]), Int32.Parse(parts[1]));
		}

		private void WriteLocation(string tag, Point value)
		{
			RemovePreference(tag);
			Utilities.XmlWriteString(Preferences, tag, value.X + "," + value.Y);
			OnSettingChanged(kWindowLocationSetting);
		}

		private void OnSettingChanged(int setting)
		{
			// Saving first means listeners run only after the new value is already in the file.
			FlushSettingsFile();
			if (kCmd_SettingsChanged != null)
				kCmd_SettingsChanged(this, new SettingsChangedEventArgs(setting));
		}

		private SettingsManager()
		{
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PritaTra");
			mSettingsFilePath = Path.Combine(folder, "Settings.xml");
			mDocument = new XmlDocument();
			try
			{
				// Load throws when the file is missing or isn't well-formed XML.
				mDocument.Load(mSettingsFilePath);
			}
			catch (Exception)
			{
				// absent or unreadable: start from a fresh document with the defaults
				mDocument = new XmlDocument();
			}

			// A document whose root has another name is also replaced, so its contents are
			// overwritten at the next flush.
			if (mDocument.DocumentElement == null || mDocument.DocumentElement.Name != kRootTag)
			{
				mDocument = new XmlDocument();
				mDocument.AppendChild(mDocument.CreateElement(kRootTag));
			}
		}
	}
}
