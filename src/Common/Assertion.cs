/// <summary>
/// Checks of the game's own assumptions. A failed check throws an AssertionException.
/// </summary>
public static class Assertion
{
	public class AssertionException : System.Exception
	{
		public AssertionException(string message) : base(message)
		{
		}
	}

	public static void Assert(bool expression, string message = null)
	{
		if(!expression)
		{
			throw new AssertionException(message ?? "Assertion failed");
		}
	}

	public static void AssertNotNull(object pointer, string message = null)
	{
		Assert(pointer != null, message ?? "Null reference");
	}

	public static void AssertNotEmpty(string text, string message = null)
	{
		Assert(!string.IsNullOrEmpty(text), message ?? "Empty string");
	}
}
