/*
 * Event arguments that carry one read-only integer, given at construction.
 */
using System;

namespace PritaTra
{
	public class SettingsChangedEventArgs : EventArgs
	{
		private int mSetting;

		public SettingsChangedEventArgs(int setting)
		{
			mSetting = setting;
		}

		public int Setting
		{
			get { return mSetting; }
		}
	}
}
