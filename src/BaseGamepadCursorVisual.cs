using UnityEngine;
using UnityEngine.UI;
namespace Game{
public class BaseGamepadCursorVisual : MonoBehaviour{
	[SerializeField]protected Image cursorImage=default;
	[SerializeField]protected BaseTransitionUI transitionUI=default;
	public virtual void Show(bool show){
		if(show){
			// Also reverses a fade-out in progress, and skips restarting when a fade-in is already
			// running.
			if((!gameObject.activeSelf && !transitionUI.onTransitionIn) || transitionUI.onTransitionOut){//Play transition if we are not active (skip if we are coming back before "vanishing and dissapearing"
				transitionUI.StartTransitionIn(false,true);
			}
		}
		if(!show){
			// Also reverses a fade-in in progress, and skips a second fade-out.
			if((gameObject.activeSelf && !transitionUI.onTransitionOut) ||transitionUI.onTransitionIn){
				transitionUI.StartTransitionOut(false);//Deactivation runs either way, thats mainly for the cursor becoming bigger and disappearing with the applied curve which i manage precioslyyy
			}
		}
	}
	public virtual void SetGamepadCursor(BaseGamepadCursorSpec gamepadCursorSpec){
		// A null spec leaves the current sprite in place.
		if(gamepadCursorSpec!=null){
			cursorImage.sprite=gamepadCursorSpec.cursor;
		}
	}
}

}
