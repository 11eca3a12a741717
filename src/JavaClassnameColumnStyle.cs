using System.Windows.Forms;

namespace PritaTra
{
	/// <summary>
	/// Column that shows Java class names as static labels.
	/// </summary>
	public class JavaClassnameColumnStyle : StaticLabelColumnStyle
	{
		public JavaClassnameColumnStyle(int columnIndex) : base(columnIndex)
		{
		}
	}
}
