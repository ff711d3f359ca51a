namespace Resources;

/// <summary>
/// The code's hidden string table. It is not decoded here: each entry reads as its own number,
/// so GetString(994) gives "994".
/// </summary>
public static class StringResources
{
	public static string GetString(int index)
	{
		return index.ToString();
	}
}
