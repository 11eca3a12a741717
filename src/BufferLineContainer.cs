namespace PritaTra
{
	/// <summary>
	/// One line of device output and the channel it arrived on. PipeWindow is set when the line
	/// answers a command whose output goes to a pipe window.
	/// </summary>
	public class BufferLineContainer
	{
		private string mLine;
		private int mChannel;
		private OutputWindow mPipeWindow;

		public BufferLineContainer(string line, int channel)
		{
			mLine = line;
			mChannel = channel;
			mPipeWindow = null;
		}

		public string Line
		{
			get { return mLine; }
		}

		public int Channel
		{
			get { return mChannel; }
		}

		public OutputWindow PipeWindow
		{
			get { return mPipeWindow; }
			set { mPipeWindow = value; }
		}
	}
}
