namespace Game
{
	public static class GameConstants
	{
		/// <summary>
		/// Each value is the factor itself, so a multiplier can be sent and compared as an int.
		/// </summary>
		public enum Multiplier
		{
			Multiplier1x = 1,
			Multiplier2x = 2,
			Multiplier3x = 3,
			Multiplier4x = 4,
			Multiplier5x = 5
		}

		/// <summary>
		/// The praise shown at combos 10, 20, 30 and 40, in that order.
		/// </summary>
		public enum ComboText
		{
			Nice,
			Awesome,
			Excellent,
			Perfect
		}
	}
}
