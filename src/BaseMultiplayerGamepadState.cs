namespace Game
{
	public class BaseMultiplayerGamepadState : BaseGamepadState
	{
		public bool isGamepad;
		public bool GetAnyButtonDown() { throw new System.NotImplementedException(); }
	}
}
