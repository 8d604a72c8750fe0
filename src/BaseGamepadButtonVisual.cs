using UnityEngine;
using UnityEngine.UI;
namespace Game{
public class BaseGamepadButtonVisual : MonoBehaviour{
	/// <summary>
	/// Image is preferred when both are set; with neither, the object hides itself.
	/// </summary>
	[SerializeField]protected Image image=default;//Or sprite renderer, depending on the type of canvas
	[SerializeField]protected SpriteRenderer spriteRenderer=default;
	[SerializeField]protected BaseGamepadButtonSpec gamepadButtonSpec=default;
	protected virtual void Start(){
		SetGamepadButton(gamepadButtonSpec);
	}
	protected virtual void Update(){
		// The icon is refreshed every frame so it follows changes of input brand.
		SetGamepadButton(gamepadButtonSpec);//Cant set this in a togglePanel init because singleton may not be available when setting this up
	}
	public virtual void SetGamepadButton(BaseGamepadButtonSpec gamepadButtonSpec){
		this.gamepadButtonSpec=gamepadButtonSpec;
		if(gamepadButtonSpec!=null){
			var icon=gamepadButtonSpec.GetBrandIcon(BasePersistentSingleton<DeviceManager>.Instance.currentInputBrand);
			if(image!=null){
				image.sprite=icon;
				gameObject.SetActive(true);
			}else if(spriteRenderer!=null){
				spriteRenderer.sprite=icon;
				gameObject.SetActive(true);
			}else{
				gameObject.SetActive(false);
			}
		}else{
			gameObject.SetActive(false);
		}
	}
}

}
