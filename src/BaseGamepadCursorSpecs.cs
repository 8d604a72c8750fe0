/*
 * Asset holding two cursor specs: interact when a hovered listener names none, otherwise pointer.
 */
using UnityEngine;
namespace Game{
[CreateAssetMenu(fileName="BaseGamepadCursorSpecs",menuName="Spec/Global/Input/GamepadCursors/BaseList")]
public class BaseGamepadCursorSpecs : BaseSpecList<BaseGamepadCursorSpec>{//Requirement: Unique
	public BaseGamepadCursorSpec pointer;
	public BaseGamepadCursorSpec interact;
}
}
