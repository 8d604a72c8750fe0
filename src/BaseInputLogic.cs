using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
namespace Game{
/// <summary>
/// Reads mouse, touch or gamepad each frame into one BasePointerState, then feeds it to every
/// advanced listener; in gamepad mode it also moves, snaps and clamps a virtual cursor.
/// </summary>
public class BaseInputLogic : MonoBehaviour{
	//Vars
	[Header("Misc")]
	public Camera cam;
	[SerializeField]protected EventSystem eventSystem=default;
	[SerializeField]protected BaseTooltipsPanel tooltipsPanel=default;
	/// <summary>
	/// Raycast buffer and event data are only created in Start when an EventSystem is assigned;
	/// while they are null no hover or block check runs.
	/// </summary>
	protected List<RaycastResult> result;
	protected PointerEventData pData;
	/// <summary>
	/// Previous frame's state, used for hover enter and exit, auto-snap timing and the starting
	/// position of a new state.
	/// </summary>
	protected BasePointerState lastPointerState;//Useful
	/// <summary>
	/// Built lazily once per frame by GetPointerState and dropped in LateUpdate, so every caller in
	/// one frame shares the same instance.
	/// </summary>
	protected BasePointerState pointerState;//Current info
	[Header("Gamepad")]
	[SerializeField]protected bool allowWorldGamepadCursor=default;
	[SerializeField]protected bool allowWorldGamepadSnapping=default;
	[SerializeField]protected bool allowUIGamepadCursor=default;
	[SerializeField]protected bool allowUIGamepadSnapping=default;
	[SerializeField]protected BaseGamepadCursorVisual gamepadCursorVisual=default;
	protected BaseGamepadState gamepadState=new BaseGamepadState();
	protected float gamepadDirectionHoldTime=0;
	protected float gamepadDirectionTickTime=0;
	/// <summary>
	/// True after a snap triggered by a cursor move or dpad snap, so the next wait uses the shorter
	/// consecutive time instead of the first-wait time.
	/// </summary>
	protected bool gamepadSnapped=false;//Cache
	/// <summary>
	/// Seconds spent resting over the same listener; once it reaches gamepad_cursor_autoSnapTime
	/// the cursor is pulled to that listener's centre.
	/// </summary>
	protected float gamepadAutoSnapTime=0;//Debounce

	//Properties
	GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;
	BaseInputManager IM => BasePersistentSingleton<InputManager>.Instance;

