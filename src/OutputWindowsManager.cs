using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using PritaTra;

namespace PritaTra
{
	/// <summary>
	/// Configuration management class to keep track of the output windows.
	/// This singleton class maintains a list of OutputWindowContainer
	/// instances, each of which holds all nescesary configuration information
	/// for one output window.
	/// </summary>
	public class OutputWindowsManager
	{
		// singleton object
		private static volatile OutputWindowsManager sInstance	= null;
		/// <summary>
		/// Guards lazy creation; Init runs inside the lock so no caller sees a half-loaded list.
		/// </summary>
		private static object sLock = new object();

		// events for ourside consumption.
		public event EventHandler kCmd_WindowListChanged;

		// instance variables
		private ArrayList mOutputWindowContainers;

		/// <summary>
		/// Obtain a reference to the ONLY instance of OutputWindowsManager 
		/// </summary>
		public static OutputWindowsManager Instance
		{
			get
			{
				lock(sLock)
				{
					if (null == sInstance)
					{
                        sInstance = new OutputWindowsManager();
                        // Init needs sInstance set because it calls AddWindowContainer, which
                        // raises events that may reach back through Instance.
                        sInstance.Init();
					}
				}
				return sInstance;
			}
		}

		/// <summary>
		/// This is public accessor to the list of window containers managed by
		/// the output windows manager.
		/// </summary>
		public ArrayList ContainerList
		{
			// A read-only wrapper over the live list: callers can't add or remove, but do see
			// later changes.
			get { return ArrayList.ReadOnly(mOutputWindowContainers); }
		}

		/// <summary>
		/// Add a new window container to the list
		/// </summary>
		/// <param name="container">OutputWindowContainer to add to the list.</param>
		/// <returns></returns>
		public bool AddWindowContainer(OutputWindowContainer container)
		{
			if (null == container)
				return false;

			lock (mOutputWindowContainers) 
			{
				mOutputWindowContainers.Add(container);
                // Each container's property changes trigger a rewrite of the settings file.
                container.kCmd_ContainerPropertyChanged += new EventHandler(HandleContainerPropertyChanged);
                OnContainerListChanged();
			}
			return true;
		}

		/// <summary>
		/// Remove a window container from the list
		/// </summary>
		/// <param name="container">OutputWindowContainer to remove from the list</param>
		public void RemoveWindowContainer(OutputWindowContainer container)
		{
			if (null == container)
				return;
 
			lock (mOutputWindowContainers) 
			{

				mOutputWindowContainers.Remove(container);
				container.kCmd_ContainerPropertyChanged -= new EventHandler(HandleContainerPropertyChanged);
				OnContainerListChanged();
			}
		}

        /// <summary>
        /// Returns a reference to the window container with the given ID
        /// </summary>
        /// <param name="id"> id to look for </param>
        /// <returns> reference to the window container, or null</returns>
        public OutputWindowContainer FindContainerWithID(long id)
        {
            foreach (OutputWindowContainer container in mOutputWindowContainers)
            {
                if (container.ContainerID == id)
                {
                    return container;
                }
            }
            return null;
        }

		/// <summary>
		/// Returns a reference to the window container with the given
		/// name
		/// </summary>
		/// <param name="name">Window name to search for</param>
		/// <returns>reference to the window container, or null</returns>
		public OutputWindowContainer FindContainerWithWindowName(string name)
		{
			foreach (OutputWindowContainer container in mOutputWindowContainers)
			{
				if (container.WindowName.Equals(name))
				{
					return container;
				}
			}
			return null;
		}

