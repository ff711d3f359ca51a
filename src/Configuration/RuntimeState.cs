namespace Configuration;

public partial class RuntimeState
{
	partial void mq(RuntimeState state);
	public static string Label;

	public static string Tag;

	public static int Level;

	public static bool IsEnabled;

	public RuntimeState() { mq(this); }
	/// <summary>
	/// Defaults set once before first use: switch off, level 2.
	/// </summary>
	static RuntimeState() {
		Label = Resources.StringResources.GetString(1888);
		Tag = "";
		Level = 2;
		IsEnabled = false;
	}
}
