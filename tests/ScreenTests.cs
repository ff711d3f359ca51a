/*
 * Opens the sketch screen and the about screen as modal dialogs and drives them from inside
 * WhileModal. The sketch test drags two strokes at different speeds and compares their thickness
 * in the canvas buffer. The about test checks the version label, clicks both links and closes the
 * screen from its menu.
 */
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using AboutDialogs;
using Sketch;
using Xunit;

namespace Tests;

public class ScreenTests
{
	[Fact]
	public void SketchStrokesAppearWiderForSlowLongMovesAndTheMenuClosesIt()
	{
		MainForm form = new MainForm();
		// Under a culture that writes a decimal comma the stroke times are still recorded with a point.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Ui.WhileModal(() => form.ShowDialog(), shown =>
			{
				SketchCanvas canvas = Ui.Get<SketchCanvas>(shown, "sketchCanvas");
				// Keeping every fourth of the 17 points gives x 20, 60, 100, 140 and 180, 40 px
				// apart. This stroke pauses 10 ms per move and the next one 300 ms.
				Ui.Drag(canvas, Ui.Line(20, 180, 40).Where((p, i) => i % 4 == 0).ToArray(), 10);
				Ui.Drag(canvas, Ui.Line(20, 180, 120).Where((p, i) => i % 4 == 0).ToArray(), 300);
				Bitmap buffer = Ui.Get<Bitmap>(canvas, "buffer");
				// Counts the rows that are not white at x 120 in the 30-row window from y - 15 to
				// y + 14.
				int Thickness(int y) => Enumerable.Range(y - 15, 30).Count(row => buffer.GetPixel(120, row).ToArgb() != Color.White.ToArgb());
				Assert.True(Thickness(40) >= 1);
				Assert.True(Thickness(120) >= Thickness(40) + 3);
				Assert.Contains(".", canvas.Status);
				Assert.DoesNotContain(",", canvas.Status);
				Ui.Get<MenuItem>(shown, "menuItemClose").PerformClick();
			});
		}
		finally
		{
			// Restores the culture even when an assert fails, so later tests run under the
			// original culture.
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(DialogResult.Cancel, form.DialogResult);
	}

	[Fact]
	public void AboutShowsTheVersionLaunchesBothLinksAndCloses()
	{
		AboutForm form = new AboutForm();
		Ui.WhileModal(() => form.ShowDialog(), shown =>
		{
			string version = typeof(AboutForm).Assembly.GetName().Version.ToString();
			// The label holds "994" followed by the assembly's version.
			Assert.Equal("994" + version, Ui.Get<Label>(shown, "labelVersion").Text);
			Ui.Click(Ui.Get<LinkLabel>(shown, "linkLabel1"));
			Ui.Click(Ui.Get<LinkLabel>(shown, "linkLabel2"));
			Ui.Get<MenuItem>(shown, "menuItemClose").PerformClick();
		});
		Assert.Equal(DialogResult.Cancel, form.DialogResult);
	}
}
