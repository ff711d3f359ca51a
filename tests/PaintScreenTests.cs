/*
 * Exercises the paint screen, a HelpDialog, through its buffered buttons and its drawing canvas.
 * Simulated drags leave strokes in the canvas back buffer in the chosen colour and width. Undo
 * replays the remaining strokes, New clears them, and an opened picture becomes the background.
 * Save writes a 24-bit bitmap and reports where it went, and the Open browser lists the subfolders
 * of the picture folder. Each test gets a fresh dialog that is shown in the constructor and closed
 * in Dispose, and pixels are read from the back buffer rather than from the screen.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Controls;
using App.Drawing;
using App.ScreenCapture;
using BufferedPaint;
using Configuration;
using FolderBrowser;
using HelpDialogs;
using Xunit;

namespace Tests;

public class PaintScreenTests : IDisposable
{
	readonly HelpDialog dialog = new HelpDialog();
	readonly DrawingCanvas canvas;
	/// <summary>
	/// Colours are kept as ARGB ints so they can be compared with GetPixel results, whose Color
	/// values carry no names.
	/// </summary>
	static readonly int Red = Color.FromArgb(255, 0, 0).ToArgb(), Blue = Color.FromArgb(0, 0, 255).ToArgb();
	static readonly int White = Color.White.ToArgb(), Black = Color.Black.ToArgb();

	public PaintScreenTests()
	{
		dialog.Show();
		canvas = Ui.Get<DrawingCanvas>(dialog, "canvas");
		// Waits up to 5 s for the open button to get its surface, then pumps another 100 ms so the
		// rest of the startup messages are handled before a test begins.
		Ui.Pump(() => Button("openButton").Surface != null);
		Ui.Pump(() => false, 100);
	}

	public void Dispose() => dialog.Close();

	BufferedControl Button(string name) => Ui.Get<BufferedControl>(dialog, name);

	int Pixel(int x, int y) => canvas.BackBuffer.GetPixel(x, y).ToArgb();

	/// <summary>Opens the colour picker with its button and clicks a palette cell.</summary>
	void PickColour(int index)
	{
		Ui.Click(Button("colorButton"));
		// The palette has 8 cells per row, 29 px apart, and the click lands 14 px inside the cell.
		// Index 16 gives (14, 72) and index 13 gives (159, 43).
		Ui.Call(Ui.Get<ColorPicker>(dialog, "colorPicker"), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, index % 8 * 29 + 14, index / 8 * 29 + 14, 0));
		// Gives the picker 50 ms to apply the chosen colour before the next step.
		Ui.Pump(() => false, 50);
	}

	[Fact]
	public void ColourAndWidthButtonsOpenOnePanelAtATimeAndExitReturns()
	{
		Control picker = Ui.Get<ColorPicker>(dialog, "colorPicker"), widthPanel = Ui.Get<Panel>(dialog, "widthPanel");
		Ui.Click(Button("colorButton"));
		Assert.True(picker.Visible);
		// Opening the width panel hides the colour picker, and a second click on the size button
		// closes the width panel.
		Ui.Click(Button("sizeButton"));
		Assert.True(widthPanel.Visible);
		Assert.False(picker.Visible);
		Ui.Click(Button("sizeButton"));
		Assert.False(widthPanel.Visible);
		Ui.Click(Button("exitButton"));
		Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
	}

	[Fact]
	public void DrawLeavesAStrokeInThePenColourAndWidth()
	{
		// Line(20, 120, y) gives 11 points from x 20 to 120, so these are two black strokes at the
		// default width, at y 50 and y 100.
		Ui.Drag(canvas, Ui.Line(20, 120, 50));
		Ui.Drag(canvas, Ui.Line(20, 120, 100));
		Assert.Equal(Black, Pixel(60, 100));
		// At the default width the stroke at y 100 does not reach 4 px below its centre.
		Assert.Equal(White, Pixel(60, 104));
		Assert.Equal(2, canvas.GetStrokes().Count);
	}

	[Fact]
	public void PickedColourAndWidthAreWhatTheNextStrokeUses()
	{
		PickColour(16);
		// Setting Value directly is enough for the width label to show 8, as the next assert
		// checks.
		Ui.Get<TrackBar>(dialog, "widthTrackBar").Value = 8;
		Assert.Equal(Red, Ui.Get<Panel>(dialog, "colorSwatch").BackColor.ToArgb());
		Assert.Equal("8", Ui.Get<Label>(dialog, "widthLabel").Text);
		Ui.Drag(canvas, Ui.Line(20, 120, 50));
		Assert.Equal(Red, Pixel(60, 55));
		// A width-8 stroke at y 50 covers y 55 but not y 60.
		Assert.Equal(White, Pixel(60, 60));
	}

	[Fact]
	public void UndoRemovesTheLastStrokeAndReplaysTheOthersInTheirOwnColours()
	{
		// Draws three width-4 strokes: black at y 50, red (cell 16) at y 100 and blue (cell 13) at
		// y 150. After one undo the red stroke must still be red even though the pen is now blue,
		// so the replay uses each stroke's own colour.
		Ui.Get<TrackBar>(dialog, "widthTrackBar").Value = 4;
		Ui.Drag(canvas, Ui.Line(20, 120, 50));
		PickColour(16);
		Ui.Drag(canvas, Ui.Line(20, 120, 100));
		PickColour(13);
		Ui.Drag(canvas, Ui.Line(20, 120, 150));
		Ui.Click(Button("undoButton"));
		Assert.Equal(new[] { Black, Red, White }, new[] { Pixel(60, 50), Pixel(60, 100), Pixel(60, 150) });
		// The replay reaches each stroke's last point.
		Assert.Equal(new[] { Black, Red }, new[] { Pixel(118, 50), Pixel(118, 100) });
		Ui.Click(Button("undoButton"));
		Assert.Equal(new[] { Black, White }, new[] { Pixel(60, 50), Pixel(60, 100) });
		Ui.Click(Button("undoButton"));
		Assert.Equal(White, Pixel(60, 50));
		// Three undos empty the stroke list and leave the canvas white.
		Assert.Empty(canvas.GetStrokes());
	}

	[Fact]
	public void NewClearsTheCanvas()
	{
		Ui.Drag(canvas, Ui.Line(20, 120, 50));
		Ui.Click(Button("newButton"));
		Assert.Equal(White, Pixel(60, 50));
		Assert.Empty(canvas.GetStrokes());
	}

	[Fact]
	public void AnOpenedPictureIsTheBackgroundUnderTheNextStrokes()
	{
		// Gives the picture a unique name and points the picture folder at the temp folder.
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
		RuntimeState.PictureFolder = Path.GetTempPath();
		using (Bitmap picture = new Bitmap(8, 8))
		{
			using (Graphics graphics = Graphics.FromImage(picture))
				graphics.Clear(Color.Lime);
			picture.Save(file, ImageFormat.Png);
		}
		// The browser gets the file path and is closed with DialogResult.Yes, which takes the
		// selection as the picture to open.
		Ui.WhileModal(() => Ui.Click(Button("openButton")), browser =>
		{
			((FolderBrowserForm)browser).SetSelectedPath(file);
			browser.DialogResult = DialogResult.Yes;
		});
		Ui.Pump(() => false, 100);
		Ui.Drag(canvas, Ui.Line(20, 120, 50));
		Assert.Equal(Black, Pixel(60, 50));
		Assert.Equal(Color.Lime.ToArgb(), Pixel(60, 150));
		// An 8 by 8 picture still reads lime at (200, 250), so it is drawn scaled over the canvas,
		// not at its own size.
		Assert.Equal(Color.Lime.ToArgb(), Pixel(200, 250));
		// A taller screen gives a buffer of the new size, the picture under the stroke again.
		dialog.Height += 40;
		Ui.Pump(() => false, 100);
		// After the resize the back buffer is rebuilt to the new client size.
		Assert.Equal(canvas.ClientSize, canvas.BackBuffer.Size);
		Assert.Equal(Color.Lime.ToArgb(), Pixel(200, canvas.Height - 30));
		Assert.Equal(Black, Pixel(60, 50));
	}

	/// <summary>
	/// At 24 bits per pixel a 240-pixel row takes 720 bytes and needs no padding. A 241-pixel row
	/// takes 723 bytes and is padded to 724.
	/// </summary>
	[Theory]
	[InlineData(0)]
	[InlineData(1)] // rows of 241 pixels are padded to four bytes
	public void SaveWritesABitmapOfWhatTheCanvasShowedAndSaysWhere(int widen)
	{
		dialog.Width += widen;
		// The trailing slash is needed because the expected message and the saved file's path put
		// the folder directly in front of the file name.
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
		Directory.CreateDirectory(folder);
		RuntimeState.PictureFolder = folder;
		PickColour(16);
		Ui.Get<TrackBar>(dialog, "widthTrackBar").Value = 8;
		Ui.Drag(canvas, Ui.Line(20, 120, 50));
		string message = null;
		Ui.WhileModal(() => Ui.Click(Button("saveButton")), box =>
		{
			// Mono's message box keeps its text in a field of its own.
			message = box.Text + "|" + Ui.Get<string>(box, "msgbox_text");
			box.Close();
		});
		// The saved file is named 20042044 inside the folder, and the message text shows the
		// folder followed by that name.
		Assert.Equal(RuntimeState.Label + "|2064" + folder + "200420442070", message);
		using (Bitmap saved = new Bitmap(folder + "20042044"))
		{
			// The file is a 24-bit bitmap the size of the canvas panel. It holds the red width-8
			// stroke at y 50 and white at y 150.
			Assert.Equal(PixelFormat.Format24bppRgb, saved.PixelFormat);
			Assert.Equal(Ui.Get<Panel>(dialog, "canvasPanel").Size, saved.Size);
			Assert.Equal(Red, saved.GetPixel(60, 50).ToArgb());
			Assert.Equal(White, saved.GetPixel(60, 150).ToArgb());
		}
	}

	[Fact]
	public void OpenListsTheFoldersUnderThePictureFolderAndCancelLeavesTheCanvas()
	{
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(Path.Combine(folder, "a"));
		Directory.CreateDirectory(Path.Combine(folder, "b"));
		// Folder a holds only a file, and the test checks that neither folder node lists anything
		// beneath it.
		File.WriteAllText(Path.Combine(folder, "a", "x.3152"), "");
		RuntimeState.PictureFolder = folder;
		Ui.Drag(canvas, Ui.Line(20, 120, 50));
		Ui.WhileModal(() => Ui.Click(Button("openButton")), browser =>
		{
			TreeView tree = Ui.Get<TreeView>(browser, "folderTreeView");
			Assert.Equal(new[] { "a", "b" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
			Assert.All(tree.Nodes.Cast<TreeNode>(), n => Assert.Empty(n.Nodes));
			// Select stays disabled while no picture is chosen.
			Assert.False(Ui.Get<MenuItem>(browser, "selectMenuItem").Enabled);
			Ui.Get<MenuItem>(browser, "cancelMenuItem").PerformClick();
		});
		// Cancel loads no surface and keeps the stroke drawn before the browser opened.
		Assert.Null(canvas.GetSurface());
		Assert.Single(canvas.GetStrokes());
		Assert.Equal(Black, Pixel(60, 50));
	}

	[Fact]
	public void ToBitmapReturnsTheControlsPicture()
	{
		Panel swatch = Ui.Get<Panel>(dialog, "colorSwatch");
		PickColour(13);
		Bitmap picture = ScreenCapture.ToBitmap(Ui.Get<Panel>(dialog, "canvasPanel"));
		// The swatch's Left and Top, 6 px further in, are read as picture coordinates, and after
		// palette cell 13 that pixel is blue.
		Assert.Equal(Blue, picture.GetPixel(swatch.Left + 6, swatch.Top + 6).ToArgb());
		Assert.Equal(White, picture.GetPixel(120, 150).ToArgb());
	}
}
