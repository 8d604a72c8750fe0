namespace Game
{
	/// <summary>
	/// Game difficulty; NORMAL is the StateManager default.
	/// </summary>
	public enum RegionDifficulty
    {
		EASY, NORMAL, HARD,
    }
}
