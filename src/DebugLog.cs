namespace PritaTra
{
	/// <summary>
	/// Trace messages for debugging, written to System.Diagnostics.Debug.
	/// </summary>
	public class DebugLog
	{
		public static void Log(string message)
		{
			System.Diagnostics.Debug.WriteLine(message);
		}
	}
}
