/*
 * Three difficulty levels, numbered 0 to 2 in the order listed.
 */
namespace Game
{
	public enum Difficulty
	{
		EASY,
		MEDIUM,
		HARD
	}
}