        /// <summary>
        /// Export the given OutputWindow to the file at the given filePath.  This
        /// method is used to store an entire window definition in XML form, so it
        /// can be later restored using the import window functionality.
        /// </summary>
        /// <param name="filePath"> The path at which the file should be generated </param>
        /// <param name="window"> The OutputWindow to be exported </param>
        public void ExportWindow(string filePath, OutputWindow window)
        {
            try
            {
                // create a new document and add a comment
                XmlDocument doc = new XmlDocument();
                XmlComment comment = doc.CreateComment("PritaTra window definition");
                doc.AppendChild(comment);

                // add the output window element
                XmlElement root = doc.CreateElement(SettingsManager.kOutputWindowTag);
                window.SaveToXml(root);
                doc.AppendChild(root);
                doc.Save(filePath);
                MessageBox.Show("The output window '" + window.WindowName + "' was successfully exported.", "Export successfull.", MessageBoxButtons.OK);
            }
            catch(Exception e)
            {
                Console.WriteLine("OutputWindowsManager.ExportWindow() caught XML exception!");
                Console.WriteLine(e.ToString());
                MessageBox.Show("The output window '" + window.WindowName + "' could not be exported.\n" + e.Message, "Export failed.", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Import a window definition written by ExportWindow and add it to the list.  The
        /// window gets a new ID when its old one is taken.
        /// </summary>
        /// <param name="filePath"> The path at which the file resides </param>
        public void ImportWindow(string filePath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filePath);

                OutputWindowContainer container = new OutputWindowContainer();
                container.RestoreFromXml(doc.DocumentElement);
                if (FindContainerWithID(container.ContainerID) != null)
                {
                    container.ContainerID = DateTime.Now.Ticks;
                }
                AddWindowContainer(container);
            }
            catch(Exception e)
            {
                Console.WriteLine("OutputWindowsManager.ImportWindow() caught XML exception!");
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// This depricated method used to flush the window list to the .xml settings file.  This
        /// is no longer used.  Window lists get flushed whenever a configuration event is fired.
        /// </summary>
		public void Shutdown()
		{
		}

		/*
		 * event handling methods for the filters manager
		 */

		private void OnContainerListChanged() 
		{
			// The settings node is brought up to date before listeners hear of the change.
			FlushToSettingsFile();
			if (kCmd_WindowListChanged != null)
				kCmd_WindowListChanged(this, EventArgs.Empty);
		}

		private void HandleContainerPropertyChanged(object sender, EventArgs args) 
		{
			FlushToSettingsFile();
		}

		/// <summary>
		/// Save state from all containers in the filters list
		/// to SettingsManager
		/// </summary>
		private void FlushToSettingsFile()
		{
			XmlElement node = SettingsManager.Instance.OutputWindowsNode;
			XmlDocument doc = node.OwnerDocument;
			// The node is cleared and rebuilt from the full list each time, so order in the file
			// follows list order.
			node.RemoveAll();

			XmlElement element;
			lock (mOutputWindowContainers) 
			{
				foreach (OutputWindowContainer container in mOutputWindowContainers) 
				{
					element = doc.CreateElement(SettingsManager.kOutputWindowTag);

					container.SaveToXml(element);
					node.AppendChild(element);
				}
			}
			// Every list or property change writes the settings file to disk.
			SettingsManager.Instance.FlushSettingsFile();	
		}

		/*
		 * Init methods
		 */

        /// <summary>
        /// Restore output windows and filters from settings
        /// </summary>
		private void Init()
		{
			// Add window settings
			XmlElement node = SettingsManager.Instance.OutputWindowsNode;

			// Containers loaded here are added straight to the list without firing list-change
			// events or flushing.
			for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
			{
				OutputWindowContainer container = new OutputWindowContainer();
				container.RestoreFromXml(child);
                container.kCmd_ContainerPropertyChanged += new EventHandler(HandleContainerPropertyChanged);
				mOutputWindowContainers.Add(container);
			}

			// Create defaults if none are present
			if (mOutputWindowContainers.Count == 0)
			{
                // create a default syslog window
				FilterContainer syslogFilter = new FilterContainer();
				syslogFilter.Enabled = true;
				syslogFilter.Name = "Syslog Traffic";
				syslogFilter.MatchAgainstPattern = false;
				syslogFilter.Pattern = String.Empty;
				syslogFilter.MatchAgainstChannel = true;
				bool[] channels = syslogFilter.Channels;
				// The Syslog window takes channels 0-3, Netlog channel 4 and Radio Log channel 8.
				channels[0] = true;
				channels[1] = true;
				channels[2] = true;
				channels[3] = true;
				syslogFilter.DisplayText = true;
				syslogFilter.TextColor = SettingsManager.Instance.TextColor;
				syslogFilter.TextFont = SettingsManager.Instance.TextFont;
				syslogFilter.TextBackgroundColor = SettingsManager.Instance.BackgroundColor;
				ArrayList filters = new ArrayList();
				filters.Add(syslogFilter);

				OutputWindowContainer syslogContainer = new OutputWindowContainer();
				syslogContainer.WindowName = "Syslog";
				syslogContainer.Filters = filters;
				syslogContainer.DisplayNonMatchingFilteredText = false;
                // The first ID comes from the clock tick count; the other two follow it, since
                // clock reads in quick succession may be equal and FindContainerWithID must tell
                // the windows apart.
                syslogContainer.ContainerID = DateTime.Now.Ticks;
				AddWindowContainer(syslogContainer);

                // create default netlog filters
                FilterContainer netlogFilter = new FilterContainer();
                netlogFilter.Enabled = true;
                netlogFilter.Name = "Netlog Traffic";
                netlogFilter.MatchAgainstPattern = false;
                netlogFilter.Pattern = String.Empty;
                netlogFilter.MatchAgainstChannel = true;
                channels = netlogFilter.Channels;
                channels[4] = true;
                netlogFilter.DisplayText = true;
                netlogFilter.TextColor = SettingsManager.Instance.TextColor;
                netlogFilter.TextFont = SettingsManager.Instance.TextFont;
                netlogFilter.TextBackgroundColor = SettingsManager.Instance.BackgroundColor;
                filters = new ArrayList();
                filters.Add(netlogFilter);

                // add a netlog window
                OutputWindowContainer netlogContainer = new OutputWindowContainer();
                netlogContainer.WindowName = "Netlog";
                netlogContainer.Filters = filters;
                netlogContainer.DisplayNonMatchingFilteredText = false;
                netlogContainer.ContainerID = syslogContainer.ContainerID + 1;
                AddWindowContainer(netlogContainer);

                // create default radio filters
                FilterContainer radioFilter = new FilterContainer();
                radioFilter.Enabled = true;
                radioFilter.Name = "Radio Traffic";
                radioFilter.MatchAgainstPattern = false;
                radioFilter.Pattern = String.Empty;
                radioFilter.MatchAgainstChannel = true;
                channels = radioFilter.Channels;
                channels[8] = true;
                radioFilter.DisplayText = true;
                radioFilter.TextColor = SettingsManager.Instance.TextColor;
                radioFilter.TextFont = SettingsManager.Instance.TextFont;
                radioFilter.TextBackgroundColor = SettingsManager.Instance.BackgroundColor;
                filters = new ArrayList();
                filters.Add(radioFilter);

                // add a radio window
                OutputWindowContainer radioContainer = new OutputWindowContainer();
                radioContainer.WindowName = "Radio Log";
                radioContainer.Filters = filters;
                radioContainer.DisplayNonMatchingFilteredText = false;
                radioContainer.ContainerID = syslogContainer.ContainerID + 2;
                AddWindowContainer(radioContainer);
			}
		}

		private OutputWindowsManager()
		{
			mOutputWindowContainers = new ArrayList();
		}
	}
}
