/*
 * Editor-created asset pairing a gamepad cursor sprite with a 2D offset.
 */
using UnityEngine;
namespace Game{
[CreateAssetMenu(fileName="BaseGamepadCursorSpec",menuName="Spec/Global/Input/GamepadCursors/BaseSingle")]
public class BaseGamepadCursorSpec : BaseSpec{//Requirement: Unique
	public Sprite cursor;
	public Vector2 offset=Vector2.zero;
}
}
