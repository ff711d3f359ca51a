using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AboutDialogs;
using Sketch;
using TrackBarDemo;
using Xunit;

namespace Tests;

public class ScreenTests
{
	[Fact]
	public void SketchStrokesAppearWiderForSlowLongMovesAndTheMenuClosesIt()
	{
		MainForm form = new MainForm();
		Ui.WhileModal(() => form.ShowDialog(), shown =>
		{
			SketchCanvas canvas = Ui.Get<SketchCanvas>(shown, "sketchCanvas");
			void Stroke(int y, int pause)
			{
				Ui.Call(canvas, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, y, 0));
				foreach (Point point in Ui.Line(60, 180, y).Where((p, i) => i % 4 == 0))
				{
					System.Threading.Thread.Sleep(pause);
					Ui.Call(canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, point.X, point.Y, 0));
				}
				Ui.Call(canvas, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 180, y, 0));
			}
			Stroke(40, 10);
			Stroke(120, 300);
			Bitmap buffer = Ui.Get<Bitmap>(canvas, "buffer");
			int Thickness(int y) => Enumerable.Range(y - 15, 30).Count(row => buffer.GetPixel(120, row).ToArgb() != Color.White.ToArgb());
			Assert.True(Thickness(40) >= 1);
			Assert.True(Thickness(120) >= Thickness(40) + 3);
			Ui.Get<MenuItem>(shown, "menuItemClose").PerformClick();
		});
		Assert.Equal(DialogResult.Cancel, form.DialogResult);
	}

	[Fact]
	public void AboutShowsTheVersionLaunchesBothLinksAndCloses()
	{
		AboutForm form = new AboutForm();
		Ui.WhileModal(() => form.ShowDialog(), shown =>
		{
			string version = typeof(AboutForm).Assembly.GetName().Version.ToString();
			Assert.Equal("994" + version, Ui.Get<Label>(shown, "labelVersion").Text);
			Ui.Click(Ui.Get<LinkLabel>(shown, "linkLabel1"));
			Ui.Click(Ui.Get<LinkLabel>(shown, "linkLabel2"));
			Ui.Get<MenuItem>(shown, "menuItemClose").PerformClick();
		});
		Assert.Equal(DialogResult.Cancel, form.DialogResult);
	}
}
