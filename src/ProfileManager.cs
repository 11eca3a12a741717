using System;
using System.Collections;
using System.Xml;

namespace PritaTra
{
	/// <summary>
	/// Singleton that keeps the list of profiles in the settings file.
	/// </summary>
	public class ProfileManager
	{
		private const string kProfileTag = "profile";

		// singleton object
		private static volatile ProfileManager sInstance = null;
		private static object sLock = new object();

		// events for window controllers
		public event EventHandler kCmd_ProfileListChanged;

		// instance variables
		private ArrayList mProfiles;

		public static ProfileManager Instance
		{
			get
			{
				lock(sLock)
				{
					if (null == sInstance)
						sInstance = new ProfileManager();
				}
				return sInstance;
			}
		}

		public ArrayList ProfileList
		{
			get { return mProfiles; }
		}

		/// <summary>
		/// Names are unique; a profile whose name is taken is refused and false is returned.
		/// </summary>
		public bool AddProfile(ProfileContainer container)
		{
			foreach (ProfileContainer profile in mProfiles)
				if (profile.Name == container.Name)
					return false;
			mProfiles.Add(container);
			OnProfileListChanged();
			return true;
		}

		public void RemoveProfile(ProfileContainer container)
		{
			mProfiles.Remove(container);
			OnProfileListChanged();
		}

		public void ProfileChanged(ProfileContainer container)
		{
			OnProfileListChanged();
		}

		private ProfileManager()
		{
			mProfiles = new ArrayList();
			XmlElement node = SettingsManager.Instance.ProfilesNode;
			for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
			{
				ProfileContainer profile = new ProfileContainer(false);
				profile.RestoreFromXml(child);
				mProfiles.Add(profile);
			}
		}

		/// <summary>
		/// Rewrites the settings node from the list and flushes it before listeners are told.
		/// </summary>
		private void OnProfileListChanged()
		{
			XmlElement node = SettingsManager.Instance.ProfilesNode;
			node.RemoveAll();
			foreach (ProfileContainer profile in mProfiles)
			{
				XmlElement element = node.OwnerDocument.CreateElement(kProfileTag);
				profile.SaveToXml(element);
				node.AppendChild(element);
			}
			SettingsManager.Instance.FlushSettingsFile();
			if (kCmd_ProfileListChanged != null)
				kCmd_ProfileListChanged(this, EventArgs.Empty);
		}
	}
}
