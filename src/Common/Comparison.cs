/// <summary>
/// Float comparisons that treat values closer than TOLERANCE as equal.
/// </summary>
public static class Comparison
{
	private const float TOLERANCE = 0.0001f;

	public static bool TolerantEquals(float a, float b)
	{
		return System.Math.Abs(a - b) <= TOLERANCE;
	}

	public static bool TolerantLesserThanOrEquals(float a, float b)
	{
		return a < b || TolerantEquals(a, b);
	}

	public static bool TolerantGreaterThanOrEquals(float a, float b)
	{
		return a > b || TolerantEquals(a, b);
	}
}
