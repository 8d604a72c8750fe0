/*
 * Input device kinds: mouse and keyboard, touch, gamepad, or none.
 */
namespace Game
{
	public enum BaseInputDevice
	{
		none, mouseKeyboard, touch, gamepad
	}
}
