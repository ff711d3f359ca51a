namespace Configuration;

public partial class RuntimeState
{
	partial void InitializeState(RuntimeState state);
	public static string Label;

	public static string PictureFolder;

	public static int Level;

	public static bool IsHvgaScreen;

	public RuntimeState() { InitializeState(this); }
	/// <summary>
	/// Defaults set once before first use: not a 320 x 480 screen, level 2.
	/// </summary>
	static RuntimeState() {
		Label = Resources.StringResources.GetString(1888);
		PictureFolder = "";
		Level = 2;
		IsHvgaScreen = false;
	}
}
