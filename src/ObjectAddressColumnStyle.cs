/*
 * StaticLabelColumnStyle subclass that only passes the column index to its base.
 */
using System.Windows.Forms;

namespace PritaTra
{
	public class ObjectAddressColumnStyle : StaticLabelColumnStyle
	{
		public ObjectAddressColumnStyle(int columnIndex) : base(columnIndex)
        {
        }
	}
}
