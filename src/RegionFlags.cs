namespace Game
{
	/// <summary>
	/// Bit flags that can be combined; all is the sum of every region bit, 31, and must grow if a
	/// region is added.
	/// </summary>
	[System.Flags]
	public enum RegionFlags
    {
		none = 0, forest = 1, ice = 2, desert = 4, lava = 8, dark = 16, all = 31,
    }
}
