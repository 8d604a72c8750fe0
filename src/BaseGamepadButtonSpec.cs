using UnityEngine;
using UnityEngine.UI;
namespace Game{
[CreateAssetMenu(fileName="BaseGamepadButtonSpec",menuName="Spec/Global/Input/GamepadButtons/BaseSingle")]
public class BaseGamepadButtonSpec : BaseSpec{//Requirement: Unique
	public Sprite iconMouseKeyboard;//Required for pc so everyone can play the flow of using the mouse and then swith to gamepad and still understand the commands
	public Sprite iconXbox;
	public Sprite iconNintendo;
	public Sprite iconPlaystation;

	public virtual Sprite GetBrandIcon(BaseInputBrand inputBrand){
		switch(inputBrand){
			case BaseInputBrand.pc:					return iconMouseKeyboard;
			case BaseInputBrand.xbox:				return iconXbox;
			case BaseInputBrand.nintendo:			return iconNintendo;
			case BaseInputBrand.playstation:		return iconPlaystation;
			// Any other brand gets null, which shows an empty sprite.
			default:								return null;
		}
	}
}

}
