/*
 * Holds one output-window filter: a text test, a channel test, display styles and XML load and
 * save. MatchesWithBufferContainer runs the pattern test and then the channel test, each only when
 * switched on. A line passes only if every active test passes, so with both off every line passes.
 * The Enabled flag is not consulted there. RestoreFromXml reads the layout that SaveToXml writes,
 * and also accepts older inverted key names.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Text.RegularExpressions;
using PritaTra;

namespace PritaTra
{
	/// <summary>
	/// Summary description for FilterContainer.
	/// </summary>
	public class FilterContainer
	{
		// instance vars
		private string mName;

		// filter on pattern
		private bool mMatchAgainstPattern;
		private string mPattern;
		private bool mPatternIsRegEx;

		// filter on channel
		private bool mMatchAgainstChannel;
		private bool[] mChannels;

		// text styles
		private bool mUseCustomColors;
		private bool mDisplayText;
		private Color mTextColor;
		private Color mTextBackgroundColor;
		private Font mTextFont;
		private bool mEnabled;

		/// <summary>
		/// Default constructor
		/// </summary>
		public FilterContainer()
		{
			/* initialize instance vars */
			mName = String.Empty;

			// filter by pattern
			mMatchAgainstPattern = false;
			mPattern = String.Empty;
			// New filters treat the pattern as a regular expression by default.
			mPatternIsRegEx = true;
			// filter by channel
			mMatchAgainstChannel = false;
			// Sixteen flags indexed by channel number, 0 to 15. Channels hands out this array
			// itself, so callers set flags in place.
			mChannels = new bool[16];
			
			/* text styles */
			mUseCustomColors = false;
			mDisplayText = true;
			// Style defaults are copied from the settings when the filter is constructed, not
			// looked up later.
			mTextColor = SettingsManager.Instance.TextColor;
			mTextFont = SettingsManager.Instance.TextFont;
			mTextBackgroundColor = SettingsManager.Instance.BackgroundColor;

			mEnabled = true;
		}

		public override string ToString()
		{
			return mName;
		}

		/// <summary>
		/// Determines if the BufferLineContainer matches this filter.
		/// </summary>
		/// <param name="container">The BufferLineContainer to test.</param>
		/// <returns>True if the specified container passes the filtering criterea.  Otherwise false.</returns>
		public bool MatchesWithBufferContainer(BufferLineContainer container)
		{
			if (mMatchAgainstPattern)
			{
				if (mPatternIsRegEx)
				{
					// The regex is rebuilt on every call and ignores case. The plain-text branch
					// below is case-sensitive.
					Regex regexPattern = new Regex(mPattern,RegexOptions.IgnoreCase);
					Match m = regexPattern.Match(container.Line);
					if (!m.Success)
					{
						return false;
					}
				}
				else
				{
					// An empty pattern matches any line, because IndexOf of an empty string
					// returns 0.
					if (container.Line.IndexOf(mPattern) == -1)
						return false;
				}
			}

			if (mMatchAgainstChannel)
			{
				// A channel outside 0 to 15 always fails. For example, channel 16 exceeds
				// mChannels.Length - 1 = 15.
				if (container.Channel > mChannels.Length - 1 || container.Channel < 0)
					return false;

				if (mChannels[container.Channel] == false)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Restore internal state using an XmlNode
		/// </summary>
		/// <param name="node">XmlNode to restore from</param>
		public void RestoreFromXml(XmlNode node)
		{
			mEnabled = Utilities.XmlReadBool(node,"enabled");

			// Name first
			mName = Utilities.XmlReadString(node,"name");

			// some of these fields are renamed
			if (node["matchAllPatterns"] != null) 
				mMatchAgainstPattern = !(Utilities.XmlReadBool(node,"matchAllPatterns"));
			else
				mMatchAgainstPattern = Utilities.XmlReadBool(node,"matchAgainstPattern");

			mPattern = Utilities.XmlReadString(node,"pattern");
			mPatternIsRegEx = Utilities.XmlReadBool(node,"regex");

			// Older files store matchAllChannels, and earlier matchAllPatterns, with the opposite
			// sense: true there means no test, so the value is negated.
			if (node["matchAllChannels"] != null)
				mMatchAgainstChannel = !(Utilities.XmlReadBool(node,"matchAllChannels"));
			else
				mMatchAgainstChannel = Utilities.XmlReadBool(node,"matchAgainstChannel");

			// Parse channels
			XmlNode channelsNode = node["channels"];
			// A channel element with no id or an out-of-range id is skipped. Channels not listed
			// keep their current flags, which are false after construction.
			if (channelsNode != null) 
			{
				for (XmlNode child = channelsNode.FirstChild; child != null; child = child.NextSibling) 
				{
					XmlAttribute idAttr = (XmlAttribute) child.Attributes.GetNamedItem("id");
					int id = (idAttr != null) ? XmlConvert.ToInt32(idAttr.Value) : -1;
					if (id >= 0 && id < mChannels.Length) 
					{
						mChannels[id] = XmlConvert.ToBoolean(child.InnerText);
					}
				}
			}

			mDisplayText = Utilities.XmlReadBool(node,"displayText");
			mTextColor = Utilities.XmlReadColor(node,"textColor");
			mTextFont = Utilities.XmlReadFont(node,"textFont");
			mTextBackgroundColor = Utilities.XmlReadColor(node,"textBackgroundColor");

			// Read only when present, so files without this key leave the flag unchanged.
			if (node["useCustomColors"] != null)
				mUseCustomColors = Utilities.XmlReadBool(node,"useCustomColors");
		}

		/// <summary>
		/// Save instance state into XmlNode collection
		/// </summary>
		/// <param name="element">XmlElement to add to</param>
		public void SaveToXml(XmlElement element)
		{
			Utilities.XmlWriteBool(element,"enabled",mEnabled);
			Utilities.XmlWriteString(element,"name",mName);
			Utilities.XmlWriteBool(element,"matchAgainstPattern",mMatchAgainstPattern);
			Utilities.XmlWriteString(element,"pattern",mPattern);
			Utilities.XmlWriteBool(element,"regex",mPatternIsRegEx);
			Utilities.XmlWriteBool(element,"matchAgainstChannel",mMatchAgainstChannel);

			// write channels data
			XmlElement channelsNode = element.OwnerDocument.CreateElement("channels");
			element.AppendChild(channelsNode);
			// Only set channels are written, each as "true" with its id. Channels 0 and 4 set
			// would give two elements.
			for (int i = 0; i < mChannels.Length; ++i) 
			{
				if (mChannels[i]) 
				{
					XmlElement child = channelsNode.OwnerDocument.CreateElement("channel");
					child.InnerText = XmlConvert.ToString(mChannels[i]);
					child.SetAttribute("id", i.ToString());
					channelsNode.AppendChild(child);
				}
			}

			Utilities.XmlWriteBool(element,"useCustomColors",mUseCustomColors);
			Utilities.XmlWriteBool(element,"displayText",mDisplayText);
			Utilities.XmlWriteColor(element,"textColor",mTextColor);
			Utilities.XmlWriteFont(element,"textFont",mTextFont);
			Utilities.XmlWriteColor(element,"textBackgroundColor",mTextBackgroundColor);
		}

		public string Name
		{
			get { return mName; }
			set { mName = value; }
		}

		public bool MatchAgainstPattern
		{
			get { return mMatchAgainstPattern; }
			set
			{
				mMatchAgainstPattern = value;
			}
		}

		public string Pattern
		{
			get { return mPattern; }
			set { mPattern = value; }
		}

		public bool PatternIsRegEx
		{
			get { return mPatternIsRegEx; }
			set { mPatternIsRegEx = value; }
		}

		public bool MatchAgainstChannel
		{
			get { return mMatchAgainstChannel; }
			set { mMatchAgainstChannel = value; }
		}

		public bool[] Channels
		{
			get { return mChannels; }
		}

		public bool UseCustomColors
		{
			get { return mUseCustomColors; }
			set { mUseCustomColors = value; }
		}

		public bool DisplayText
		{
			get { return mDisplayText; }
			set { mDisplayText = value; }
		}

		public Color TextColor
		{
			get { return mTextColor; }
			set { mTextColor = value; }
		}

		public Font TextFont
		{
			get { return mTextFont; }
			set { mTextFont = value; }
		}

		public Color TextBackgroundColor
		{
			get { return mTextBackgroundColor; }
			set { mTextBackgroundColor = value; }
		}

		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		/// <summary>
		/// Out-of-range channels return false instead of throwing.
		/// </summary>
		public bool IsChannelChecked(int channel) 
		{
			if (channel < 0 || channel >= mChannels.Length) 
			{
				return false;
			}
			return mChannels[channel];
		}
	}
}
