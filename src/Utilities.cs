/*
 * Stores values as the text of child elements: each writer appends one new child to the element,
 * and each reader takes the first child with that tag. All writers pass through XmlWriteString and
 * all readers through XmlReadString, so a missing child or empty text reads back as a default.
 * Booleans, numbers and colours use XmlConvert's culture-independent forms. The font size uses the
 * invariant culture, so files read the same on any locale. CenterForm is separate and only
 * positions one form over another.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace PritaTra
{
	/// <summary>
	/// Helpers for reading and writing values as child elements of an XML node, and for placing
	/// forms. A missing element reads as false, String.Empty, 0, Color.Empty or null.
	/// </summary>
	public class Utilities
	{
		public static void XmlWriteString(XmlElement element, string tag, string value)
		{
			XmlElement child = element.OwnerDocument.CreateElement(tag);
			// A null value is stored as empty text, which the readers turn back into their
			// defaults.
			child.InnerText = (value == null) ? String.Empty : value;
			element.AppendChild(child);
		}

		public static void XmlWriteBool(XmlElement element, string tag, bool value)
		{
			XmlWriteString(element, tag, XmlConvert.ToString(value));
		}

		public static void XmlWriteLong(XmlElement element, string tag, long value)
		{
			XmlWriteString(element, tag, XmlConvert.ToString(value));
		}

		public static void XmlWriteColor(XmlElement element, string tag, Color value)
		{
			// An empty colour is written as empty text because any ARGB number would read back as
			// an ordinary colour and not as Color.Empty.
			XmlWriteString(element, tag, value.IsEmpty ? String.Empty : XmlConvert.ToString(value.ToArgb()));
		}

		/// <summary>
		/// Written as "name;size in points;style", e.g. "Courier New;9.75;0".
		/// </summary>
		public static void XmlWriteFont(XmlElement element, string tag, Font value)
		{
			XmlWriteString(element, tag, (value == null) ? String.Empty : value.Name + ";" +
				value.SizeInPoints.ToString(CultureInfo.InvariantCulture) + ";" + (int)value.Style);
		}

		public static string XmlReadString(XmlNode node, string tag)
		{
			XmlElement child = node[tag];
			return (child == null) ? String.Empty : child.InnerText;
		}

		public static bool XmlReadBool(XmlNode node, string tag)
		{
			string text = XmlReadString(node, tag);
			// Empty text means false. Other text goes to XmlConvert, which takes "true", "false",
			// "1" or "0" and throws on anything else.
			return (text.Length > 0) && XmlConvert.ToBoolean(text);
		}

		public static long XmlReadLong(XmlNode node, string tag)
		{
			string text = XmlReadString(node, tag);
			return (text.Length > 0) ? XmlConvert.ToInt64(text) : 0;
		}

		public static Color XmlReadColor(XmlNode node, string tag)
		{
			string text = XmlReadString(node, tag);
			// The stored number is a signed ARGB value, so negative text is normal for opaque
			// colours.
			return (text.Length > 0) ? Color.FromArgb(XmlConvert.ToInt32(text)) : Color.Empty;
		}

		public static Font XmlReadFont(XmlNode node, string tag)
		{
			string[] parts = XmlReadString(node, tag).Split(';');
			// A missing element splits into one empty part and returns null. A font name
			// containing ';' gives more than three parts and also returns null.
			if (parts.Length != 3) {
				return null;
			}

			return new Font(parts[0], Single.Parse(parts[1], CultureInfo.InvariantCulture),
				(FontStyle)Int32.Parse(parts[2]));
		}

		/// <summary>
		/// Places form centred over parent.
		/// </summary>
		public static void CenterForm(Form form, Form parent)
		{
			// Manual start position makes the form keep this Location when it is shown.
			form.StartPosition = FormStartPosition.Manual;
			// Example: a parent at Left 100 with Width 800 and a form of Width 300 gives 100 +
			// (800 - 300) / 2 = 350.
			form.Location = new Point(parent.Left + (parent.Width - form.Width) / 2,
				parent.Top + (parent.Height - form.Height) / 2);
		}
	}
}
