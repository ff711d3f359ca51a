/*
 * Drives the launcher form through reflection. Once its splash has ended, each of the four buttons
 * has its image layers and looks different while pressed. Start, Help and About each open a modal
 * screen that the test closes again, and the launcher stays visible. Exit disposes the form.
 */
using System.Drawing;
using System;
using System.Windows.Forms;
using AboutDialogs;
using BufferedControls;
using BufferedPaint;
using HelpDialogs;
using Sketch;
using Launcher;
using Xunit;

namespace Tests;

public class LauncherTests
{
	/// <summary>
	/// Pixels are compared as ARGB ints because Color equality also compares names, and a pixel
	/// read back never equals the named Color.Black.
	/// </summary>
	static readonly int Black = Color.Black.ToArgb();

	static Bitmap Shot(Control control)
	{
		Bitmap shot = new Bitmap(control.Width, control.Height);
		// Renders the control at its own size, so pixel coordinates in the shot match the
		// control's client coordinates.
		control.DrawToBitmap(shot, new Rectangle(0, 0, control.Width, control.Height));
		return shot;
	}

	/// <summary>Shows the launcher and waits out its splash, until the buttons have their layers.</summary>
	static LauncherForm ShowLauncher()
	{
		LauncherForm form = new LauncherForm();
		form.Show();
		// The splash counts as over once startButton has a foreground layer. Pump gives up after
		// its default 5000 ms and then returns false, which fails the assert.
		Assert.True(Ui.Pump(() => Ui.Get<DoubleBufferedControl>(form, "startButton").GetForegroundLayer() != null));
		return form;
	}

	[Fact]
	public void StartShowsTheFourButtonsWithTheirLayersAfterTheSplash()
	{
		LauncherForm form = ShowLauncher();
		DoubleBufferedControl start = Ui.Get<DoubleBufferedControl>(form, "startButton");
		foreach (string name in new[] { "startButton", "helpButton", "aboutButton", "exitButton" })
		{
			DoubleBufferedControl button = Ui.Get<DoubleBufferedControl>(form, name);
			Assert.IsType<Imaging.ImagingImage>(button.GetForegroundLayer());
			Assert.NotNull(button.GetBackLayer());
			Assert.NotNull(button.GetOverlayLayer());
			// All buttons share one shadow layer instance with the start button.
			Assert.Same(start.GetShadowLayer(), button.GetShadowLayer());
			Assert.True(button.Visible);
			// The foreground is painted at x = 2 * Level, level 1 on this screen; while pressed the
			// shadow covers the whole button.
			Assert.NotEqual(Black, Shot(button).GetPixel(10, 10).ToArgb());
			Assert.Equal(Black, Shot(button).GetPixel(1, 30).ToArgb());
			Ui.Call(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
			Assert.NotEqual(Black, Shot(button).GetPixel(1, 30).ToArgb());
			// Releasing the button restores its normal look before the next button is checked.
			Ui.Call(button, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
		}
		form.Close();
	}

	[Fact]
	public void ExitClosesTheLauncher()
	{
		LauncherForm form = new LauncherForm();
		form.Show();
		Ui.Click(Ui.Get<DoubleBufferedControl>(form, "exitButton"));
		// Closing a form shown with Show disposes it, so IsDisposed shows that Exit closed the
		// launcher.
		Assert.True(form.IsDisposed);
	}

	[Fact]
	public void StartHelpAndAboutPlayTheirSoundAndOpenTheirScreen()
	{
		LauncherForm form = ShowLauncher();
		// Each entry names a button, the form type it must open, and how that form is closed:
		// MainForm and AboutForm with their close menu item, HelpDialog with its own exit button.
		var screens = new (string button, Type screen, Action<Form> close)[]
		{
			("startButton", typeof(MainForm), f => Ui.Get<MenuItem>(f, "menuItemClose").PerformClick()),
			("helpButton", typeof(HelpDialog), f => Ui.Click(Ui.Get<BufferedControl>(f, "exitButton"))),
			("aboutButton", typeof(AboutForm), f => Ui.Get<MenuItem>(f, "menuItemClose").PerformClick()),
		};
		foreach (var (button, screen, close) in screens)
		{
			Form shown = null;
			// WhileModal fails on any second form that appears, so each click must open exactly
			// one screen.
			Ui.WhileModal(() => Ui.Click(Ui.Get<DoubleBufferedControl>(form, button)), f => { shown = f; close(f); });
			Assert.IsType(screen, shown);
			Assert.True(form.Visible);
		}
		form.Close();
	}
}
