namespace Configuration;

public partial class RuntimeState
{
	partial void InitializeState(RuntimeState state);
	public static string Label;

	public static string Tag;

	public static int Level;

	public static bool IsEnabled;

	public RuntimeState() { InitializeState(this); }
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
