/*
 * Renders two display targets into an offscreen bitmap and copies it to the screen on every paint.
 * The overlay fills the whole client area and is drawn only while a mouse button is held, between
 * mouse down and mouse up. The surface is centred and scaled by RuntimeState.Level. Setting either
 * target, resizing, clicking or changing the enabled state repaints the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Configuration;
using Metrics;
using Surfaces;

namespace BufferedPaint
{
// PaintBox
public partial class BufferedControl : Control
{
	partial void InitializeControl(BufferedControl control);
	//variables
	IDisplayTarget draw;
	IDisplayTarget drawend;
	/// <summary>
	/// Set on mouse down and cleared on mouse up; the overlay is painted only while it is true.
	/// </summary>
	bool active = false;
	Bitmap DrawArea;
	Graphics DrawArea_g;
	//accesors
	public IDisplayTarget Surface
	{
		get
		{
			return this.draw;
		}
		set
		{
			this.draw = value;
			Invalidate();
		}
	}
	public IDisplayTarget Overlay
	{
		get
		{
			return this.drawend;
		}
		set
		{
			this.drawend = value;
			Invalidate();
		}
	}
	//constructor
	public BufferedControl()
	{
		InitializeControl(this);
	}
	//events
	protected override void OnPaint(PaintEventArgs e)
	{
		// OnResize discards the bitmap, so recreating it here keeps it matched to the current
		// client size.
		if (this.DrawArea == null)
		{
			this.DrawArea = new Bitmap(ClientSize.Width, ClientSize.Height);
		}
		this.DrawArea_g = Graphics.FromImage(this.DrawArea);
		this.DrawArea_g.Clear(Color.Black);
		// The targets draw through this device context, which must be released before the bitmap
		// is drawn to the screen.
		IntPtr hdc = this.DrawArea_g.GetHdc();
		Rectangle area = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
		if (this.active && this.drawend != null)
		{
			this.drawend.Paint(hdc, ref area, IntPtr.Zero);
		}
		if (this.draw != null)
		{
			MetricsInfo metrics = default(MetricsInfo);
			this.draw.GetMetrics(out metrics);
			// Centres the scaled surface, e.g. width 800, XResolution 320, Level 2 gives left
			// (800-640)/2=80 and right (800+640)/2=720.
			int left = (ClientSize.Width - (int)metrics.XResolution * RuntimeState.Level) / 2;
			int top = (ClientSize.Height - (int)metrics.YResolution * RuntimeState.Level) / 2;
			int right = (ClientSize.Width + (int)metrics.XResolution * RuntimeState.Level) / 2;
			int bottom = (ClientSize.Height + (int)metrics.YResolution * RuntimeState.Level) / 2;
			area = new Rectangle(left, top, right, bottom);
			this.draw.Paint(hdc, ref area, IntPtr.Zero);
		}
		this.DrawArea_g.ReleaseHdc(hdc);
		e.Graphics.DrawImage(this.DrawArea, 0, 0);
		this.DrawArea_g.Dispose();
		base.OnPaint(e);
	}
	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		Focus();
		this.active = true;
		Invalidate();
	}
	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);
		this.active = false;
		Invalidate();
	}
	protected override void OnClick(EventArgs e)
	{
		base.OnClick(e);
		Invalidate();
	}
	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		base.OnKeyPress(e);
		if (e.Handled)
			return;
		int key = Convert.ToInt32(e.KeyChar);
		// Return and Space take the same repaint path as a mouse click.
		if (key == (int)Keys.Return || key == (int)Keys.Space)
		{
			OnClick(null);
		}
	}
	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		if (this.DrawArea != null)
		{
			this.DrawArea.Dispose();
			this.DrawArea = null;
		}
		Invalidate();
	}
	protected override void OnEnabledChanged(EventArgs e)
	{
		base.OnEnabledChanged(e);
		Invalidate();
	}
}
}
