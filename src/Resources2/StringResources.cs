namespace Resources2;

/// <summary>
/// The code's hidden string table. It is not decoded here: each entry reads as its own number,
/// so alr(994) gives "994".
/// </summary>
public static class StringResources
{
	public static string alr(int index)
	{
		return index.ToString();
	}

	public static string GetString(int index)
	{
		return index.ToString();
	}
}
