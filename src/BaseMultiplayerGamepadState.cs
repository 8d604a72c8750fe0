using UnityEngine.InputSystem;

namespace Game
{
  /// <summary>
  /// A player's gamepad state that remembers whether a gamepad or the mouse and keyboard filled
  /// it, so the multiplayer manager can keep each slot on the same kind of device.
  /// </summary>
  public class BaseMultiplayerGamepadState : BaseGamepadState
  {
    public bool isGamepad;

    public override void FillWithGamepad(Gamepad gamepad)
    {
      isGamepad = true;
      base.FillWithGamepad(gamepad);
    }

    public override void FillWithMouseAndKeyboard()
    {
      isGamepad = false;
      base.FillWithMouseAndKeyboard();
    }

    public bool GetAnyButtonDown()
    {
      foreach (BaseInputButtonState buttonState in buttons.Values)
      {
        if (buttonState.down)
        {
          return true;
        }
      }
      return false;
    }
  }
}
