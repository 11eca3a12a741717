/*
 * Draws each row's value as plain text in a grid column whose editing hooks do nothing, so a cell
 * never switches into edit mode. The two shorter Paint overloads feed the full one: the first
 * passes alignToRight as false, the second builds brushes from the table style's colours. The
 * heights and the preferred size add 4 pixels, which matches the 2-pixel inset used when the text
 * is drawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PritaTra
{
	/// <summary>
	/// Read-only grid column that draws its cell text and never opens an editor, so both clicks of
	/// a double-click reach the grid's MouseDown.
	/// </summary>
	public class StaticLabelColumnStyle : DataGridColumnStyle
	{
		private int mColumnIndex;

		public StaticLabelColumnStyle(int columnIndex)
		{
			mColumnIndex = columnIndex;
			ReadOnly = true;
		}

		protected override void Abort(int rowNum)
		{
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			// No value is ever changed, so reporting success lets the grid move off the row
			// without a rollback.
			return true;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly,
			string instantText, bool cellIsVisible)
		{
		}

		protected override int GetMinimumHeight()
		{
			return FontHeight + 4;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return FontHeight + 4;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			// Example: text measuring 40.3 by 13.1 is rounded up to 41 by 14, and the method
			// returns 45 by 18.
			Size size = Size.Ceiling(g.MeasureString(Convert.ToString(value), DataGridTableStyle.DataGrid.Font));
			return new Size(size.Width + 4, size.Height + 4);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum,
			bool alignToRight)
		{
			// The brushes come from the table style's colours, so this overload paints unselected
			// cells in the grid's normal scheme.
			Paint(g, bounds, source, rowNum, new SolidBrush(DataGridTableStyle.BackColor),
				new SolidBrush(DataGridTableStyle.ForeColor), alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum,
			Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			string text = Convert.ToString(GetColumnValueAtRow(source, rowNum));

			g.FillRectangle(backBrush, bounds);
			// The text starts 2 pixels in from the left and top so it clears the grid lines. The
			// cell's own width and height shrink by only 2, so long text is clipped at the cell's
			// right and bottom edges.
			g.DrawString(text, DataGridTableStyle.DataGrid.Font, foreBrush, new RectangleF(bounds.X + 2,
				bounds.Y + 2, bounds.Width - 2, bounds.Height - 2));
		}
	}
}
