/*
 * Turns one frame of gamepad, or of mouse and keyboard, input into a uniform snapshot that the
 * rest of the game reads by button spec. Each fill method writes the same per-spec button states
 * and four direction vectors. When its device is missing, it calls ResetButtons instead. The Get
 * readers only return what the last fill stored, so a fill must run before reads to see fresh
 * press and release edges.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Game
{
  public class BaseGamepadState
  {
    #region Globals
    private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }
    #endregion

    /// <summary>
    /// Entries are created lazily by FillButton and then reused, so each spec keeps one state
    /// object until ResetButtons clears the dictionary.
    /// </summary>
    protected Dictionary<BaseGamepadButtonSpec, BaseInputButtonState> buttons = new Dictionary<BaseGamepadButtonSpec, BaseInputButtonState>();
    protected Vector2 joystickRight_dir = Vector2.zero;
    /// <summary>
    /// Holds the dpad direction when the dpad is pushed past 0.2, otherwise the left stick
    /// direction.
    /// </summary>
    protected Vector2 joystickLeftDpad_dir = Vector2.zero;
    protected Vector2 joystickLeft_dir = Vector2.zero;
    protected Vector2 dpad_dir = Vector2.zero;
    /// <summary>
    /// True after a fill found its device, false after ResetButtons.
    /// </summary>
    public bool isActive = false;
    /// <summary>
    /// Shared fallback for specs that have no dictionary entry; FillButton never writes it, so its
    /// flags keep their initial values.
    /// </summary>
    protected BaseInputButtonState emptyButton = new BaseInputButtonState();

    #region Filler
    public virtual void FillWithGamepad()
    {
      FillWithGamepad(Gamepad.current);
    }

    public virtual void FillWithGamepad(Gamepad gamepad)
    {
      if (gamepad != null)
      {
        isActive = true;
        BaseGamepadButtonSpecs gamepadButtonSpecs = GHub.configInput.gamepadButtonSpecs;
        // On the Nintendo brand the face buttons are swapped pairwise: A reads east, B south, X
        // north, Y west.
        bool invert = BasePersistentSingleton<DeviceManager>.Instance.currentInputBrand == BaseInputBrand.nintendo;
        FillButton(gamepadButtonSpecs.button_start, gamepad.startButton);
        FillButton(gamepadButtonSpecs.button_select, gamepad.selectButton);
        FillButton(gamepadButtonSpecs.button_A, invert ? gamepad.buttonEast : gamepad.buttonSouth);
        FillButton(gamepadButtonSpecs.button_B, invert ? gamepad.buttonSouth : gamepad.buttonEast);
        FillButton(gamepadButtonSpecs.button_X, invert ? gamepad.buttonNorth : gamepad.buttonWest);
        FillButton(gamepadButtonSpecs.button_Y, invert ? gamepad.buttonWest : gamepad.buttonNorth);
        FillButton(gamepadButtonSpecs.button_LB, gamepad.leftShoulder);
        FillButton(gamepadButtonSpecs.button_LT, gamepad.leftTrigger);
        FillButton(gamepadButtonSpecs.button_RB, gamepad.rightShoulder);
        FillButton(gamepadButtonSpecs.button_RT, gamepad.rightTrigger);
        FillButton(gamepadButtonSpecs.button_joystickLeft, gamepad.leftStickButton);
        FillButton(gamepadButtonSpecs.button_joystickRight, gamepad.rightStickButton);
        FillButton(gamepadButtonSpecs.dpad_left, gamepad.dpad.left);
        FillButton(gamepadButtonSpecs.dpad_right, gamepad.dpad.right);
        FillButton(gamepadButtonSpecs.dpad_up, gamepad.dpad.up);
        FillButton(gamepadButtonSpecs.dpad_down, gamepad.dpad.down);
        this.joystickRight_dir = gamepad.rightStick.value;
        this.joystickLeft_dir = gamepad.leftStick.value;
        // Example: a dpad at (0,1) has magnitude 1 > 0.2, so it wins; an idle dpad (0,0) falls
        // back to the left stick value.
        this.joystickLeftDpad_dir = gamepad.dpad.value.magnitude > 0.2f ? gamepad.dpad.value : gamepad.leftStick.value;
        this.dpad_dir = gamepad.dpad.value;
      }
      else
      {
        // Clears everything so no press or stick value from an earlier frame stays readable once
        // the gamepad is gone.
        ResetButtons();
      }
    }

    public virtual void FillWithMouseAndKeyboard()
    {
      Keyboard keyboard = Keyboard.current;
      Mouse mouse = Mouse.current;
      if (keyboard != null && mouse != null)
      {
        isActive = true;
        BaseGamepadButtonSpecs gamepadButtonSpecs = GHub.configInput.gamepadButtonSpecs;

        FillButton(gamepadButtonSpecs.button_start, keyboard.escapeKey);
        FillButton(gamepadButtonSpecs.button_select, keyboard.enterKey);
        FillButton(gamepadButtonSpecs.button_A, keyboard.spaceKey);
        FillButton(gamepadButtonSpecs.button_B, mouse.leftButton);
        FillButton(gamepadButtonSpecs.button_X, mouse.rightButton);
        FillButton(gamepadButtonSpecs.button_Y, mouse.middleButton);
        FillButton(gamepadButtonSpecs.button_LB, keyboard.qKey);
        FillButton(gamepadButtonSpecs.button_LT, keyboard.zKey);
        FillButton(gamepadButtonSpecs.button_RB, keyboard.eKey);
        FillButton(gamepadButtonSpecs.button_RT, keyboard.xKey);
        FillButton(gamepadButtonSpecs.button_joystickLeft, keyboard.shiftKey);
        FillButton(gamepadButtonSpecs.button_joystickRight, keyboard.ctrlKey);
        FillButton(gamepadButtonSpecs.dpad_left, keyboard.aKey);
        FillButton(gamepadButtonSpecs.dpad_right, keyboard.dKey);
        FillButton(gamepadButtonSpecs.dpad_up, keyboard.wKey);
        FillButton(gamepadButtonSpecs.dpad_down, keyboard.sKey);

        // The right joystick becomes the direction from the screen centre to the mouse. On a
        // 1920x1080 screen a mouse at (1460,540) gives (500,0), normalized to (1,0). A mouse
        // exactly at the centre stays at zero.
        Vector2 centerScreen = new Vector2(Screen.width / 2f, Screen.height / 2f);
        this.joystickRight_dir = new Vector2(mouse.position.x.value - centerScreen.x, mouse.position.y.value - centerScreen.y);
        this.joystickRight_dir.Normalize();
        // D wins over A and W over S when both are held. A diagonal such as (1,1) is normalized to
        // about (0.707,0.707).
        this.joystickLeft_dir = new Vector2()
        {
          x = keyboard.dKey.isPressed ? 1 : keyboard.aKey.isPressed ? -1 : 0,
          y = keyboard.wKey.isPressed ? 1 : keyboard.sKey.isPressed ? -1 : 0,
        };
        this.joystickLeft_dir.Normalize();
        // The dpad direction comes from the arrow keys, while the dpad button specs above come
        // from W, A, S and D.
        this.dpad_dir = new Vector2()
        {
          x = keyboard.rightArrowKey.isPressed ? 1 : keyboard.leftArrowKey.isPressed ? -1 : 0,
          y = keyboard.upArrowKey.isPressed ? 1 : keyboard.downArrowKey.isPressed ? -1 : 0,
        };
        this.dpad_dir.Normalize();
        // Because dpad_dir was normalized, it is either zero or of length 1. Any arrow key
        // therefore overrides the WASD direction.
        this.joystickLeftDpad_dir = this.dpad_dir.magnitude > 0.2f ? this.dpad_dir : this.joystickLeft_dir;
      }
      else
      {
        ResetButtons();
      }
    }

    /// <summary>
    /// Once the dictionary is cleared, every Get reads emptyButton until the next fill recreates
    /// the entries.
    /// </summary>
    public void ResetButtons()
    {
      isActive = false;
      joystickRight_dir = Vector2.zero;
      joystickLeft_dir = Vector2.zero;
      joystickLeftDpad_dir = Vector2.zero;
      dpad_dir = Vector2.zero;
      buttons.Clear();
    }

    /// <summary>
    /// Finds or creates the state for the spec, then copies this frame's press, release and held
    /// flags into it. A null control clears all three flags. Returns the stored state object.
    /// </summary>
    protected virtual BaseInputButtonState FillButton(BaseGamepadButtonSpec gamepadButtonSpec, UnityEngine.InputSystem.Controls.ButtonControl buttonControl)
    {
      BaseInputButtonState buttonState;
      if (this.buttons.ContainsKey(gamepadButtonSpec))
      {
        buttonState = this.buttons[gamepadButtonSpec];
      }
      else
      {
        buttonState = new BaseInputButtonState();
        this.buttons.Add(gamepadButtonSpec, buttonState);
      }

      if (buttonControl != null)
      {
        buttonState.down = buttonControl.wasPressedThisFrame;
        buttonState.up = buttonControl.wasReleasedThisFrame;
        buttonState.hold = buttonControl.isPressed;
      }
      else
      {
        buttonState.down = false;
        buttonState.up = false;
        buttonState.hold = false;
      }
      return buttonState;
    }
    #endregion
    #region Pointer
    /// <summary>
    /// Unknown specs return the shared emptyButton instead of throwing.
    /// </summary>
    protected virtual BaseInputButtonState GetButtonState(BaseGamepadButtonSpec buttonSpec)
    {
      if (!buttons.ContainsKey(buttonSpec))
      {
        return emptyButton;
      }
      return buttons[buttonSpec];
    }

    public virtual bool GetButton(BaseGamepadButtonSpec buttonSpec)
    {
      BaseInputButtonState buttonState = GetButtonState(buttonSpec);
      return buttonState.hold;
    }

    public virtual bool GetButtonUp(BaseGamepadButtonSpec buttonSpec)
    {
      BaseInputButtonState buttonState = GetButtonState(buttonSpec);
      return buttonState.up;
    }

    public virtual bool GetButtonDown(BaseGamepadButtonSpec buttonSpec)
    {
      BaseInputButtonState buttonState = GetButtonState(buttonSpec);
      return buttonState.down;
    }

    /// <summary>
    /// Returns the value stored by the last fill or reset.
    /// </summary>
    public virtual Vector2 GetLeftJoystickValue()
    {
      return joystickLeft_dir * 1;
    }

    public virtual Vector2 GetRightJoystickValue()
    {
      return joystickRight_dir * 1;
    }

    public virtual Vector2 GetDpadValue()
    {
      return dpad_dir * 1;
    }

    public virtual Vector2 GetDpadAndLeftJoystickValue()
    {
      return joystickLeftDpad_dir * 1;
    }
    #endregion
  }
}
