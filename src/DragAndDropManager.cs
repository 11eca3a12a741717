/*
 * Keeps the list of drag-and-drop mappings, at most one per extension, loaded once from the
 * settings XML and written back after each change. The private constructor fills the list from the
 * drag-and-drop settings node. AddMapping, RemoveMapping and MappingChanged each rebuild that node
 * from the whole list, flush the settings file, then raise the list-changed event. Mappings
 * returns the live list, so edits made through it are not written until the next add, remove or
 * MappingChanged call.
 */
using System;
using System.Collections;
using System.Xml;
using PritaTra;

namespace PritaTra 
{
	/// <summary>
	/// Summary description for DragAndDropManager.
	/// </summary>
	public class DragAndDropManager 
	{
		// singleton object
		private static volatile DragAndDropManager sInstance = null;
		private static object sLock = new object();

		// events for window controllers
		public event EventHandler kCmd_DragAndDropListChanged;

		// instance variables
		private ArrayList mContainers;
		
		/// <summary>
		/// Obtain a reference to the singleton instance.
		/// </summary>
		public static DragAndDropManager Instance 
		{
			get 
			{
				// The lock lets only one thread create the instance when first calls race.
				lock(sLock)
				{
					if(null == sInstance)
						sInstance = new DragAndDropManager();
				}
				return sInstance;
			}
		}

		public ArrayList Mappings 
		{
			get 
			{
				return mContainers;
			}
		}

		public bool AddMapping(DragAndDropContainer container) 
		{
			// Extensions are compared as plain case-sensitive strings, so "TXT" and "txt" count as
			// different. A duplicate returns false without saving or raising the event.
			foreach (DragAndDropContainer cont in mContainers) 
				if (cont.Extension == container.Extension)
					return false;
			mContainers.Add(container);
			OnDragAndDropListChanged();
			return true;
		}
		
		public void RemoveMapping(DragAndDropContainer container) 
		{
			for (int i = 0; i < mContainers.Count; i++) 
			{
				DragAndDropContainer cont = (DragAndDropContainer)mContainers[i];
				// Only the first mapping with that extension is removed. If none matches, nothing
				// is saved and no event fires.
				if (cont.Extension == container.Extension) 
				{
					mContainers.RemoveAt(i);
					OnDragAndDropListChanged();
					return;
				}
			}
		}

		public DragAndDropContainer GetMappingForExtension(string extension) 
		{
			foreach (DragAndDropContainer cont in mContainers)
				if (cont.Extension == extension)
					return cont;
			return null;
		}

		public void MappingChanged(DragAndDropContainer container) 
		{
			OnDragAndDropListChanged();
		}

		/*
		 * Initialization methods
		 */

		private DragAndDropManager()
		{
			mContainers = new ArrayList();
			
			// Add settings
			XmlElement node = SettingsManager.Instance.DragAndDropNode;

			// Every child of the settings node becomes a mapping, whatever its tag name.
			for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
			{
				DragAndDropContainer dadContainer = new DragAndDropContainer();
				dadContainer.RestoreFromXml(child);
				mContainers.Add(dadContainer);
			}
		}

		/*
		 * Event firing methods
		 */

		private void OnDragAndDropListChanged() 
		{
			XmlElement node = SettingsManager.Instance.DragAndDropNode;
			XmlDocument doc = node.OwnerDocument;
			// RemoveAll clears the old children and attributes, so the node is rebuilt in list
			// order from scratch.
			node.RemoveAll();
			foreach (DragAndDropContainer dadContainer in mContainers) 
			{
				XmlElement element = doc.CreateElement(SettingsManager.kMappingTag);
				dadContainer.SaveToXml(element);
				node.AppendChild(element);
			}
			SettingsManager.Instance.FlushSettingsFile();
			if (kCmd_DragAndDropListChanged != null)
				kCmd_DragAndDropListChanged(this, EventArgs.Empty);
		}

	}
}
