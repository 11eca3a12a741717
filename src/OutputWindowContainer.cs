/*
 * Holds one output window's settings: name, numeric ID, filter list and display flags. Every
 * property setter stores its value, then raises kCmd_ContainerPropertyChanged through
 * OnPropertyChanged. SaveToXml and RestoreFromXml handle the name, ID, non-matching-text flag and
 * a nested filters element, handing each filter to FilterContainer; the pipe-window and panel
 * flags are not written. Both lock the filter list while walking or rebuilding it.
 */
using System;
using System.Collections;
using System.Xml;

namespace PritaTra
{
	public class OutputWindowContainer
	{
		public OutputWindowContainer()
		{
			// Starts with an empty list so both XML methods can lock and iterate it before any
			// filters are assigned.
			mFilters = new ArrayList();
		}

		#region Properties
		public string WindowName
		{
			get { return mWindowName; }
			set 
			{ 
				mWindowName = value;
				OnPropertyChanged();
			}
		}

		public long ContainerID
		{
			get { return mContainerID; }
			set 
			{ 
				mContainerID = value; 
				OnPropertyChanged();
			}
		}

		// a list of FilterContainers - one for each filter whose contents are logged in the window.
		public ArrayList Filters
		{
			get { return mFilters; }
			set 
			{ 
				// Replacing the list changes the object the XML methods lock on, and a null value
				// makes those locks throw.
				mFilters = value; 
				OnPropertyChanged();
			}
		}

		public bool DisplayNonMatchingFilteredText
		{
			get { return mDisplayNonMatchingFilteredText; }
			set
			{ 
				mDisplayNonMatchingFilteredText = value;
				OnPropertyChanged();
			}
		}

		public bool IsPipeWindow
		{
			get { return mIsPipeWindow; }
			set 
			{ 
				mIsPipeWindow = value;
				OnPropertyChanged();
			}
		}

		public bool FileLoggingPanelVisible
		{
			get { return mFileLoggingPanelVisible; }
			set 
			{ 
				mFileLoggingPanelVisible = value; 
				OnPropertyChanged();
			}
		}

		public bool QuickFindPanelVisible
		{
			get { return mQuickFindPanelVisible; }
			set 
			{ 
				mQuickFindPanelVisible = value; 
				OnPropertyChanged();
			}
		}
		#endregion
		#region Strings I/O

		public void SaveToXml(XmlElement element)
		{
			// write out whatever settings we need to re-create us.
			Utilities.XmlWriteLong(element, SettingsManager.kWindowIDTag, mContainerID);
			Utilities.XmlWriteString(element, SettingsManager.kNameTag, mWindowName);
			Utilities.XmlWriteBool(element, SettingsManager.kDisplayNonMatchingFilteredTextTag, mDisplayNonMatchingFilteredText);

			// filters (subclass to FilterContainer)
			lock(mFilters)
			{
				// One filters element holding a filter child per entry, the layout RestoreFromXml
				// reads back.
				XmlElement filtersNode = element.OwnerDocument.CreateElement("filters");
				element.AppendChild(filtersNode);

				foreach(FilterContainer filter in mFilters)
				{
					XmlElement filterNode = filtersNode.OwnerDocument.CreateElement("filter");
					filter.SaveToXml(filterNode);
					filtersNode.AppendChild(filterNode);
				}
			}
		}

		public void RestoreFromXml(XmlNode node)
		{
			// restore whatever settings we need from this node.
			WindowName = 			Utilities.XmlReadString(node, SettingsManager.kNameTag);
			ContainerID = 			Utilities.XmlReadLong(node, SettingsManager.kWindowIDTag);
			DisplayNonMatchingFilteredText = Utilities.XmlReadBool(node, SettingsManager.kDisplayNonMatchingFilteredTextTag);

			// filters (subclass to FilterContainer)
			lock(mFilters)
			{
				mFilters.Clear();

				XmlNode filtersNode = node["filters"];
				if(filtersNode != null)
				{
					// Every child is read as a filter whatever its name; a missing filters element
					// leaves the list empty.
					for(XmlNode filterNode = filtersNode.FirstChild; filterNode != null; filterNode = filterNode.NextSibling)
					{
						FilterContainer filter = new FilterContainer();
						filter.RestoreFromXml(filterNode);
						mFilters.Add(filter);
					}
				}
			}
		}

		/// <summary>
		/// Runs after the setter has stored its value, so handlers see the updated state; with no
		/// subscribers it does nothing.
		/// </summary>
		private void OnPropertyChanged()
		{
			if(kCmd_ContainerPropertyChanged != null)
				kCmd_ContainerPropertyChanged(this, EventArgs.Empty);
		}
		#endregion

		public event System.EventHandler kCmd_ContainerPropertyChanged;

		private string	mWindowName;
		private long	mContainerID;
		private ArrayList mFilters;
		private bool mDisplayNonMatchingFilteredText;
		private bool mIsPipeWindow;
		private bool mFileLoggingPanelVisible;
		private bool mQuickFindPanelVisible;
	}
}
