namespace Game
{
	/// <summary>
	/// Map cell kinds: nil, empty, hole, cave or wall.
	/// </summary>
	public enum TileType
	{
		nil, empty, hole, cave, wall
	}
}
