namespace Game
{
	/// <summary>
	/// The build's language. WORLD comes first, so it is the default value.
	/// </summary>
	public enum LocalizationState
	{
		WORLD,
		CHINA
	}
}
