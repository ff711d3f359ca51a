/*
 * A drawing form with a toolbar row of image buttons above a canvas. The buttons undo, clear,
 * save, open a picture and toggle pen-width and colour panels, and no more than one panel is open
 * at a time. Start-up is split: Load only enables a timer, and its first tick creates the static
 * media source that LoadSurface needs before it sets the button images. Save captures canvasPanel
 * to a time-named file, and Open loads a chosen picture into the canvas. Most actions also play an
 * embedded sound.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using App.Controls;
using App.Drawing;
using App.ScreenCapture;
using Audio;
using BufferedPaint;
using Configuration;
using FolderBrowser;
using Interop;
using Resources;
using Surfaces;

namespace HelpDialogs
{
	public partial class HelpDialog : Form
	{
		/// <summary>
		/// A partial method called by the constructor before InitializeComponent; if no part of the
		/// class gives it a body, the call does nothing.
		/// </summary>
		partial void InitializeForm(HelpDialog dialog);
		/// <summary>
		/// Static, so it is shared by all instances of the form; it is set only in
		/// OnStartupTimerTick and read by LoadSurface.
		/// </summary>
		private static IMediaSource mediaSource;
		/// <summary>
		/// It is added to canvasPanel after widthLabel and colorSwatch, so it sits behind them in
		/// the z-order.
		/// </summary>
		private DrawingCanvas canvas;
		private IContainer components;
		private BufferedControl sizeButton;
		private BufferedControl colorButton;
		private BufferedControl newButton;
		private BufferedControl saveButton;
		private BufferedControl exitButton;
		private ColorPicker colorPicker;
		private Panel colorSwatch;
		private TrackBar widthTrackBar;
		private Label widthLabel;
		private Panel trackBarPanel;
		private Panel widthPanel;
		private Timer startupTimer;
		private Panel canvasPanel;
		private BufferedControl undoButton;
		private BufferedControl openButton;
		public HelpDialog()
		{
			// The canvas is made before InitializeComponent but can only be added once canvasPanel
			// exists, after it.
			this.canvas = new DrawingCanvas();
			// This runs before InitializeComponent, so at that point the designer controls are
			// still null.
			InitializeForm(this);
			this.InitializeComponent();
			this.canvas.BackColor = Color.White;
			this.canvas.Dock = DockStyle.Fill;
			this.canvas.Click += new EventHandler(this.OnCanvasClick);
			this.canvasPanel.Controls.Add(this.canvas);
		}
		/// <summary>
		/// Only starts the timer; the rest of start-up waits for its first tick.
		/// </summary>
		private void OnFormLoad(object sender, EventArgs e)
		{
			this.startupTimer.Enabled = true;
		}
		/// <summary>
		/// The bytes go to the shared mediaSource, which returns the image through its out
		/// parameter; a null mediaSource also lands in the catch, so the result is null.
		/// </summary>
		private IDisplayTarget LoadSurface(string name)
		{
			IDisplayTarget result;
			try
			{
				// The resource stream is copied into a MemoryStream. If the resource is missing,
				// the catch returns null.
				MemoryStream stream = new MemoryStream();
				Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.GetString(1900) + name + StringResources.GetString(1934)).CopyTo(stream);
				byte[] buffer = stream.GetBuffer();
				// GetBuffer may return an array longer than the data, so the real length is passed
				// with it.
				uint length = (uint)stream.Length;
				mediaSource.WriteBuffer(buffer, length, default(BufferRequest), out result);
			}
			catch
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// This uses a different resource prefix and suffix from LoadSurface, so sounds and images
		/// are looked up under separate names.
		/// </summary>
		private void PlaySound(string name)
		{
			// This has no catch, so a missing sound resource throws to the caller.
			MemoryStream stream = new MemoryStream();
			Assembly.GetExecutingAssembly().GetManifestResourceStream(StringResources.GetString(1946) + name + StringResources.GetString(1980)).CopyTo(stream);
			byte[] data = stream.GetBuffer();
			SoundPlayer player = new SoundPlayer(data);
			player.Play();
		}
		/// <summary>
		/// Setting DialogResult on a modally shown form closes it, and the caller receives Cancel.
		/// </summary>
		private void OnExitClick(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		/// <summary>
		/// The path is PictureFolder concatenated with the name, so any separator between them must
		/// come from those two values.
		/// </summary>
		private void OnSaveClick(object sender, EventArgs e)
		{
			try
			{
				// The width and colour panels are hidden before the capture.
				this.widthPanel.Hide();
				this.colorPicker.Hide();
				// This is inside the try, so a missing sound shows the error message and no
				// capture is made.
				this.PlaySound(StringResources.GetString(1992));
				// The file name comes from the current time. A failure is shown in a message.
				string fileName = string.Format(StringResources.GetString(2004), DateTime.Now) + StringResources.GetString(2044);
				ScreenCapture.SaveToFile(this.canvasPanel, RuntimeState.PictureFolder + fileName);
				MessageBox.Show(StringResources.GetString(2064) + RuntimeState.PictureFolder + fileName + StringResources.GetString(2070), RuntimeState.Label);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, StringResources.GetString(2436));
			}
		}
		/// <summary>
		/// The panels close before the undo; the sound comes last, so a missing sound throws only
		/// after the undo is done.
		/// </summary>
		private void OnUndoClick(object sender, EventArgs e)
		{
			this.widthPanel.Hide();
			this.colorPicker.Hide();
			this.canvas.Undo();
			this.PlaySound(StringResources.GetString(2086));
		}
		private void OnNewClick(object sender, EventArgs e)
		{
			this.widthPanel.Hide();
			this.colorPicker.Hide();
			this.canvas.ResetAll();
			this.PlaySound(StringResources.GetString(2100));
		}
		private void OnColorChanged(object sender, EventArgs e)
		{
			this.canvas.SetPenColor(this.colorPicker.SelectedColor);
			this.colorSwatch.BackColor = this.colorPicker.SelectedColor;
		}
		/// <summary>
		/// Also handles clicks on colorSwatch. If PlaySound throws, widthPanel.Hide is skipped.
		/// </summary>
		private void OnColorButtonClick(object sender, EventArgs e)
		{
			// The colour and width panels are never left open together.
			this.colorPicker.Visible = !this.colorPicker.Visible;
			this.PlaySound(StringResources.GetString(2114));
			this.widthPanel.Hide();
		}
		/// <summary>
		/// Mirrors OnColorButtonClick with the two panels swapped.
		/// </summary>
		private void OnSizeButtonClick(object sender, EventArgs e)
		{
			this.widthPanel.Visible = !this.widthPanel.Visible;
			this.PlaySound(StringResources.GetString(2128));
			this.colorPicker.Hide();
		}
		private void OnCanvasClick(object sender, EventArgs e)
		{
			this.widthPanel.Hide();
			this.colorPicker.Hide();
		}
		/// <summary>
		/// The value stays between Minimum 2 and Maximum 16 from InitializeComponent, and the label
		/// shows the same number.
		/// </summary>
		private void OnWidthChanged(object sender, EventArgs e)
		{
			this.canvas.SetPenWidth(this.widthTrackBar.Value);
			this.widthLabel.Text = this.widthTrackBar.Value.ToString();
		}
		private void OnStartupTimerTick(object sender, EventArgs e)
		{
			// Disabled first so this set-up runs once. It is deferred from Load so the form can
			// show before the COM object and button images load.
			this.startupTimer.Enabled = false;
			// Every LoadSurface call depends on this static source. Before it is set, each load
			// fails inside the catch and returns null.
			mediaSource = new Imaging.ImagingFactory();
			// Moving from the designer value 12 to 2 raises ValueChanged, which sets the pen width
			// through OnWidthChanged.
			this.widthTrackBar.Value = 2;
			this.widthLabel.Text = StringResources.GetString(2218);
			// The picker and swatch start from the canvas ForeColor, so they match it before any
			// choice.
			this.colorPicker.SelectedColor = this.canvas.ForeColor;
			this.colorSwatch.BackColor = this.canvas.ForeColor;
			// One overlay is loaded once and given to each button except exit; any of these loads
			// may be null and is assigned as is.
			IDisplayTarget overlay = this.LoadSurface(StringResources.GetString(2224));
			this.sizeButton.Surface = this.LoadSurface(StringResources.GetString(2240));
			this.sizeButton.Overlay = overlay;
			this.colorButton.Surface = this.LoadSurface(StringResources.GetString(2254));
			this.colorButton.Overlay = overlay;
			this.undoButton.Surface = this.LoadSurface(StringResources.GetString(2272));
			this.undoButton.Overlay = overlay;
			this.saveButton.Surface = this.LoadSurface(StringResources.GetString(2288));
			this.saveButton.Overlay = overlay;
			this.newButton.Surface = this.LoadSurface(StringResources.GetString(2304));
			this.newButton.Overlay = overlay;
			// The exit button gets no overlay, unlike the others.
			this.exitButton.Surface = this.LoadSurface(StringResources.GetString(2322));
			this.openButton.Surface = this.LoadSurface(StringResources.GetString(2338));
			this.openButton.Overlay = overlay;
		}
		/// <summary>
		/// This uses its own ImagingFactory rather than the shared mediaSource, so it does not
		/// depend on the start-up tick having run. Any exception is shown with the same title as
		/// save errors.
		/// </summary>
		private void OnOpenClick(object sender, EventArgs e)
		{
			try
			{
				FolderBrowserForm dialog = new FolderBrowserForm();
				dialog.ShowDialog();
				// Its result and selected path can still be read once it is disposed.
				dialog.Dispose();
				// Only a Yes result loads a picture. Cancel or closing the dialog leaves the
				// canvas as it is.
				if (dialog.DialogResult != DialogResult.Yes)
				{
					return;
				}
				IMediaSource source = new Imaging.ImagingFactory();
				IDisplayTarget picture;
				source.OpenItem(dialog.GetSelectedPath(), out picture);
				this.canvas.SetSurface(picture);
				this.canvas.ResetAll();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, StringResources.GetString(2436));
			}
		}
		/// <summary>
		/// components is disposed only on an explicit dispose; base.Dispose runs in both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// The buttons are 30 pixels wide on row y 0, spaced 33 apart from x 6 to 204, and
		/// canvasPanel starts at y 30, anchored on all sides so it grows with the maximized form.
		/// ValueChanged is attached after Value is set to 12, so that assignment does not call
		/// OnWidthChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.colorSwatch = new Panel();
			this.widthTrackBar = new TrackBar();
			this.widthLabel = new Label();
			this.trackBarPanel = new Panel();
			this.widthPanel = new Panel();
			this.startupTimer = new Timer();
			this.canvasPanel = new Panel();
			this.openButton = new BufferedControl();
			this.colorPicker = new ColorPicker();
			this.undoButton = new BufferedControl();
			this.exitButton = new BufferedControl();
			this.saveButton = new BufferedControl();
			this.newButton = new BufferedControl();
			this.colorButton = new BufferedControl();
			this.sizeButton = new BufferedControl();
			this.trackBarPanel.SuspendLayout();
			this.widthPanel.SuspendLayout();
			this.canvasPanel.SuspendLayout();
			this.SuspendLayout();
			this.colorSwatch.BackColor = Color.Black;
			this.colorSwatch.Location = new Point(4, 3);
			this.colorSwatch.Name = StringResources.GetString(2450);
			this.colorSwatch.Size = new Size(13, 13);
			this.colorSwatch.Click += new EventHandler(this.OnColorButtonClick);
			this.widthTrackBar.LargeChange = 4;
			this.widthTrackBar.Location = new Point(0, 0);
			this.widthTrackBar.Maximum = 16;
			this.widthTrackBar.Minimum = 2;
			this.widthTrackBar.Name = StringResources.GetString(2474);
			this.widthTrackBar.Orientation = Orientation.Vertical;
			this.widthTrackBar.Size = new Size(34, 181);
			this.widthTrackBar.SmallChange = 2;
			this.widthTrackBar.TabIndex = 12;
			this.widthTrackBar.TickFrequency = 2;
			this.widthTrackBar.TickStyle = TickStyle.Both;
			this.widthTrackBar.Value = 12;
			this.widthTrackBar.ValueChanged += new EventHandler(this.OnWidthChanged);
			this.widthLabel.Font = new Font(StringResources.GetString(2496), 12f, FontStyle.Bold);
			this.widthLabel.Location = new Point(22, 1);
			this.widthLabel.Name = StringResources.GetString(2510);
			this.widthLabel.Size = new Size(21, 21);
			this.widthLabel.Text = StringResources.GetString(2532);
			this.widthLabel.TextAlign = ContentAlignment.TopCenter;
			this.trackBarPanel.Controls.Add(this.widthTrackBar);
			this.trackBarPanel.Location = new Point(2, 2);
			this.trackBarPanel.Name = StringResources.GetString(2538);
			this.trackBarPanel.Size = new Size(34, 180);
			this.widthPanel.BackColor = Color.Black;
			this.widthPanel.Controls.Add(this.trackBarPanel);
			this.widthPanel.Location = new Point(8, 31);
			this.widthPanel.Name = StringResources.GetString(2554);
			this.widthPanel.Size = new Size(38, 184);
			this.widthPanel.Visible = false;
			this.startupTimer.Tick += new EventHandler(this.OnStartupTimerTick);
			this.canvasPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.canvasPanel.Controls.Add(this.widthLabel);
			this.canvasPanel.Controls.Add(this.colorSwatch);
			this.canvasPanel.Location = new Point(0, 30);
			this.canvasPanel.Name = StringResources.GetString(2578);
			this.canvasPanel.Size = new Size(240, 290);
			this.openButton.Location = new Point(171, 0);
			this.openButton.Name = StringResources.GetString(2594);
			this.openButton.Size = new Size(30, 30);
			this.openButton.TabIndex = 12;
			this.openButton.Text = StringResources.GetString(2618);
			this.openButton.Click += new EventHandler(this.OnOpenClick);
			this.colorPicker.Location = new Point(2, 31);
			this.colorPicker.Name = StringResources.GetString(2642);
			this.colorPicker.Size = new Size(236, 149);
			this.colorPicker.TabIndex = 10;
			this.colorPicker.Text = StringResources.GetString(2670);
			this.colorPicker.Visible = false;
			this.colorPicker.ColorChanged += new EventHandler(this.OnColorChanged);
			this.undoButton.Location = new Point(72, 0);
			this.undoButton.Name = StringResources.GetString(2698);
			this.undoButton.Size = new Size(30, 30);
			this.undoButton.TabIndex = 8;
			this.undoButton.Text = StringResources.GetString(2716);
			this.undoButton.Click += new EventHandler(this.OnUndoClick);
			this.exitButton.Location = new Point(204, 0);
			this.exitButton.Name = StringResources.GetString(2740);
			this.exitButton.Size = new Size(30, 30);
			this.exitButton.TabIndex = 6;
			this.exitButton.Text = StringResources.GetString(2758);
			this.exitButton.Click += new EventHandler(this.OnExitClick);
			this.saveButton.Location = new Point(138, 0);
			this.saveButton.Name = StringResources.GetString(2782);
			this.saveButton.Size = new Size(30, 30);
			this.saveButton.TabIndex = 5;
			this.saveButton.Text = StringResources.GetString(2800);
			this.saveButton.Click += new EventHandler(this.OnSaveClick);
			this.newButton.Location = new Point(105, 0);
			this.newButton.Name = StringResources.GetString(2824);
			this.newButton.Size = new Size(30, 30);
			this.newButton.TabIndex = 4;
			this.newButton.Text = StringResources.GetString(2844);
			this.newButton.Click += new EventHandler(this.OnNewClick);
			this.colorButton.Location = new Point(39, 0);
			this.colorButton.Name = StringResources.GetString(2868);
			this.colorButton.Size = new Size(30, 30);
			this.colorButton.TabIndex = 3;
			this.colorButton.Text = StringResources.GetString(2888);
			this.colorButton.Click += new EventHandler(this.OnColorButtonClick);
			this.sizeButton.Location = new Point(6, 0);
			this.sizeButton.Name = StringResources.GetString(2912);
			this.sizeButton.Size = new Size(30, 30);
			this.sizeButton.TabIndex = 2;
			this.sizeButton.Text = StringResources.GetString(2928);
			this.sizeButton.Click += new EventHandler(this.OnSizeButtonClick);
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.Black;
			this.ClientSize = new Size(240, 320);
			this.Controls.Add(this.openButton);
			this.Controls.Add(this.widthPanel);
			this.Controls.Add(this.colorPicker);
			this.Controls.Add(this.undoButton);
			this.Controls.Add(this.exitButton);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.newButton);
			this.Controls.Add(this.colorButton);
			this.Controls.Add(this.sizeButton);
			this.Controls.Add(this.canvasPanel);
			this.Location = new Point(0, 0);
			this.Name = StringResources.GetString(2952);
			this.Text = StringResources.GetString(2976);
			this.WindowState = FormWindowState.Maximized;
			this.Load += new EventHandler(this.OnFormLoad);
			this.trackBarPanel.ResumeLayout(false);
			this.widthPanel.ResumeLayout(false);
			this.canvasPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
