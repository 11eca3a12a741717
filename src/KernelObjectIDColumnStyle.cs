/*
 * Column style that only passes its column index to the base.
 */
using System.Windows.Forms;
using PritaTra;

namespace PritaTra
{
	public class KernelObjectIDColumnStyle:StaticLabelColumnStyle
	{
		public KernelObjectIDColumnStyle(int columnIndex) : base(columnIndex)
		{
		}
	}
}
