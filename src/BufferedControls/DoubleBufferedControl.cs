/*
 * Draws up to four layers into one off-screen bitmap and copies that bitmap to the screen in a
 * single draw on each paint. Each setter stores a layer and invalidates, so the next OnPaint uses
 * it. Mouse down and mouse up switch mouseDragging, which picks either the shadow and overlay pair
 * or the back layer. The foreground layer is painted last in both cases. The bitmap is kept
 * between paints and dropped on resize so that it follows ClientSize.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Surfaces;
using Metrics;
using Configuration;

namespace BufferedControls
{
	public partial class DoubleBufferedControl : Control
	{
		partial void InitializeControl(DoubleBufferedControl control);
		private IDisplayTarget foregroundLayer;
		private IDisplayTarget backLayer;
		private IDisplayTarget overlayLayer;
		private IDisplayTarget shadowLayer;
		/// <summary>
		/// Set true by OnMouseDown and false by OnMouseUp; OnPaint reads it to choose which layers
		/// to draw.
		/// </summary>
		private bool mouseDragging = false; //Mouse Dragging
		/// <summary>
		/// Created on first paint at the client size, then disposed and set to null in OnResize so
		/// the next paint rebuilds it at the new size.
		/// </summary>
		private System.Drawing.Bitmap bufferBitmap;
		/// <summary>
		/// Only valid inside OnPaint: it is created from bufferBitmap at the start of each paint
		/// and disposed at the end.
		/// </summary>
		private System.Drawing.Graphics bufferGraphics;

		public IDisplayTarget GetForegroundLayer()
		{
			return foregroundLayer;
		}

		public void SetForegroundLayer(IDisplayTarget layer)
		{
			foregroundLayer = layer;
			Invalidate();
		}

		public IDisplayTarget GetBackLayer()
		{
			return backLayer;
		}

		public void SetBackLayer(IDisplayTarget layer)
		{
			backLayer = layer;
			Invalidate();
		}

		public IDisplayTarget GetOverlayLayer()
		{
			return overlayLayer;
		}

		public void SetOverlayLayer(IDisplayTarget layer)
		{
			overlayLayer = layer;
			Invalidate();
		}

		public IDisplayTarget GetShadowLayer()
		{
			return shadowLayer;
		}

		public void SetShadowLayer(IDisplayTarget layer)
		{
			shadowLayer = layer;
			Invalidate();
		}

		public DoubleBufferedControl()
		{
			// Runs the partial hook; if no part implements it, the call is removed and the
			// constructor does nothing more.
			InitializeControl(this);
		}
		protected override void OnPaint(PaintEventArgs e){
			
			IntPtr hdc;
			System.Drawing.Rectangle pstRectInvalidate;
			if (bufferBitmap == null)
			{
				bufferBitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
			}
			bufferGraphics = System.Drawing.Graphics.FromImage(bufferBitmap);
			// Areas that no layer paints stay black instead of keeping the previous frame.
			bufferGraphics.Clear(Color.Black);
			// Every layer paints through this device context, and it must be released before the
			// bitmap is drawn with GDI+ below.
			hdc = bufferGraphics.GetHdc();
			pstRectInvalidate = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
			if (mouseDragging)
			{
				if (shadowLayer != null)
				{
					// The shadow layer receives the whole client rectangle.
					shadowLayer.Paint(hdc, ref pstRectInvalidate, IntPtr.Zero);
				}
				if (overlayLayer != null)
				{
					MetricsInfo overlayMetrics;
					overlayLayer.GetMetrics(out overlayMetrics);
					// With Level 2 and XResolution 100, x is 98 and width is (100 + 49) * 2 = 298,
					// so the right edge is at 396.
					pstRectInvalidate = new Rectangle(49 * RuntimeState.Level, 0, ((int)overlayMetrics.XResolution + 49) * RuntimeState.Level, (int)overlayMetrics.YResolution * RuntimeState.Level);
					overlayLayer.Paint(hdc, ref pstRectInvalidate, IntPtr.Zero);
				}
			}
			else if (backLayer != null)
			{
				MetricsInfo backMetrics;
				backLayer.GetMetrics(out backMetrics);
				pstRectInvalidate = new Rectangle(49 * RuntimeState.Level, 0, ((int)backMetrics.XResolution + 49) * RuntimeState.Level, (int)backMetrics.YResolution * RuntimeState.Level);
				backLayer.Paint(hdc, ref pstRectInvalidate, IntPtr.Zero);
			}
			if (foregroundLayer != null)
			{
				MetricsInfo foregroundMetrics;
				foregroundLayer.GetMetrics(out foregroundMetrics);
				// The foreground layer is painted after whichever branch ran, so it lands on top;
				// with Level 1 and XResolution 300, x is 2 and width is 302.
				pstRectInvalidate = new Rectangle(2 * RuntimeState.Level, 0, ((int)foregroundMetrics.XResolution + 2) * RuntimeState.Level, (int)foregroundMetrics.YResolution * RuntimeState.Level);
				foregroundLayer.Paint(hdc, ref pstRectInvalidate, IntPtr.Zero);
			}
			// Must come before DrawImage, because the bitmap cannot be used by GDI+ while its
			// device context is held.
			bufferGraphics.ReleaseHdc(hdc);
			e.Graphics.DrawImage(bufferBitmap, 0, 0);
			bufferGraphics.Dispose();
			base.OnPaint(e);
		}
		
		/// <summary>
		/// Taking focus lets later key presses reach OnKeyPress.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e){
			base.OnMouseDown(e);
			Focus();
			mouseDragging = true;
			Invalidate();
		}
		protected override void OnMouseUp(MouseEventArgs e){
			base.OnMouseUp(e);
			mouseDragging = false;
			Invalidate();
		}
		protected override void OnClick(EventArgs e){
			base.OnClick(e);
			Invalidate();
		}
		///<summary>
		///Treats Enter and Space as a click.
		///</summary>
		///<param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs">KeyPressEventArgs</see></param>
		protected override void OnKeyPress (KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// Does nothing more if a KeyPress handler already marked the key handled.
			if (e.Handled) { return; }
			int keyCode = Convert.ToInt32(e.KeyChar);
			// Keys.Space is 32 and Keys.Return is 13, the same codes as the space and
			// carriage-return characters.
			if (keyCode == (int)Keys.Space || keyCode == (int)Keys.Return) {
				// Click subscribers receive null as the event arguments here.
				OnClick (null);
			}
		}
		protected override void OnResize (EventArgs e)
		{
			base.OnResize (e);
			// Disposed and set to null so that OnPaint allocates a bitmap at the new ClientSize.
			if (bufferBitmap != null) {
				bufferBitmap.Dispose();
				bufferBitmap = null;
			}
			Invalidate ();
		}
		///<remarks>Repaint the control when its enabled state changes.</remarks>
		protected override void OnEnabledChanged(EventArgs e){
			base.OnEnabledChanged(e);
			Invalidate();
		}
	}
}
