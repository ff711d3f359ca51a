using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>Reaches the forms' private parts the way their own handlers do.</summary>
static class Ui
{
	// An exception in a message handler fails the test instead of opening Mono's error dialog.
	static Ui() => Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);

	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	public static T Get<T>(object target, string field) =>
		(T)target.GetType().GetField(field, All).GetValue(target);

	public static object Call(object target, string method, params object[] args)
	{
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			foreach (MethodInfo m in type.GetMethods(All))
				if (m.Name == method && m.GetParameters().Length == args.Length)
					return m.Invoke(target, args);
		}
		throw new MissingMethodException(method);
	}

	/// <summary>Runs the message loop until done() holds or the time is up.</summary>
	public static bool Pump(Func<bool> done, int milliseconds = 5000)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.ElapsedMilliseconds < milliseconds)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(10);
		}
		return done();
	}

	/// <summary>A click as the control raises it.</summary>
	public static void Click(Control control) => Call(control, "OnClick", EventArgs.Empty);

	/// <summary>
	/// Runs action, which opens a modal form, and hands that form to onShown once it shows.
	/// onShown must close it; if it throws, the form is closed and the exception rethrown.
	/// </summary>
	public static void WhileModal(Action action, Action<Form> onShown)
	{
		HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
		Exception failure = null;
		int handled = 0;
		Timer timer = new Timer { Interval = 50 };
		timer.Tick += (sender, e) =>
		{
			Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !seen.Contains(f) && f.Visible);
			if (form == null)
				return;
			seen.Add(form);
			try
			{
				// A second form, such as an error message, is closed and fails the test.
				if (handled++ > 0)
					throw new InvalidOperationException("unexpected form " + form.Text);
				onShown(form);
			}
			catch (Exception ex) { failure = failure ?? ex; form.Close(); }
		};
		timer.Start();
		try { action(); }
		finally { timer.Dispose(); }
		if (failure != null)
			ExceptionDispatchInfo.Capture(failure).Throw();
	}

	/// <summary>Presses at the first point, moves through the rest and releases, pumping pause ms after each move.</summary>
	public static void Drag(Control control, System.Drawing.Point[] points, int pause = 20)
	{
		Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, points[0].X, points[0].Y, 0));
		foreach (System.Drawing.Point point in points.Skip(1))
		{
			Call(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, point.X, point.Y, 0));
			Pump(() => false, pause);
		}
		Call(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, points.Last().X, points.Last().Y, 0));
		Pump(() => false, 50);
	}

	/// <summary>A horizontal line of points from x0 to x1 at y, 10 px apart.</summary>
	public static System.Drawing.Point[] Line(int x0, int x1, int y) =>
		Enumerable.Range(0, (x1 - x0) / 10 + 1).Select(i => new System.Drawing.Point(x0 + 10 * i, y)).ToArray();
}
