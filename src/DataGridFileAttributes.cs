namespace PritaTra
{
	/// <summary>
	/// Column indexes of the grid columns.
	/// </summary>
	public class DataGridFileAttributes
	{
		public const int DATA_FILENAME = 0;
		public const int DATA_FILETYPE = 1;
		public const int DATA_DETAIL = 2;
		public const int DATA_OTHER = 3;
	}
}
