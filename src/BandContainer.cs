/*
 * Pairs a band value with the text shown for it; ToString returns that display text, so list
 * controls show it.
 */
namespace PritaTra
{
	internal class BandContainer
	{
		public BandContainer(string band, string displayString)
		{
			mBand = band;
			mDisplayString = displayString;
		}

		public override string ToString()
		{
			return mDisplayString;
		}

		public string Band
		{
			get{return mBand;}
		}

		public string DisplayString
		{
			get{return mDisplayString;}
		}

		private string mBand;
		private string mDisplayString;
	}
}