	//Main
	protected virtual void Start(){
		if(eventSystem){
			result=new List<RaycastResult>();
			pData=new PointerEventData(eventSystem);
		}
	}
	protected virtual void Update(){
		//Update pointer state
		BasePointerState cPointerState=null;
		if(GHub.IsMouseKeyboard){
			Cursor.visible=true;
			gamepadCursorVisual.gameObject.SetActive(false);
			cPointerState=GetPointerState();
			UpdateMouse(cPointerState);
		}else if(GHub.IsGamepad){
			Cursor.visible=false;
			// Gamepad buttons must be sampled before UpdateGamepad and before the state is built,
			// or down and up edges would lag a frame.
			gamepadState.FillWithGamepad();
			// Runs before GetPointerState so the state takes the cursor position from after this
			// frame's move or snap.
			UpdateGamepad();
			cPointerState=GetPointerState();
		}else if(GHub.IsTouch){
			Cursor.visible=false;
			gamepadCursorVisual.gameObject.SetActive(false);
			cPointerState=GetPointerState();
		}
		//Update listeners
		bool cancel=ShouldReactToCancel();
		// Iterates over a copy so listeners can register or unregister during their update.
		foreach(var i in IM.GetInputListenersCopy()){
			if(i is BaseInputListenerAdvanced il){
				il.UpdateListener(cPointerState,cancel);
			}
		}
	}
	protected virtual void LateUpdate(){
		// Rolling the state over here makes the next frame's first GetPointerState call rebuild
		// it.
		lastPointerState=pointerState;
		pointerState=null;
	}
	/// <summary>
	/// forceEvaluate rebuilds the state even if one exists this frame; gamepad logic needs this
	/// after moving the cursor within the same frame.
	/// </summary>
	public virtual BasePointerState GetPointerState(bool forceEvaluate=false){
		//Forced stuff
		if(pointerState==null || forceEvaluate){
			//New pointer state
			pointerState=new BasePointerState();
			//Useful
			if(lastPointerState!=null){
				// Touch keeps the last position when no single finger is down, because the touch
				// branch leaves position untouched then.
				pointerState.position=lastPointerState.position;
			}
			//Fill with values
			if(GHub.IsMouseKeyboard){
				pointerState.position=BaseInputWrapper.GetMousePosition();
				pointerState.active=true;
				pointerState.down=BaseInputWrapper.GetMouseButtonDown((int)PointerEventData.InputButton.Left);
				pointerState.holding=BaseInputWrapper.GetMouseButton((int)PointerEventData.InputButton.Left);
				pointerState.up=BaseInputWrapper.GetMouseButtonUp((int)PointerEventData.InputButton.Left);
				pointerState.secondaryDown=BaseInputWrapper.GetMouseButtonDown((int)PointerEventData.InputButton.Right);
				pointerState.secondaryHolding=BaseInputWrapper.GetMouseButton((int)PointerEventData.InputButton.Right);
				pointerState.secondaryUp=BaseInputWrapper.GetMouseButtonUp((int)PointerEventData.InputButton.Right);
			}else if(GHub.IsTouch){
				// With zero or two or more touches the state stays inactive, so multi-touch is
				// ignored rather than picking a finger.
				if(BaseInputWrapper.GetTouchCount()==1){//I only care about the first touch
					pointerState.position=BaseInputWrapper.GetTouch(0).position;
					pointerState.active=true;//Disregarding other touches for better feeling
					pointerState.down=BaseInputWrapper.GetTouch(0).phase==BaseTouchPhase.began;
					pointerState.holding=true;//Always true for touch
					pointerState.up=BaseInputWrapper.GetTouch(0).phase==BaseTouchPhase.ended;//I dont care if its cancelled
				}
			}else if(GHub.IsGamepad){
				// The cursor transform is read in screen space here, matching the bounds used by
				// ClampGamepadCursorPos.
				pointerState.position=gamepadCursorVisual.transform.position;//Cant use BaseExtensions.GetPosXY because corners are 0 not half of the size
				pointerState.active=true;
				pointerState.down=gamepadState.GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_A);
				pointerState.holding=gamepadState.GetButton(GHub.configInput.gamepadButtonSpecs.button_A);
				pointerState.up=gamepadState.GetButtonUp(GHub.configInput.gamepadButtonSpecs.button_A);
				pointerState.secondaryDown=gamepadState.GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_B);
				pointerState.secondaryHolding=gamepadState.GetButton(GHub.configInput.gamepadButtonSpecs.button_B);
				pointerState.secondaryUp=gamepadState.GetButtonUp(GHub.configInput.gamepadButtonSpecs.button_B);
			}
			//Depending on position
			if(pointerState.active && pData!=null && result!=null){
				//RayCast to get Object
				pData.position=pointerState.position;
				// RaycastAll clears and refills the shared list, so its contents are only valid
				// until the next raycast.
				eventSystem.RaycastAll(pData,result);
				if(result.Count>0){
					//First elem to check for hover
					if(result[0].gameObject.TryGetComponent(out BaseInputListenerAdvanced il)){
						pointerState.hoveringListener=il;
					}
					//Any UI element (area block) in its way
					foreach(var i in result){
						// Every hit with a RectTransform counts as UI, not only the topmost one.
						if(i.gameObject.GetComponent<RectTransform>()!=null){
							pointerState.hoveringOverUI.Add(i.gameObject);
						}
					}
				}
			}
		}
		return pointerState;
	}
	/// <summary>
	/// True when something other than il is topmost at il's screen position, or when no raycast is
	/// possible.
	/// </summary>
	protected virtual bool IsBlocked(BaseInputListenerAdvanced il){//Check if theres an issue on top of il that blocks it from receiving proper input
		if(pData!=null && result!=null){
			pData.position=il.GetScreenPosition();
			eventSystem.RaycastAll(pData,result);
			// An empty result, or a topmost hit without a listener, falls through and counts as
			// blocked.
			if(result.Count>0){//Must at least contain "il"
				if(result[0].gameObject.TryGetComponent(out BaseInputListenerAdvanced proper)){
					return proper!=il;//l1 is on top of il
				}
			}
		}
		return true;//Usually safer
	}
	protected virtual void UpdateMouse(BasePointerState pointerState){//Do specific stuff when mouse is being used
		//Cache
		var mcSpecs=GHub.configInput.mouseCursorSpecs;
		//Set cursor
		if(pointerState.hoveringListener!=null && pointerState.hoveringListener.ShouldChangeMouseCursor()){
			var mcSpec=pointerState.hoveringListener.GetMouseCursorToShow();
			if(mcSpec!=null){
				Cursor.SetCursor(mcSpec.cursor,mcSpec.offset,CursorMode.Auto);//Listener
			}else{
				Cursor.SetCursor(mcSpecs.interact.cursor,mcSpecs.interact.offset,CursorMode.Auto);//Default interact (listener without unique icon)
			}
		}else{
			Cursor.SetCursor(mcSpecs.pointer.cursor,mcSpecs.pointer.offset,CursorMode.Auto);//Default pointer (no listener)
		}
	}
	/// <summary>
	/// Order is: choose a move or snap, manage the auto-snap timer, snap onto a newly entered
	/// listener, show or hide the cursor, clamp, fire events, then advance the repeat timers.
	/// </summary>
	protected virtual void UpdateGamepad(){//Do specific stuff when gamepad is being used
		//Depending on if its UI or WORLD mode
		bool uiMode=IsGamepadUIMode();
		bool cursorOn=uiMode?allowUIGamepadCursor:allowWorldGamepadCursor;
		bool snappingOn=uiMode?allowUIGamepadSnapping:allowWorldGamepadSnapping;
		//Evaluate
		bool moving=false;//If we did a positive cursor movement this tick
		bool snapped=false;//If we did a successfull snap this tick (a snap can succeed without any listener)
		bool autoSnapping=false;//If we are timewaiting for a snap
		if(uiMode || IsWorldInputEnabled()){//World takes control if UI is off. This shouldve been handled in GetGamepadIsUIMode but better safe than sorry
			if(IsUIInputEnabled()){//World also takes control if we are in UI mode and UI input is off (important)
				// An immediate request wins over joystick and dpad input this frame.
				if(SnapGamepadToImmediate()){//Something requested to be snapped at any cost. It doesn want to hear it
					snapped=true;
				}else if(cursorOn & snappingOn){//This means all of them can work at the same time which is tricky
					//First things first, I want to move it ALWAYS if you are using the joytick (or you want me to use keys). Dont care about anything else afterwards
					if(MoveGamepadCursor(gamepadState.GetLeftJoystickValue())){//Basic case, you moved the joystick
						moving=true;
					}else if(SnapGamepadCursor(gamepadState.GetDpadValue(),true)){//Your intentions are you want to snap to something, not just move
						snapped=true;
					//Only from here on MOST of it depends on what we were origianlly doing
					}else if(MoveGamepadCursor(gamepadState.GetDpadAndLeftJoystickValue())){//Lets see if we want to move with keys
						moving=true;
					}//Left over case, nothing happened
				}else if(cursorOn && !snappingOn){//This just means move 
					//It will move with joystick or keys. Dont care about anything else afterwards
					if(MoveGamepadCursor(gamepadState.GetDpadAndLeftJoystickValue())){
						moving=true;
					}
				}else if(!cursorOn & snappingOn){//This means it can just snap. If we cant we do...
					//Unless default. On keyboards, we should always go to default if necesary
					if(SnapGamepadToDefault()){
						snapped=true;
					//Will snap even if the snap distance is unlimited
					}else if(SnapGamepadCursor(gamepadState.GetDpadAndLeftJoystickValue(),false)){
						snapped=true;
					}
				}
				//Set pointer auto snap time
				if(snapped){//Successfull snap:
					// A snap fills the timer, so auto-snap treats the cursor as already settled.
					gamepadAutoSnapTime=GHub.configInput.gamepad_cursor_autoSnapTime;
				}else if(moving){//Moving FREELY the chron must be reset but not set to 1. No snap
					gamepadAutoSnapTime=0;
				}
				//If we didnt do any of the previous two (moving or snapping, ie just holding left over) we should update autoSnap
				if(!moving && !snapped && IsGamepadSnapable(lastPointerState?.hoveringListener)){//Must be a valid listener cause it can be completely random with no bound stuff holding it back
					if(gamepadAutoSnapTime>=GHub.configInput.gamepad_cursor_autoSnapTime){//Done or reset to >1
						SetGamepadCursorPos(lastPointerState.hoveringListener.GetScreenPosition());
						autoSnapping=true;
					}else{//Chron goes up if we are over the same listener as last pointerState
						var raw=GetPointerState(true);
						if(lastPointerState?.hoveringListener==raw.hoveringListener){
							gamepadAutoSnapTime+=Time.unscaledDeltaTime;
							autoSnapping=true;
						}else{
							autoSnapping=false;
							gamepadAutoSnapTime=0;
						}
					}
					//This one never counts as snap
					gamepadSnapped=false;
				}else if(moving | snapped){//If we did any of the ones in the beginning, process fires
					// Re-evaluated after the move so the hover reflects the new cursor position.
					var raw=GetPointerState(true);//Stuff on this isntance still has not been affected (like enter, exit and other call logic)
					// Entering a different snappable listener pulls the cursor to its centre and
					// sets a wait before the next move, so the cursor sticks briefly instead of
					// sliding past.
					if(raw.hoveringListener!=lastPointerState?.hoveringListener && IsGamepadSnapable(raw.hoveringListener)){//Must leave previous one and new one can occur
						SetGamepadCursorPos(raw.hoveringListener.GetScreenPosition());
						gamepadDirectionTickTime=(moving?(gamepadSnapped?GHub.configInput.gamepad_cursor_moveConsecutiveWaitTime:GHub.configInput.gamepad_cursor_moveFirstWaitTime):(gamepadSnapped?GHub.configInput.gamepad_snapping_moveConsecutiveWaitTime:GHub.configInput.gamepad_snapping_moveFirstWaitTime));//this will be one tick early
						gamepadSnapped=true;
					}
				}else{
					gamepadSnapped=false;
				}
				//Show cursor (we are uimode and ui input is on)
				if(cursorOn){//Only see it if it is option
					// Show(false) while auto-snapping lets the cursor fade out while it rests on a
					// listener.
					gamepadCursorVisual.Show(!autoSnapping);//But dotn recde if auto
				}else{
					gamepadCursorVisual.gameObject.SetActive(false);//It should be hidden
				}
			}else{
				gamepadCursorVisual.gameObject.SetActive(false);//World Input off, or we are on ui mode and ui on off. Cursor goes away
			}
		}else{
			gamepadCursorVisual.gameObject.SetActive(false);
		}
		//CLamp cursor to never be out
		ClampGamepadCursorPos();
		//Logic events
		UpdateGamepadEvents();
		//Update times
		UpdateGamepadTimes(moving);
	}
	protected virtual bool MoveGamepadCursor(Vector2 dir){
		// Any nonzero input counts as movement, even while the repeat wait blocks the actual step.
		if(dir.magnitude>0){
			//Only move if not holding key
			if(gamepadDirectionTickTime<=0){
				//Get speed to considerate (Depending on if we are over a listener or not)
				float speed=lastPointerState?.hoveringListener!=null?GHub.configInput.gamepad_cursor_moveSpeed:GHub.configInput.gamepad_cursor_moveOverListenerSpeed;//A nice touch for usibility would be to make it slow when you are aboout to leave a listener
				//Determine distance to move (proportional to screen resolution)
				float dist=Screen.height/speed;//The greater speed is, the smaller dist is
				dist*=Time.unscaledDeltaTime;
				var pos=(Vector2)gamepadCursorVisual.transform.position+dist*dir;
				SetGamepadCursorPos(pos);
			}
			// Returning true while blocked stops the caller from falling through to snapping or
			// dpad movement during the wait.
			return true;//True needs to be returned even if not moving to avoid weird behaviour
		}
		return false;
	}
	protected virtual bool SnapGamepadCursor(Vector2 dir,bool limitDistance){//Return true if valid snap direction for next check (false is the default)
		//Determine if its simple stuff
		if(Mathf.Abs(dir.x)>=Mathf.Abs(dir.y)){//Y0
			dir.y=0;
		}else{//X0
			dir.x=0;
		}
		if(dir.magnitude>=GHub.configInput.gamepad_snapping_deadZone){//Ddont wnat 0.1 as diagonal to the dpad to be valid, thats just noise in some cases of stuff coming from any joytick
			//Get "best" listener with this direction
			var listener=GetGamepadSnappableInDirection(lastPointerState?.hoveringListener,dir,limitDistance);
			//Snap to it
			if(listener!=null){
				if(gamepadDirectionTickTime<=0){//Only move if not holding key
					// The first press waits gamepad_snapping_moveFirstWaitTime, later repeats
					// while holding wait the consecutive time.
					gamepadDirectionTickTime=gamepadDirectionHoldTime==0?GHub.configInput.gamepad_snapping_moveFirstWaitTime:GHub.configInput.gamepad_snapping_moveConsecutiveWaitTime;//Holding acceleration
					SetGamepadCursorPos(listener.GetScreenPosition());
				}
				return true;//True if mathInput to be used, no if default to move
			}else{
				// While a repeat wait is still running, a direction with no target still counts as
				// handled, so the caller does not fall back to free movement.
				return gamepadDirectionTickTime>0;//But always maintain true if just isnt a valid gameObject in contact yet but wants to keep trying
			}
		}
		return false;
	}
	/// <summary>
	/// Hover and press events for the gamepad, fired here from the freshly evaluated state.
	/// </summary>
	protected virtual void UpdateGamepadEvents(){//Maintain event logic updated
		//Get listener
		var pState=GetPointerState(true);
		//Update visual and specs
		var gcSpecs=GHub.configInput.gamepadCursorSpecs;
		if(pState.hoveringListener!=null && pState.hoveringListener.ShouldChangeGamepadCursor()){
			var gcSpec=pState.hoveringListener.GetGamepadCursorToShow();
			if(gcSpec!=null){
				gamepadCursorVisual.SetGamepadCursor(gcSpec);
			}else{
				gamepadCursorVisual.SetGamepadCursor(gcSpecs.interact);
			}
		}else{
			gamepadCursorVisual.SetGamepadCursor(gcSpecs.pointer);
		}
		//Call logic for events
		if(pState.hoveringListener!=lastPointerState?.hoveringListener){
			if(lastPointerState?.hoveringListener!=null){
				// Leaving a listener sends up before exit, so a held press does not stay stuck on
				// the listener that was left.
				lastPointerState.hoveringListener.OnInputUp();
				lastPointerState.hoveringListener.OnInputExit();
			}
			if(pState.hoveringListener!=null){
				pState.hoveringListener.OnInputEnter();
			}
		}
		if(pState.hoveringListener!=null){
			if(pState.down){
				pState.hoveringListener.OnInputDown();
				pState.hoveringListener.OnInputPress();
			}
			if(pState.up){
				pState.hoveringListener.OnInputUp();
			}
		}
	}
	protected virtual void UpdateGamepadTimes(bool moving){//Update move delay chron times
		// Off a free move the input is reduced to one axis and measured against the snap dead
		// zone, matching SnapGamepadCursor.
		Vector2 dpad=gamepadState.GetDpadAndLeftJoystickValue();
		if(!moving){
			if(Mathf.Abs(dpad.x)>=Mathf.Abs(dpad.y)){
				dpad.y=0;
			}else{
				dpad.x=0;
			}
		}
		// When moving, any nonzero input keeps the timers running; releasing resets both, so the
		// next press gets the first-wait time again.
		if(dpad.magnitude>=(moving?0:GHub.configInput.gamepad_snapping_deadZone)){//When holding dpad or joysitck, resets when release. This allows for different logic
			gamepadDirectionTickTime-=Time.unscaledDeltaTime;
			gamepadDirectionHoldTime+=Time.unscaledDeltaTime;
		}else{//Buttons and joysticks act as quick taps, and keys manage their own holding time
			gamepadDirectionHoldTime=0;
			gamepadDirectionTickTime=0;
		}
	}
	/// <summary>
	/// World mode is chosen only with a gamepad and at least one non-UI listener that receives
	/// input and is interactable; otherwise it is UI mode.
	/// </summary>
	protected virtual bool IsGamepadUIMode(){//Gamepad is on UI mode?
		//If gamepad is not being used dont matter, if its not then we analyze following condition
		if(GHub.IsGamepad){
			//Cant be world if theres itneractable world listeners
			foreach(var i in IM.GetInputListeners()){
				if(i is BaseInputListenerAdvanced il && !il.isUI && il.IsListenerReceivingInput() && il.IsInteractable()){//There is a world interactable listener receiveing input
					return false;
				}//If i dont care about those no problem
			}
		}
		//Default
		return true;
	}
	public virtual void SetGamepadCursorPos(Vector2 pos){
		gamepadCursorVisual.transform.SetPosXY(pos,false);
	}
	public virtual void SetGamepadCursorOnCenter(){
		if(GHub.IsGamepad){//We dont want pc inputs to alter where this is set
			// It has to be deactivated before it is positioned.
			gamepadCursorVisual.gameObject.SetActive(false);//It has to be deactivated before setting position or it inmediatelly "clamps"
			SetGamepadCursorPos(new Vector2(Screen.width/2f,Screen.height/2f));
		}
	}
	protected virtual Vector2 GetGamepadCursorPos(){
		return gamepadCursorVisual.transform.position;
	}
	protected virtual void ClampGamepadCursorPos(){
		Vector2 clampedPos=new Vector2(){
			x=Mathf.Clamp(gamepadCursorVisual.transform.position.x,0,Screen.width),
			y=Mathf.Clamp(gamepadCursorVisual.transform.position.y,0,Screen.height),
		};
		gamepadCursorVisual.transform.SetPosXY(clampedPos,false);
	}
	/// <summary>
	/// Snappable means non-null, gamepad-navigable, receiving input, interactable, on screen and
	/// not covered by another object.
	/// </summary>
	protected virtual bool IsGamepadSnapable(BaseInputListenerAdvanced il){//Util generic method
		return il!=null && il.hasGamepadNavigation && il.IsListenerReceivingInput() && il.IsInteractable() && il.IsOnScreen() && !IsBlocked(il);
	}
	/// <summary>
	/// Fixed links from the current listener win; otherwise the best candidate within
	/// gamepad_snapping_allowedAngle of dir scores parallel^paralelFactor +
	/// perpendicular^perpendicularFactor, and the lowest score wins.
	/// </summary>
	protected virtual BaseInputListenerAdvanced GetGamepadSnappableInDirection(BaseInputListenerAdvanced current,Vector2 dir,bool limitDistance){//Get the listener in the direction from the given position. Fiding next null one is faster than finding the others
		//Safe return
		BaseInputListenerAdvanced listener=null;
		if(dir.magnitude>=GHub.configInput.gamepad_snapping_deadZone){//I wont consider small values of any joystick to be valid
			//Manage fixed connections -> My ui elements can have any connection fixed (it always takes priority), any type, listener or nulll
			if(current!=null){
				var fixedSnap=current.GetFixedSnap(dir);//SnapGamepadCursor checks that this is simple with Y0, so dont wanna check it here
				if(IsGamepadSnapable(fixedSnap)){
					return fixedSnap;
				}//Thie method should be AFTER current=null bc fixed connections only make sense with another listener
			}
			//Find the closest one
			dir.Normalize();
			//We want the direction angle, so every listener is projected with respect to that direction by the same amount. This allows to know the distance to the direction line
			float dirAngle=Mathf.Atan2(dir.y,dir.x)*Mathf.Rad2Deg;
			float bestDist=0;
			Vector2 dirOrigin=GetGamepadCursorPos();
			//If we are limiting distance, jumping to a far listener thats close in the direction might end up moving the cursor far from the angle 30f once we snap because nice
			//Therefore we must enforce SnapGamepadToDefault if for example you went absolutely left and framed the char with the left screen border, you cant go "another left"
			float dirMaxDist=GHub.configInput.gamepad_snapping_limitDistance*Screen.height;
			foreach(var i in IM.GetInputListeners()){
				if(i is BaseInputListenerAdvanced l && current!=l && IsGamepadSnapable(l)){//We want to find a valid one (a listener). Also we dont want to find same one
					//Find vectorial projection from pos to il
					Vector2 diff=l.GetClosestPivot(dirOrigin)-dirOrigin;//Relative to position
					//Find angle
					float diffAngle=Mathf.Atan2(diff.y,diff.x)*Mathf.Rad2Deg;
					float angleDiff=Mathf.Abs(Mathf.DeltaAngle(diffAngle,dirAngle));
					//Must be within allowed range
					if(angleDiff<=GHub.configInput.gamepad_snapping_allowedAngle){
						//Find distance with respect to line
						float dist=diff.magnitude;//Theorem of alpha
						// For a target 100 px away at 30°, the parallel part is about 86.6 and the
						// perpendicular part 50.
						float distLine=Mathf.Cos(angleDiff*Mathf.Deg2Rad)*dist;//Paralel component
						float distToPoints=Mathf.Sin(angleDiff*Mathf.Deg2Rad)*dist;//Perpendicular component
						//We move towards "distLine" but we need to penaze distToPoints always because we need distLine to work best even if we end up FAR from the point
						float distFinal=Mathf.Pow(distLine,GHub.configInput.gamepad_snapping_paralelFactor)+Mathf.Pow(distToPoints,GHub.configInput.gamepad_snapping_perpendicularFactor);//Your x
						if(!limitDistance || distFinal<=dirMaxDist){
							//Save if best
							if(listener==null || distFinal<bestDist){
								//Here we save the closest LISTENER, not the closest pos to the direction
								listener=l;
								bestDist=distFinal;
							}
						}
					}
				}
			}
		}
		return listener;
	}
	protected virtual bool SnapGamepadToImmediate(){//This overrides all logic and plays by its own rules
		foreach(var i in IM.GetInputListeners()){
			if(i is BaseInputListenerAdvanced il && il.gamepadImmediate && IsGamepadSnapable(il)){//Check that it needs to be auto snaped and it can
				// Cleared on use so each request snaps only once; only the first matching listener
				// is served per frame.
				il.gamepadImmediate=false;
				SetGamepadCursorPos(il.GetScreenPosition());
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Only acts when the current hover is not snappable; then picks the highest priority listener,
	/// breaking ties by the nearest screen position.
	/// </summary>
	protected virtual bool SnapGamepadToDefault(){//If theres just nothing to snap to, you are in the default position
		//If we are over something that is valid to snap to do nothing:
		if(!IsGamepadSnapable(lastPointerState?.hoveringListener)){//Condition to do defualt snap
			//HIghest priority + closest one
			BaseInputListenerAdvanced closest=null;
			Vector2 pos=GetGamepadCursorPos();
			float closestPriority=0;
			float closestDist=0;
			foreach(var i in IM.GetInputListeners()){
				if(i is BaseInputListenerAdvanced il && IsGamepadSnapable(il)){
					//Get values
					float priority=il.priority;
					float dist=Vector2.Distance(pos,il.GetScreenPosition());
					//Compare priorities
					//Save
					if(closest==null || priority>closestPriority || (priority==closestPriority && dist<closestDist)){
						closest=il;
						closestPriority=priority;
						closestDist=dist;
					}
				}
			}
			//Snap
			if(closest!=null){
				SetGamepadCursorPos(closest.GetScreenPosition());
				return true;
			}
		}
		return false;
	}
	public virtual BaseGamepadState GetGamepadState(){
		return gamepadState;
	}
	public virtual BaseTooltipVisual SpawnVisualTooltip(BaseTooltipVisual tooltipPrefab,GameObject follow,BaseInputListenerAdvanced inputListener){
		// Returns null without a panel or prefab, so callers must handle the missing tooltip.
		if(tooltipsPanel!=null && tooltipPrefab!=null){
			var tooltipGO=Instantiate(tooltipPrefab,tooltipsPanel.transform);
			var tooltip=tooltipGO.GetComponent<BaseTooltipVisual>();
			tooltip.Init(follow,inputListener);
			return tooltip;
		}
		return null;
	}
	public virtual bool IsUIInputEnabled(){
		return true;
	}
	public virtual bool IsWorldInputEnabled(){
		return true;
	}
	public virtual bool ShouldReactToCancel(){
		// Escape counts in every mode, B only on a gamepad; B is also the secondary press, so both
		// can fire in the same frame.
		return BaseInputWrapper.GetKeyDown(Key.Escape) || (GHub.IsGamepad && gamepadState.GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_B));
	}
}

}
