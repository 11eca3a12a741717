/*
 * Checks the rules the output windows rest on, without the device: a filter matching on pattern
 * and channel, the first matching filter deciding whether and how a line shows, and a filter's
 * settings surviving SaveToXml and RestoreFromXml. The tests share the running program through the
 * "Program" collection fixture. The window test builds its OutputWindow inside Ui, since a control
 * touched off the UI thread throws.
 */
using System;
using System.Drawing;
using System.Xml;
using Xunit;

namespace PritaTra.Tests
{
	/// <summary>
	/// The rules the output windows rest on: filter matching, the first matching filter deciding
	/// how a line shows, and the XML round trip that keeps filters in the settings file.
	/// </summary>
	[Collection("Program")]
	public class RulesTests
	{
		private readonly ProgramFixture mProgram;

		public RulesTests(ProgramFixture program)
		{
			mProgram = program;
		}

		[Fact]
		public void FilterMatchesPatternAndChannelTogether()
		{
			FilterContainer filter = new FilterContainer();
			filter.MatchAgainstPattern = true;
			filter.Pattern = "err(or)?";
			// With PatternIsRegEx left as it starts, the pattern is taken as a regular expression,
			// and "An ERROR here" is expected to match "err(or)?", so this matching ignores case.
			Assert.True(filter.MatchesWithBufferContainer(new BufferLineContainer("An ERROR here", 0)));
			Assert.False(filter.MatchesWithBufferContainer(new BufferLineContainer("all fine", 0)));

			// Plain text is matched as written, case and all.
			filter.PatternIsRegEx = false;
			filter.Pattern = "err(or)?";
			Assert.False(filter.MatchesWithBufferContainer(new BufferLineContainer("an error", 0)));
			Assert.True(filter.MatchesWithBufferContainer(new BufferLineContainer("err(or)? text", 0)));

			// Once channels are matched too, a line must pass both checks: only channel 5 is set,
			// so the same text on channel 6 or 16 fails.
			filter.MatchAgainstChannel = true;
			filter.Channels[5] = true;
			Assert.True(filter.MatchesWithBufferContainer(new BufferLineContainer("err(or)? text", 5)));
			Assert.False(filter.MatchesWithBufferContainer(new BufferLineContainer("err(or)? text", 6)));
			Assert.False(filter.MatchesWithBufferContainer(new BufferLineContainer("err(or)? text", 16)));
		}

		[Fact]
		public void WindowShowsLinesByTheFirstMatchingFilter()
		{
			OutputWindowContainer container = new OutputWindowContainer();
			container.WindowName = "rules";
			FilterContainer hide = new FilterContainer();
			hide.MatchAgainstPattern = true;
			hide.Pattern = "secret";
			hide.DisplayText = false;
			FilterContainer colour = new FilterContainer();
			colour.MatchAgainstPattern = true;
			colour.Pattern = "red";
			colour.UseCustomColors = true;
			colour.TextColor = Color.Red;
			// Order matters: hide comes before colour, so a line matching both would be hidden.
			container.Filters.Add(hide);
			container.Filters.Add(colour);

			string text = mProgram.Ui(() => {
				OutputWindow window = new OutputWindow(container);
				// Trace: "a secret line" hits hide and is dropped; "red line" hits colour and
				// shows red; "nothing matches" matches no filter and is dropped while
				// DisplayNonMatchingFilteredText is false; once it is set, "shown anyway" appears.
				window.AppendLine(new BufferLineContainer("a secret line", 0));
				window.AppendLine(new BufferLineContainer("red line", 0));
				window.AppendLine(new BufferLineContainer("nothing matches", 0));
				container.DisplayNonMatchingFilteredText = true;
				window.AppendLine(new BufferLineContainer("shown anyway", 0));
				System.Windows.Forms.RichTextBox box = (System.Windows.Forms.RichTextBox)ProgramFixture.Find(window, "mTextBox");
				// Selecting the first character reads the colour of "red line", the first line
				// left in the box.
				box.Select(0, 1);
				Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
				string shown = box.Text;
				// Disposed inside the same Ui call, so no stray window is left for later tests.
				window.Dispose();
				return shown;
			});

			Assert.Equal("red line\nshown anyway\n", text);
		}

		[Fact]
		public void FilterSurvivesTheXmlRoundTrip()
		{
			// Fonts are made on the UI thread, as the program makes them.
			mProgram.Ui(() => {
				FilterContainer filter = new FilterContainer();
				filter.Name = "radio";
				filter.MatchAgainstChannel = true;
				filter.Channels[12] = true;
				filter.UseCustomColors = true;
				filter.TextColor = Color.FromArgb(10, 20, 30);
				filter.TextFont = new Font(FontFamily.GenericSansSerif, 11);
				XmlDocument document = new XmlDocument();
				XmlElement element = document.CreateElement("filter");
				// SaveToXml writes into the given element and RestoreFromXml reads that same
				// element, so no file is involved.
				filter.SaveToXml(element);

				FilterContainer restored = new FilterContainer();
				restored.RestoreFromXml(element);

				Assert.Equal("radio", restored.Name);
				Assert.True(restored.IsChannelChecked(12));
				// Only channel 12 was set, so its neighbour must stay unchecked after the round
				// trip.
				Assert.False(restored.IsChannelChecked(11));
				Assert.True(restored.UseCustomColors);
				Assert.Equal(filter.TextColor.ToArgb(), restored.TextColor.ToArgb());
				Assert.Equal(11, restored.TextFont.SizeInPoints);
				// Reading a child that was never written gives Color.Empty for a colour and null
				// for a font.
				Assert.Equal(Color.Empty, Utilities.XmlReadColor(element, "missing"));
				Assert.Null(Utilities.XmlReadFont(element, "missing"));
			});
		}
	}
}
