/*
 * SketchCanvas is a WinForms control that draws freehand strokes into an off-screen bitmap and
 * logs every change to a text script that it can replay. Mouse moves call RenderStroke, which sets
 * each segment's width from its speed, paints it into the buffer and appends a command. OnPaint
 * only copies the buffer to the screen. Colour, line width, active state, moves and clears are
 * recorded through the property setters and Record methods, but only while isPlaying is false.
 * StartTimer makes a timer feed the script back through PlaybackTick, calling the same drawing
 * methods. It pauses after about ten milliseconds of recorded stroke time on each tick.
 */
namespace Sketch
{
	using System;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using Resources;
	public partial class SketchCanvas : Control
	{
		partial void InitializeControl(SketchCanvas control);
		/// <summary>
		/// Command numbers written as the first field of each script entry. PlaybackTick switches
		/// on them, so the values must not change once scripts exist.
		/// </summary>
		private const int CommandForeColor = 1;
		private const int CommandBackColor = 2;
		private const int CommandLineWidth = 3;
		private const int CommandMoveTo = 4;
		private const int CommandStroke = 5;
		private const int CommandClear = 6;
		private const int CommandActive = 7;
		/// <summary>
		/// Environment.TickCount value in milliseconds, taken at mouse down and at each move, used
		/// to time the next segment.
		/// </summary>
		private long lastTick;
		/// <summary>
		/// Width the previous segment ended with. SetPosition resets it to 1, so every new stroke
		/// starts thin.
		/// </summary>
		private double lastWidth;
		private Point lastPoint;
		private Bitmap buffer;
		private Graphics bufferGraphics;
		private bool isDrawing;
		private bool isPlaying;
		private string script;
		/// <summary>
		/// Index into script where the next unread command starts during playback.
		/// </summary>
		private int playbackPosition;
		private int truncateAt;
		private int lineWidth;
		private Timer playbackTimer;
		private int framesPerSecond;
		private bool isActive;
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AppendCommand(int command, object arguments)
		{
			if (truncateAt == -1)
			{
				script = (string)SubstringOf(script, 0, truncateAt);
				truncateAt = -1;
			}
			script = (string)ConcatParts(new object[] { script, "", command, StringResources.GetString(3912), arguments.ToString(), StringResources.GetString(3918) });
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AppendCommand(int command)
		{
			// Overload for commands with no arguments, such as Clear. It writes the command number
			// and a terminator only.
			script = (string)ConcatParts(new object[] { script, "", command, StringResources.GetString(3924) });
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RecordActive(bool active)
		{
			AppendCommand(CommandActive, active ? StringResources.GetString(3936) : StringResources.GetString(3930));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RecordForeColor(Color color)
		{
			// Writes alpha, red, green and blue, in that order. Playback reads fields 2 to 4 as
			// red, green and blue and rebuilds an opaque colour, so alpha is not replayed.
			AppendCommand(CommandForeColor, ConcatParts(new object[] { color.A, StringResources.GetString(3942), color.R, StringResources.GetString(3948), color.G, StringResources.GetString(3954), color.B }));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RecordBackColor(Color color)
		{
			AppendCommand(CommandBackColor, ConcatParts(new object[] { color.A, StringResources.GetString(3960), color.R, StringResources.GetString(3966), color.G, StringResources.GetString(3972), color.B }));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RecordMove(int x, int y)
		{
			AppendCommand(CommandMoveTo, ConcatThree(x, StringResources.GetString(3978), y));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RecordStroke(int x, int y, double elapsed)
		{
			// The time is written with a point whatever the culture, because playback splits the
			// fields at commas and reads them back the same way.
			AppendCommand(CommandStroke, ConcatParts(new object[] { x, StringResources.GetString(3984), y, StringResources.GetString(3990), elapsed.ToString(System.Globalization.CultureInfo.InvariantCulture) }));
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RecordLineWidth(int width)
		{
			AppendCommand(CommandLineWidth, width);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RecordClear()
		{
			AppendCommand(CommandClear);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StartTimer()
		{
			playbackPosition = 0;
			isPlaying = true;
			// The interval is in milliseconds. At the default of 26 frames per second it is 1000 /
			// 26 = 38. FramesPerSecond must be positive here, because zero throws
			// DivideByZeroException.
			SetTimerInterval(playbackTimer, 1000 / framesPerSecond);
			SetTimerEnabled(playbackTimer, true);
			// isPlaying is already true, so RefreshBuffer neither clears nor records. The buffer
			// is cleared by the Clear command that Reset put near the start of the script.
			RefreshBuffer();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PlaybackTick(object sender, EventArgs e)
		{
			// Adds up recorded stroke times during this tick. Only strokes replayed while IsActive
			// is false count toward the pause.
			double elapsed = 0d;
			while (true)
			{
				int end = IndexOfText(script, StringResources.GetString(3996), playbackPosition);
				// No terminator is left after playbackPosition, so playback ends here. This
				// usually happens on the tick after the last command ran.
				if (end == -1)
				{
					SetTimerEnabled(playbackTimer, false);
					isPlaying = false;
					break;
				}
				string command = (string)SubstringOf(script, playbackPosition, end - playbackPosition);
				// Field 0 is the command number and the rest are its arguments. Convert.ToInt16
				// throws FormatException on text it cannot parse.
				string[] parts = command.Split(new char[] { ',' });
				switch (ParseInt16(parts[0]))
				{
				case CommandForeColor:
					SetForeColor(this, MakeColor(ParseInt16(parts[2]), ParseInt16(parts[3]), ParseInt16(parts[4])));
					break;
				case CommandBackColor:
					SetBackColor(this, MakeColor(ParseInt16(parts[2]), ParseInt16(parts[3]), ParseInt16(parts[4])));
					break;
				case CommandLineWidth:
					// Goes through the property rather than the field so that a zero or negative
					// width is ignored. Because isPlaying is true, nothing is re-recorded.
					LineWidth = ParseInt16(parts[1]);
					break;
				case CommandMoveTo:
					SetPosition(ParseInt16(parts[1]), ParseInt16(parts[2]));
					break;
				case CommandStroke:
					{
						double strokeTime = ParseDouble(parts[3]);
						if (!isActive)
						{
							elapsed += strokeTime;
						}
						// Passes false for invalidate, because one InvalidateControl after the
						// loop repaints everything drawn in this tick.
						RenderStroke(ParseInt16(parts[1]), ParseInt16(parts[2]), strokeTime, false);
						break;
					}
				case CommandClear:
					InvalidateControl(this);
					ClearGraphics(bufferGraphics, GetBackColor(this));
					break;
				case CommandActive:
					IsActive = ParseInt16(parts[1]) == 1;
					break;
				}
				playbackPosition = end + 1;
				// Stops once elapsed reaches 0.001, which is 10 ms of mouse time given the
				// tick-to-elapsed scale in OnMouseMove. For example, strokes of 0.0004 each stop
				// after three. The next tick resumes at playbackPosition.
				if (!(elapsed * 1000d < 1d) || playbackPosition >= GetStringLength(script))
				{
					break;
				}
			}
			InvalidateControl(this);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SketchCanvas()
		{
			lastPoint = new Point(0, 0);
			lineWidth = 3;
			playbackTimer = new Timer();
			// Playback speed used by StartTimer.
			framesPerSecond = 26;
			InitializeControl(this);
			// A 1×1 bitmap gives bufferGraphics a value before Reset and the colour setters run.
			// OnResize replaces it with one the size of the control.
			InitializeBitmap(1, 1);
			// These go through the overridden setters, so they append colour commands. Reset then
			// discards them by emptying script and recording the current colours again.
			SetForeColor(this, BlackColor());
			SetBackColor(this, WhiteColor());
			AddTickHandler(playbackTimer, new EventHandler(PlaybackTick));
			Reset();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnPaint(PaintEventArgs e)
		{
			// The whole visible picture comes from the buffer. The control never draws strokes
			// straight to the screen.
			DrawBitmap(GetPaintGraphics(e), buffer, 0, 0);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Mouse input is ignored while a script is replaying, so playback and live drawing
			// never share lastPoint and lastWidth.
			if (!isPlaying && !isDrawing)
			{
				isDrawing = true;
				lastTick = GetTickCount();
				// Records a MoveTo and resets the width, so the first segment of the stroke starts
				// from this point.
				SetPosition(GetMouseX(e), GetMouseY(e));
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (isDrawing)
			{
				isDrawing = false;
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (isDrawing)
			{
				// TickCount is in milliseconds, so 100 ms between moves gives 0.01. The same unit
				// is stored in the script and fed back by playback.
				double elapsed = (GetTickCount() - lastTick) / 10000d;
				lastTick = GetTickCount();
				RenderStroke(GetMouseX(e), GetMouseY(e), elapsed, true);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The bitmap takes the control's new size. Old drawings are lost, and RefreshBuffer
			// then clears the new bitmap and, when not playing, records a Clear.
			InitializeBitmap(GetWidth(this), GetHeight(this));
			RefreshBuffer();
		}
		public bool IsActive
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return isActive;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Only a real change is recorded. During playback the Active command sets this
				// without adding to the script.
				if (isActive != value)
				{
					isActive = value;
					if (!isPlaying)
					{
						RecordActive(value);
					}
				}
			}
		}
		public override Color ForeColor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Recording only on a change keeps repeated assignments of the same colour out of
				// the script.
				if (ColorsDiffer(GetForeColor(this), value))
				{
					base.ForeColor = value;
					if (!isPlaying)
					{
						RecordForeColor(value);
					}
				}
			}
		}
		public override Color BackColor
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (ColorsDiffer(GetBackColor(this), value))
				{
					base.BackColor = value;
					if (!isPlaying)
					{
						RecordBackColor(value);
					}
				}
			}
		}
		public int LineWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return lineWidth;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Widths of zero or less are ignored. Any positive value is recorded, even if it
				// equals the current width.
				if (value > 0)
				{
					lineWidth = value;
					if (!isPlaying)
					{
						RecordLineWidth(value);
					}
				}
			}
		}
		public int FramesPerSecond
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return framesPerSecond;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				framesPerSecond = value;
			}
		}
		public string Status
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// Reports the control's width and height followed by the whole recorded script.
				return (string)ConcatParts(new object[] { "", GetWidth(this), StringResources.GetString(4002), GetHeight(this), StringResources.GetString(4008), script });
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static double Hypotenuse(double x, double y)
		{
			return SquareRoot(x * x + y * y);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected static Point[] BuildStrokePolygon(Point start, Point end, double startWidth, double endWidth)
		{
			double deltaX = end.X - start.X;
			double deltaY = end.Y - start.Y;
			double length = Magnitude(deltaX, deltaY);
			// This is the perpendicular to the segment scaled to startWidth, so the width acts as
			// a half-width on each side. Start (0,0), end (10,0), startWidth 1 and endWidth 3 give
			// (0,1), (0,-1), (10,-3), (10,3). A zero-length segment divides by zero, so
			// RenderStroke calls this only when the point moved.
			double startOffsetX = startWidth * deltaY / length;
			double startOffsetY = startWidth * -deltaX / length;
			double endOffsetX = endWidth * deltaY / length;
			double endOffsetY = endWidth * -deltaX / length;
			Point[] points = new Point[4];
			points[0] = new Point((int)RoundValue(start.X - startOffsetX), (int)RoundValue(start.Y - startOffsetY));
			points[1] = new Point((int)RoundValue(start.X + startOffsetX), (int)RoundValue(start.Y + startOffsetY));
			points[2] = new Point((int)RoundValue(end.X + endOffsetX), (int)RoundValue(end.Y + endOffsetY));
			points[3] = new Point((int)RoundValue(end.X - endOffsetX), (int)RoundValue(end.Y - endOffsetY));
			return points;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Reset()
		{
			// Does nothing during playback, so the script being replayed is never replaced
			// mid-run.
			if (!isPlaying)
			{
				script = "";
				// Every script begins with both colours and a Clear, so replaying it from the
				// start restores the canvas state.
				RecordForeColor(GetForeColor(this));
				RecordBackColor(GetBackColor(this));
				RefreshBuffer();
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetPosition(int x, int y)
		{
			lastWidth = 1d;
			lastPoint.X = x;
			lastPoint.Y = y;
			if (!isPlaying)
			{
				RecordMove(x, y);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void RenderStroke(int x, int y, double elapsed, bool invalidate)
		{
			double scale;
			double damping;
			// Line width picks the constants. Widths of 3 and above grow linearly: 3 gives scale
			// 1300 and damping 1.3, and 5 gives 1500 and 2.5.
			if (lineWidth <= 1)
			{
				scale = 450d;
				damping = 0.001;
			}
			else if (lineWidth == 2)
			{
				scale = 1000d;
				damping = 0.1;
			}
			else
			{
				scale = 1300 + (lineWidth - 3) * 100;
				damping = 1.3 + (lineWidth - 3) * 0.6;
			}
			double distance = Magnitude(x - lastPoint.X, y - lastPoint.Y);
			// A longer move in the same time makes decay larger, which shrinks the carried-over
			// width faster. A larger damping softens that effect.
			double decay = NaturalLog(distance / (0.1 * elapsed + 1d) + 1d) / damping;
			// Math.Round rounds halves to even. For a first segment with lastWidth 1, no distance
			// and elapsed 0.001 at width 3: decay is 0 and the width is round(1 + ln(2.3)) =
			// round(1.83) = 2.
			double width = RoundValue(lastWidth * Exponential(-decay) + NaturalLog(elapsed * scale + 1d));
			if (width < 1d)
			{
				// A rounded width of 0 becomes half the previous width, for example 1 becomes 0.5.
				// This keeps the value above zero.
				width = lastWidth / 2d;
			}
			SolidBrush brush = new SolidBrush(GetForeColor(this));
			if (x != lastPoint.X || y != lastPoint.Y)
			{
				// Uses lastPoint before it is updated below, so the quad spans from the old point
				// to the new one.
				FillPolygon(bufferGraphics, brush, BuildStrokePolygon(lastPoint, new Point(x, y), lastWidth, width));
			}
			int radius = (int)RoundValue(width);
			// A disc of the new width at the segment's start point rounds the joint with the
			// previous segment. It is drawn even when the point has not moved.
			FillCircle(bufferGraphics, brush, lastPoint.X - radius, lastPoint.Y - radius, 2 * radius, 2 * radius);
			brush.Dispose();
			lastPoint.X = x;
			lastPoint.Y = y;
			lastWidth = width;
			if (invalidate)
			{
				InvalidateControl(this);
			}
			if (!isPlaying)
			{
				// Recorded after drawing with the raw elapsed time, so playback recomputes the
				// same width from the same inputs.
				RecordStroke(x, y, elapsed);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void RefreshBuffer()
		{
			// bufferGraphics is null only until the first InitializeBitmap. During playback,
			// clears come from the script's own Clear commands.
			if (bufferGraphics != null && !isPlaying)
			{
				RecordClear();
				ClearGraphics(bufferGraphics, GetBackColor(this));
				InvalidateControl(this);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeBitmap(int width, int height)
		{
			// A zero width or height cannot make a bitmap, so a collapsed control keeps its
			// previous buffer.
			if (width * height == 0)
			{
				return;
			}
			// The bitmap is remade only when the size differs, and its contents are not copied. The
			// old bitmap and its Graphics are released.
			if (buffer == null || GetImageWidth(buffer) != width || GetImageHeight(buffer) != height)
			{
				if (buffer != null)
				{
					bufferGraphics.Dispose();
					buffer.Dispose();
				}
				buffer = new Bitmap(width, height);
				bufferGraphics = (Graphics)CreateGraphicsFromImage(buffer);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SubstringOf(object text, int start, int length)
		{
			return ((string)text).Substring(start, length);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatParts(object parts)
		{
			return string.Concat((object[])parts);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatThree(object first, object second, object third)
		{
			return string.Concat(first, second, third);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTimerInterval(object timer, int interval)
		{
			((Timer)timer).Interval = interval;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetTimerEnabled(object timer, bool enabled)
		{
			((Timer)timer).Enabled = enabled;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int IndexOfText(object text, object value, int start)
		{
			return ((string)text).IndexOf((string)value, start);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static short ParseInt16(object text)
		{
			return System.Convert.ToInt16((string)text);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color MakeColor(int red, int green, int blue)
		{
			return System.Drawing.Color.FromArgb(red, green, blue);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetForeColor(object control, Color color)
		{
			((Control)control).ForeColor = color;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBackColor(object control, Color color)
		{
			((Control)control).BackColor = color;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double ParseDouble(object text)
		{
			// Invariant culture matches the way RecordStroke writes the stroke time, so scripts
			// parse the same under any culture.
			return System.Convert.ToDouble((string)text, System.Globalization.CultureInfo.InvariantCulture);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InvalidateControl(object control)
		{
			((Control)control).Invalidate();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetBackColor(object control)
		{
			return ((Control)control).BackColor;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearGraphics(object graphics, Color color)
		{
			((Graphics)graphics).Clear(color);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetStringLength(object text)
		{
			return ((string)text).Length;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color BlackColor()
		{
			return System.Drawing.Color.Black;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color WhiteColor()
		{
			return System.Drawing.Color.White;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddTickHandler(object timer, object handler)
		{
			((Timer)timer).Tick += (EventHandler)handler;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPaintGraphics(object e)
		{
			return ((PaintEventArgs)e).Graphics;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawBitmap(object graphics, object image, int x, int y)
		{
			((Graphics)graphics).DrawImage((System.Drawing.Image)image, x, y);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTickCount()
		{
			// Milliseconds since system start. Only differences between two readings are used.
			return System.Environment.TickCount;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMouseX(object e)
		{
			return ((MouseEventArgs)e).X;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetMouseY(object e)
		{
			return ((MouseEventArgs)e).Y;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetWidth(object control)
		{
			return ((Control)control).Width;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetHeight(object control)
		{
			return ((Control)control).Height;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Color GetForeColor(object control)
		{
			return ((Control)control).ForeColor;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ColorsDiffer(Color first, Color second)
		{
			// Uses Color equality, which compares more than the ARGB value.
			return first != second;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double SquareRoot(double value)
		{
			return System.Math.Sqrt(value);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double Magnitude(double x, double y)
		{
			return Hypotenuse(x, y);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double RoundValue(double value)
		{
			return System.Math.Round(value);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double NaturalLog(double value)
		{
			return System.Math.Log(value);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double Exponential(double value)
		{
			return System.Math.Exp(value);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FillPolygon(object graphics, object brush, object points)
		{
			((Graphics)graphics).FillPolygon((System.Drawing.Brush)brush, (Point[])points);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void FillCircle(object graphics, object brush, int x, int y, int width, int height)
		{
			((Graphics)graphics).FillEllipse((System.Drawing.Brush)brush, x, y, width, height);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetImageWidth(object image)
		{
			return ((System.Drawing.Image)image).Width;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetImageHeight(object image)
		{
			return ((System.Drawing.Image)image).Height;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateGraphicsFromImage(object image)
		{
			return Graphics.FromImage((System.Drawing.Image)image);
		}
	}
}
