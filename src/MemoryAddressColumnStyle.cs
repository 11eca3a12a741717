/*
 * Column style that inherits all behavior from StaticLabelColumnStyle, adding nothing.
 */
using System.Windows.Forms;

namespace PritaTra
{
	public class MemoryAddressColumnStyle : StaticLabelColumnStyle
	{
		public MemoryAddressColumnStyle(int columnIndex) : base(columnIndex)
		{
		}
	}
}
