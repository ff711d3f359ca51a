/*
 * A WinForms control that captures freehand mouse strokes, draws them into the BackBuffer bitmap
 * as the mouse moves, and copies that bitmap to the screen on each paint. A mouse press records
 * the pen colour into history and a release stores the collected points in strokes as a Point[],
 * so the two lists stay index-aligned with one colour string per stroke. RenderHistory replays
 * every stored stroke from those parallel lists, and Undo and resizing rebuild the buffer through
 * it. The buffer's backdrop comes either from an IDisplayTarget painted through a device context
 * or from a plain BackColor fill.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using Surfaces;

namespace App.Drawing
{
    public partial class DrawingCanvas : Control
    {
        partial void InitializeControl();
        /// <summary>
        /// Off-screen image that holds every drawn stroke; bufferGraphics draws into it and OnPaint
        /// copies it onto the control.
        /// </summary>
        public Bitmap BackBuffer;
        Graphics bufferGraphics;
        Pen pen;
        Color penColor;
        /// <summary>
        /// Finished strokes, each a Point[]; entry i belongs with the colour string at history
        /// index i.
        /// </summary>
        ArrayList strokes;
        /// <summary>
        /// Points of the stroke in progress, collected as boxed Point values between mouse down and
        /// mouse up.
        /// </summary>
        ArrayList currentStroke;
        /// <summary>
        /// Previous mouse position, which anchors each new segment; being a struct field, it is
        /// updated in place through X and Y.
        /// </summary>
        Point lastPoint;
        bool isDrawing;
        public event EventHandler Changed;

        IDisplayTarget surface;
        Bitmap surfaceBitmap;
        Graphics surfaceGraphics;
        bool isBusy;
        /// <summary>
        /// Width 1 draws thin lines; any other value draws discs of radius penWidth - 1 joined by
        /// bands.
        /// </summary>
        int penWidth;
        /// <summary>
        /// One "A,R,G,B" colour string per stroke, written by RecordColor and parsed by
        /// RenderHistory.
        /// </summary>
        ArrayList history;

        /// <summary>
        /// Returns the live list rather than a copy, so a caller's changes alter the canvas's
        /// strokes directly.
        /// </summary>
        public ArrayList GetStrokes()
        {
            return strokes;
        }

        /// <summary>
        /// Only strokes is replaced and history is left as it is, so RenderHistory draws nothing
        /// until both counts match again.
        /// </summary>
        public void SetStrokes(ArrayList value)
        {
            strokes = value;
            Invalidate();
        }

        public IDisplayTarget GetSurface()
        {
            return surface;
        }

        public void SetSurface(IDisplayTarget value)
        {
            surface = value;
            Invalidate();
        }

        public bool GetIsBusy()
        {
            return isBusy;
        }

        public void SetIsBusy(bool value)
        {
            isBusy = value;
        }

        public Color GetPenColor()
        {
            return penColor;
        }

        /// <summary>
        /// The drawing pen picks up the new colour only when EnsureBackBuffer rebuilds it, which
        /// this Invalidate triggers through OnPaint.
        /// </summary>
        public void SetPenColor(Color value)
        {
            penColor = value;
            Invalidate();
        }

        public int GetPenWidth()
        {
            return penWidth;
        }

        public void SetPenWidth(int value)
        {
            penWidth = value;
            Invalidate();
        }

        public ArrayList GetHistory()
        {
            return history;
        }

        public void SetHistory(ArrayList value)
        {
            history = value;
        }

        public DrawingCanvas()
        {
            strokes = new ArrayList();

            currentStroke = new ArrayList();
            lastPoint = new Point(0, 0);
            history = new ArrayList();
            InitializeControl();
            isBusy = false;
            penColor = Color.Black;
        }

        void RecordColor(Color color)
        {
            // Black is stored as "255,0,0,0"; RenderHistory reads only fields 1 to 3, so replayed
            // strokes come back fully opaque.
            history.Add(color.A + "," + color.R + "," + color.G + "," + color.B);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.surfaceBitmap == null)
            {
                this.surfaceBitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
            }
            if (surfaceGraphics != null)
                surfaceGraphics.Dispose();
            // Each paint disposes the old surfaceGraphics and points the field at a fresh Graphics
            // on surfaceBitmap.
            surfaceGraphics = Graphics.FromImage(surfaceBitmap);
            surfaceGraphics.Clear(Color.Black);
            // Rebuilds the pen from penColor and resizes the buffer if needed before it is shown.
            EnsureBackBuffer();
            e.Graphics.DrawImage(BackBuffer, 0, 0);
            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty so no background erase runs; the BackBuffer image drawn in OnPaint covers the
        /// control.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A second press during a stroke is ignored, so history gains only one colour per
            // stroke.
            if (isDrawing)
                return;
            isDrawing = true;
            lastPoint.X = e.X;
            lastPoint.Y = e.Y;
            currentStroke.Clear();
            currentStroke.Add(lastPoint);
            RecordColor(penColor);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // isBusy becomes true on every release, even when no stroke was in progress.
            isBusy = true;
            if (!isDrawing)
                return;
            isDrawing = false;
            Point[] points = new Point[currentStroke.Count];
            for (int i = 0; i < currentStroke.Count; i++)
            {
                Point point = (Point)currentStroke[i];
                points[i].X = point.X;
                points[i].Y = point.Y;
            }
            // Adding the stroke here, after RecordColor ran at the press, keeps strokes and
            // history the same length.
            strokes.Add(points);
            currentStroke.Clear();
            OnChanged();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!isDrawing)
                return;
            currentStroke.Add(new Point(e.X, e.Y));
            // Width 1 draws a thin segment straight into the buffer with the pen built by
            // EnsureBackBuffer.
            if (penWidth == 1)
            {
                bufferGraphics.DrawLine(this.pen, lastPoint.X, lastPoint.Y, e.X, e.Y);
            }
            else
            {
                // Example: penWidth 3 gives radius 2, a 4 by 4 disc centred on the cursor; the
                // band between the two discs has the same half-width, so consecutive segments join
                // without gaps.
                int radius = penWidth - 1;
                SolidBrush brush = new SolidBrush(this.penColor);
                bufferGraphics.DrawEllipse(this.pen, e.X - radius, e.Y - radius, 2 * radius, 2 * radius);
                bufferGraphics.FillEllipse(brush,
                    (e.X - radius), (e.Y - radius), (2 * radius), (2 * radius));
                // Equal points would give BuildStrokePolygon a zero length, so the band is drawn
                // only after real movement.
                if (e.X != lastPoint.X || e.Y != lastPoint.Y)
                {
                    bufferGraphics.DrawPolygon(this.pen, BuildStrokePolygon(lastPoint, new Point(e.X, e.Y), radius, radius));
                    bufferGraphics.FillPolygon(brush,
                        BuildStrokePolygon(lastPoint, new Point(e.X, e.Y), radius, radius));
                }
                brush.Dispose();
            }
            lastPoint.X = e.X;
            lastPoint.Y = e.Y;
            // The segment is already in BackBuffer, so the repaint only copies the bitmap.
            Invalidate();
        }

        /// <summary>
        /// Builds a quadrilateral around the segment by offsetting each end along the unit
        /// perpendicular (dy, -dx)/length, by d at p1 and t at p2. Example: p1 (0,0), p2 (10,0), d
        /// = t = 2 gives length 10, startY -2, and corners (0,2), (0,-2), (10,-2), (10,2), a band 4
        /// pixels wide.
        /// </summary>
        protected static Point[] BuildStrokePolygon(Point p1, Point p2, double d, double t)
        {
            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;
            double length = ComputeDistance(dx, dy);
            double startX = d * dy / length;
            double startY = d * -dx / length;
            double endX = t * dy / length;
            double endY = t * -dx / length;
            Point[] pts = new Point[4];
            pts[0] = new Point((int)Math.Round(p1.X - startX), (int)Math.Round(p1.Y - startY));
            pts[1] = new Point((int)Math.Round(p1.X + startX), (int)Math.Round(p1.Y + startY));
            pts[2] = new Point((int)Math.Round(p2.X + endX), (int)Math.Round(p2.Y + endY));
            pts[3] = new Point((int)Math.Round(p2.X - endX), (int)Math.Round(p2.Y - endY));
            return pts;
        }

        static double ComputeDistance(double x, double y)
        {
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Draws every stored stroke onto the existing buffer without clearing it; Undo clears
        /// first through ResetBackBuffer, while OnResize relies on EnsureBackBuffer remaking the
        /// buffer when the size changed.
        /// </summary>
        public void RenderHistory()
        {
            EnsureBackBuffer();
            // When the two lists disagree in length, no colour can be paired with each stroke, so
            // only a repaint is requested.
            if (strokes == null || history == null || history.Count != strokes.Count)
            {
                Invalidate();
                return;
            }
            for (int stroke = 0; stroke < strokes.Count; stroke++)
            {
                Point[] pts = (Point[])strokes[stroke];
                Point origin = new Point(0, 0);
                // Splits the "A,R,G,B" string; Color.FromArgb with three values gives an opaque
                // colour.
                string[] rgb = history[stroke].ToString().Split(',');
                Color colorRGB = Color.FromArgb(Convert.ToInt16(rgb[1]),
                                      Convert.ToInt16(rgb[2]), Convert.ToInt16(rgb[3]));
                Pen p = new Pen(colorRGB);
                SolidBrush brush = new SolidBrush(colorRGB);
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                // A single-point stroke has no segment to draw.
                if (pts.Length <= 1)
                {
                    p.Dispose();
                    brush.Dispose();
                    continue;
                }
                for (int i = 1; i < pts.Length; i++)
                {
                    // A segment touching (0,0) is skipped entirely, so points at the origin act as
                    // breaks in the stroke.
                    if (pts[i - 1] == origin || pts[i] == origin)
                        continue;
                    if (penWidth == 1)
                    {
                        bufferGraphics.DrawLine(p, pts[i - 1].X, pts[i - 1].Y, pts[i].X, pts[i].Y);
                        continue;
                    }
                    // Every stroke is replayed with the current penWidth, using the same
                    // disc-and-band shapes as OnMouseMove.
                    int radius = penWidth - 1;
                    bufferGraphics.DrawEllipse(p, pts[i].X - radius, pts[i].Y - radius, 2 * radius, 2 * radius);
                    bufferGraphics.FillEllipse(brush, pts[i].X - radius, pts[i].Y - radius, 2 * radius, 2 * radius);
                    if (pts[i].X == pts[i - 1].X && pts[i].Y == pts[i - 1].Y)
                        continue;
                    bufferGraphics.DrawPolygon(p, BuildStrokePolygon(pts[i - 1], pts[i], radius, radius));
                    bufferGraphics.FillPolygon(brush,
                        BuildStrokePolygon(pts[i - 1], pts[i], radius, radius));
                }
                p.Dispose();
                brush.Dispose();
                // lastPoint ends at the final point of the last stroke replayed.
                lastPoint.X = pts[pts.Length - 1].X;
                lastPoint.Y = pts[pts.Length - 1].Y;
            }
            Invalidate();
        }

        public void Undo()
        {
            EnsureBackBuffer();
            // With one stroke or none left, undoing empties both lists and the buffer.
            if (strokes.Count <= 1)
            {
                ResetAll();
            }
            else
            {
                // The buffer is cleared before the last stroke and colour are removed, so
                // RenderHistory repaints only the strokes that remain.
                ResetBackBuffer();
                strokes.RemoveAt(strokes.Count - 1);
                history.RemoveAt(history.Count - 1);
                RenderHistory();
            }
            Invalidate();
        }

        public void ResetAll()
        {
            strokes.Clear();
            history.Clear();
            ResetBackBuffer();
            Invalidate();
        }

        /// <summary>
        /// Rebuilds the pen on every call so it follows penColor; the buffer is remade only when
        /// missing or when its size differs from Width and Height.
        /// </summary>
        private void EnsureBackBuffer()
        {
            if (pen != null)
                pen.Dispose();
            pen = new System.Drawing.Pen(penColor);
            if (BackBuffer == null || BackBuffer.Width != Width || BackBuffer.Height != Height)
            {
                ResetBackBuffer();
            }
        }

        private void ResetBackBuffer()
        {
            if (surface != null)
            {
                // Both bitmaps are made, or remade at the control's size, before the surface
                // paints into surfaceBitmap through a device context. ReleaseHdc must come before
                // that Graphics is used again.
                if (surfaceGraphics == null || BackBuffer == null || BackBuffer.Size != ClientSize)
                {
                    this.BackBuffer = new Bitmap(ClientSize.Width, ClientSize.Height);
                    this.bufferGraphics = Graphics.FromImage(this.BackBuffer);
                    this.surfaceBitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
                    this.surfaceGraphics = Graphics.FromImage(this.surfaceBitmap);
                }
                // The surface paints the whole client rectangle into surfaceBitmap through this
                // device context.
                IntPtr hdc = surfaceGraphics.GetHdc();
                Rectangle rect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
                surface.Paint(hdc, ref rect, IntPtr.Zero);
                surfaceGraphics.ReleaseHdc(hdc);
                // surfaceGraphics is pointed at BackBuffer and disposed after the copy; OnPaint
                // gives the field a fresh Graphics on surfaceBitmap.
                surfaceGraphics = Graphics.FromImage(this.BackBuffer);
                bufferGraphics.DrawImage(this.surfaceBitmap, 0, 0);
                surfaceGraphics.Dispose();
                Invalidate();
                return;
            }

            // Without a surface, the buffer is cleared to BackColor and given a 1-pixel black
            // border. The old buffer and its Graphics are released first.
            if (this.bufferGraphics != null)
                this.bufferGraphics.Dispose();
            if (this.BackBuffer != null)
                this.BackBuffer.Dispose();
            this.BackBuffer = new Bitmap(ClientSize.Width, ClientSize.Height);
            this.bufferGraphics = Graphics.FromImage(this.BackBuffer);
            bufferGraphics.Clear(BackColor);
            Pen p = new Pen(Color.FromArgb(0, 0, 0));
            Rectangle border = ClientRectangle;
            border.Width = border.Width - 1;

            border.Height = border.Height - 1;
            bufferGraphics.DrawRectangle(p, border);
            p.Dispose();
        }

        /// <summary>
        /// Raised once per completed stroke from OnMouseUp, with the canvas as sender.
        /// </summary>
        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // RenderHistory remakes the buffer at the new size and redraws every stroke on it.
            RenderHistory();
            Invalidate();
        }
    }
}
