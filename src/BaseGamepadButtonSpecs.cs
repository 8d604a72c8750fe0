using UnityEngine;
using UnityEngine.UI;
namespace Game{
[CreateAssetMenu(fileName="BaseGamepadButtonSpecs",menuName="Spec/Global/Input/GamepadButtons/BaseList")]
public class BaseGamepadButtonSpecs : BaseSpecList<BaseGamepadButtonSpec>{//Requirement: Unique
	[Header("Special")]
	public BaseGamepadButtonSpec button_start;
	public BaseGamepadButtonSpec button_select;
	[Header("Front")]
	public BaseGamepadButtonSpec button_A;
	public BaseGamepadButtonSpec button_B;
	public BaseGamepadButtonSpec button_X;
	public BaseGamepadButtonSpec button_Y;
	[Header("Back")]
	public BaseGamepadButtonSpec button_LB;//For xbox: sony: - Generally using these to open "Submenus (inventory, unitTreeview, faction, reputations)" and "G-view", with their respecitve "change category with this button"
	public BaseGamepadButtonSpec button_LT;
	public BaseGamepadButtonSpec button_RB;
	public BaseGamepadButtonSpec button_RT;
	[Header("Joysticks")]
	public BaseGamepadButtonSpec button_joystickLeft;
	public BaseGamepadButtonSpec JoystickLeft_dir;
	public BaseGamepadButtonSpec button_joystickRight;
	public BaseGamepadButtonSpec JoystickRight_dir;
	[Header("Dpad")]
	public BaseGamepadButtonSpec dpad;//A generic for when no direction is specified
	public BaseGamepadButtonSpec dpad_left;//For xbox: - | sony: square - select what you want from the ones in the row
	public BaseGamepadButtonSpec dpad_right;//For xbox: - | playstation: circle - inverse of above
	public BaseGamepadButtonSpec dpad_up;//For xbox: - | playstation: triangle - change from one row to the one above e.g. in inventory
	public BaseGamepadButtonSpec dpad_down;//For xbox: - | playstation: cross - change from one row to the one below e.g. in inventory
}

}
