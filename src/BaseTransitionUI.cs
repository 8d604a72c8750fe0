/*
 * Animates a RectTransform and its CanvasGroup between a saved resting pose (originalData) and an
 * offset pose (otherData). Transition in eases from the offset pose to rest, and transition out
 * eases from rest to the offset pose, then deactivates or destroys the object. The start methods
 * fill otherData and the change flags, Update advances whichever transition is running with out
 * taking priority, and the end methods and OnDisable restore the resting values. The change flags
 * tell UpdateValues and RestoreOriginalData which channels to touch.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Component that allows a RectTransform to start with a transition when it's enabled for the first time, and/or play another
	/// transition before it's disabled. Transitions apply to the RectTransform anchoredPosition, angle, scale and CanvasGroup alpha.
	/// </summary>
	public class BaseTransitionUI : MonoBehaviour
	{
		/// <summary>
		/// True advances transitions by Time.deltaTime, so they follow Time.timeScale; false uses
		/// unscaled time, so they also run when timeScale is zero.
		/// </summary>
		public bool useScaledTime;

		public bool transitionInAutoStart;
		public float transitionInWait;
		public float transitionInTime = 0.5f;
		public bool transitionInFade = true;
		public TransitionUIInType transitionInType;
		public BaseEasing.EasingType transitionInEasingType = BaseEasing.EasingType.Smooth;
		/// <summary>
		/// Set while a transition in runs; the static starters check it so a running transition is
		/// not restarted.
		/// </summary>
		[HideInInspector]
		public bool onTransitionIn;

		public bool transitionOutAutoStart;
		public float transitionOutWait;
		public float transitionOutTime = 0.5f;
		public bool transitionOutFade = true;
		public bool transitionOutDestroy;
		public TransitionUIOutType transitionOutType;
		public BaseEasing.EasingType transitionOutEasingType = BaseEasing.EasingType.Smooth;
		[HideInInspector]
		public bool onTransitionOut;

		/// <summary>
		/// Which channels the current transition animates; each start sets them, and UpdateValues
		/// and RestoreOriginalData read them.
		/// </summary>
		protected bool posChange;
		protected bool alphaChange;
		protected bool angleChange;
		protected bool scaleChange;

		/// <summary>
		/// Seconds since the transition began, including the wait.
		/// </summary>
		protected float time;
		protected CanvasGroup canvasGroup;
		protected RectTransform rectTransform;
		/// <summary>
		/// Resting pose, saved at each start and written back at each end.
		/// </summary>
		protected ObjectData originalData = new ObjectData();
		/// <summary>
		/// Equals the current pose except on the channels the chosen type changes.
		/// </summary>
		protected ObjectData otherData = new ObjectData();

		public enum TransitionUIInType
		{
			fade,
			left,
			right,
			down,
			up,
			grow,
			growX,
			growY,
			rotateX,
			rotateX_CC,
			rotateY,
			rotateY_CC,
			rotateZ,
			rotateZ_CC
		}

		public enum TransitionUIOutType
		{
			fade,
			left,
			right,
			down,
			up,
			shrink,
			shrinkX,
			shrinkY,
			rotateX,
			rotateX_CC,
			rotateY,
			rotateY_CC,
			rotateZ,
			rotateZ_CC
		}

		protected class ObjectData
		{
			public Vector3 angle = Vector3.zero;
			public Vector2 pos = Vector2.zero;
			public Vector3 scale = Vector3.one;
			public float alpha = 1;
			public bool canvasInteractable = true;
			public bool canvasIgnoreParentGroup;
		}

		/// <summary>
		/// Fetches the RectTransform and adds a CanvasGroup if none exists, since alpha and
		/// interactable are driven through it; both start methods call this first.
		/// </summary>
		protected void Init()
		{
			if (rectTransform == null)
			{
				rectTransform = GetComponent<RectTransform>();
			}
			if (canvasGroup == null)
			{
				if (!TryGetComponent(out canvasGroup))
				{
					canvasGroup = gameObject.AddComponent<CanvasGroup>();
				}
			}
		}

		public static BaseTransitionUI StartTransitionInCustom(GameObject g, TransitionUIInType type, float wait, float time)
		{
			if (!g.TryGetComponent(out BaseTransitionUI t))
			{
				t = g.AddComponent<BaseTransitionUI>();
			}
			// If a transition in is already running, its settings stay as they are and the
			// existing component is returned.
			if (!t.onTransitionIn)
			{
				t.transitionInTime = time;
				t.transitionInType = type;
				t.transitionInWait = wait;
				t.StartTransitionIn();
			}
			return t;
		}

		public static BaseTransitionUI StartTransitionOutCustom(GameObject g, TransitionUIOutType type, float wait, float time, bool destroy)
		{
			if (!g.TryGetComponent(out BaseTransitionUI t))
			{
				t = g.AddComponent<BaseTransitionUI>();
			}
			if (!t.onTransitionOut)
			{
				t.transitionOutTime = time;
				t.transitionOutType = type;
				t.transitionOutWait = wait;
				t.transitionOutDestroy = destroy;
				t.StartTransitionOut();
			}
			return t;
		}

		protected virtual void Start()
		{
			if (!onTransitionIn && !onTransitionOut)
			{
				// Auto in wins over auto out; an object with both set plays out after in finishes,
				// through EndTransitionIn.
				if (transitionInAutoStart)
				{
					StartTransitionIn();
				}
				else if (transitionOutAutoStart)
				{
					StartTransitionOut();
				}
			}
		}

		protected virtual void Update()
		{
			if (onTransitionOut)
			{
				UpdateTransitionOut();
			}
			else if (onTransitionIn)
			{
				UpdateTransitionIn();
			}
		}

		public virtual void StartTransitionIn(bool skipWait = false, bool forceTransition = true)
		{
			Init();
			// A running out transition is cancelled by snapping back to rest before the in
			// transition saves that pose.
			if (onTransitionOut)
			{
				RestoreOriginalData();
				onTransitionOut = false;
			}
			// Activity is read before activation: an object that is already shown only animates
			// again when forceTransition is true; otherwise it is just kept active.
			bool isActive = gameObject.activeInHierarchy;
			gameObject.SetActive(true);
			if (!onTransitionIn && (!isActive || (isActive && forceTransition)))
			{
				onTransitionIn = true;
				// skipWait starts the clock at the end of the wait, so motion begins on the first
				// Update.
				time = skipWait ? transitionInWait : 0;

				// Saved before interactable is turned off below, so the resting state keeps the
				// caller's value.
				SaveOriginalData();
				InitOtherData();

				// Input is blocked during the transition, and the group ignores parent CanvasGroup
				// settings while animating.
				canvasGroup.interactable = false;
				canvasGroup.ignoreParentGroups = true;
				alphaChange = posChange = scaleChange = angleChange = false;

				if (transitionInFade || (transitionInType == TransitionUIInType.fade))
				{
					otherData.alpha = 0;
					// Alpha is zeroed now so the object does not show at full opacity during the
					// wait.
					canvasGroup.alpha = 0;
					alphaChange = true;
				}

				switch (transitionInType)
				{
					case TransitionUIInType.left:
						// Starts one parent width to the right and slides left into place; with x
						// 100 and a parent 800 wide it starts at 900. Needs a parent with a
						// RectTransform.
						otherData.pos.x = rectTransform.anchoredPosition.x + (transform.parent.GetComponent<RectTransform>().rect.width);
						posChange = true;
						break;
					case TransitionUIInType.right:
						otherData.pos.x = rectTransform.anchoredPosition.x - (transform.parent.GetComponent<RectTransform>().rect.width);
						posChange = true;
						break;
					case TransitionUIInType.up:
						// Starts one parent height below and moves up.
						otherData.pos.y = rectTransform.anchoredPosition.y - (transform.parent.GetComponent<RectTransform>().rect.height);
						posChange = true;
						break;
					case TransitionUIInType.down:
						otherData.pos.y = rectTransform.anchoredPosition.y + (transform.parent.GetComponent<RectTransform>().rect.height);
						posChange = true;
						break;
					case TransitionUIInType.grow:
						otherData.scale = Vector3.zero;
						scaleChange = true;
						break;
					case TransitionUIInType.growX:
						otherData.scale.x = 0;
						scaleChange = true;
						break;
					case TransitionUIInType.growY:
						otherData.scale.y = 0;
						scaleChange = true;
						break;
					case TransitionUIInType.rotateX:
						// Rotations start half a turn from the resting angle; the _CC variants
						// start on the other side.
						otherData.angle.x = rectTransform.localEulerAngles.x + 180;
						angleChange = true;
						break;
					case TransitionUIInType.rotateX_CC:
						otherData.angle.x = rectTransform.localEulerAngles.x - 180;
						angleChange = true;
						break;
					case TransitionUIInType.rotateY:
						otherData.angle.y = rectTransform.localEulerAngles.y + 180;
						angleChange = true;
						break;
					case TransitionUIInType.rotateY_CC:
						otherData.angle.y = rectTransform.localEulerAngles.y - 180;
						angleChange = true;
						break;
					case TransitionUIInType.rotateZ:
						otherData.angle.z = rectTransform.localEulerAngles.z + 180;
						angleChange = true;
						break;
					case TransitionUIInType.rotateZ_CC:
						otherData.angle.z = rectTransform.localEulerAngles.z - 180;
						angleChange = true;
						break;
				}

				// A zero duration with no wait to honour ends at once, bypassing the per-frame
				// path.
				if (transitionInTime == 0 && (transitionInWait == 0 || skipWait))
				{
					EndTransitionIn();
					return;
				}

				// Puts the object at the offset pose right away.
				UpdateValues(transitionInEasingType, otherData, originalData, 0);
			}
		}

		protected virtual void UpdateTransitionIn()
		{
			time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

			// When transitionInTime is 0, this branch is taken as soon as the wait passes, so the
			// division below never sees a zero duration.
			if (time >= transitionInTime + transitionInWait)
			{
				EndTransitionIn();
			}
			else if(time >= transitionInWait)
			{
				// Example: wait 0.2, time 0.5 and elapsed 0.45 give t 0.5. Until the wait passes
				// nothing moves, and the object stays at the offset pose.
				float t = (time - transitionInWait) / transitionInTime;
				UpdateValues(transitionInEasingType, otherData, originalData, t);
			}
		}


		protected virtual void EndTransitionIn()
		{
			// Snaps to the exact resting values, since the last eased frame may stop short of t 1.
			RestoreOriginalData();
			onTransitionIn = false;
			if (transitionOutAutoStart)
			{
				StartTransitionOut();
			}
		}

		public virtual void StartTransitionOut(bool skipWait = false)
		{
			Init();
			if (onTransitionIn)
			{
				RestoreOriginalData();
				onTransitionIn = false;
			}

			// An object not shown in the hierarchy has nothing to animate, so the out transition
			// ends at once, destroying the object when transitionOutDestroy is set.
			if (!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(false);
				if (onTransitionOut)
				{
					RestoreOriginalData();
				}
				if (transitionOutDestroy)
				{
					Destroy(gameObject);
				}
				onTransitionOut = false;
				return;
			}

			if (!onTransitionOut)
			{
				onTransitionOut = true;
				time = skipWait ? transitionOutWait : 0;

				SaveOriginalData();

				canvasGroup.interactable = false;
				canvasGroup.ignoreParentGroups = true;
				InitOtherData();
				alphaChange = posChange = scaleChange = angleChange = false;

				// Unlike the in transition, alpha is not zeroed here; the fade starts from the
				// current alpha.
				if (transitionOutFade || (transitionOutType == TransitionUIOutType.fade))
				{
					otherData.alpha = 0;
					alphaChange = true;
				}

				switch (transitionOutType)
				{
					case TransitionUIOutType.left:
						// Ends one parent width to the left, so in left and out left both move
						// leftwards.
						otherData.pos.x = rectTransform.anchoredPosition.x - (transform.parent.GetComponent<RectTransform>().rect.width);
						posChange = true;
						break;
					case TransitionUIOutType.right:
						otherData.pos.x = rectTransform.anchoredPosition.x + (transform.parent.GetComponent<RectTransform>().rect.width);
						posChange = true;
						break;
					case TransitionUIOutType.up:
						otherData.pos.y = rectTransform.anchoredPosition.y + (transform.parent.GetComponent<RectTransform>().rect.height);
						posChange = true;
						break;
					case TransitionUIOutType.down:
						otherData.pos.y = rectTransform.anchoredPosition.y - (transform.parent.GetComponent<RectTransform>().rect.height);
						posChange = true;
						break;
					case TransitionUIOutType.shrink:
						otherData.scale = Vector3.zero;
						scaleChange = true;
						break;
					case TransitionUIOutType.shrinkX:
						otherData.scale.x = 0;
						scaleChange = true;
						break;
					case TransitionUIOutType.shrinkY:
						otherData.scale.y = 0;
						scaleChange = true;
						break;
					case TransitionUIOutType.rotateX:
						// The angle keeps decreasing as in rotateX does, so in followed by out
						// plays as one continued turn.
						otherData.angle.x = rectTransform.localEulerAngles.x - 180;
						angleChange = true;
						break;
					case TransitionUIOutType.rotateX_CC:
						otherData.angle.x = rectTransform.localEulerAngles.x + 180;
						angleChange = true;
						break;
					case TransitionUIOutType.rotateY:
						otherData.angle.y = rectTransform.localEulerAngles.y - 180;
						angleChange = true;
						break;
					case TransitionUIOutType.rotateY_CC:
						otherData.angle.y = rectTransform.localEulerAngles.y + 180;
						angleChange = true;
						break;
					case TransitionUIOutType.rotateZ:
						otherData.angle.z = rectTransform.localEulerAngles.z - 180;
						angleChange = true;
						break;
					case TransitionUIOutType.rotateZ_CC:
						otherData.angle.z = rectTransform.localEulerAngles.z + 180;
						angleChange = true;
						break;
				}

				if (transitionOutTime == 0 && (transitionOutWait == 0 || skipWait))
				{
					EndTransitionOut();
					return;
				}

				// Out eases from rest to the offset pose, the reverse of the in transition's
				// argument order.
				UpdateValues(transitionOutEasingType, originalData, otherData, 0);
			}
		}

		protected virtual void UpdateTransitionOut()
		{
			time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

			if (time >= transitionOutTime + transitionOutWait)
			{
				EndTransitionOut();
			}
			else if(time >= transitionOutWait)
			{
				float t = (time - transitionOutWait) / transitionOutTime;
				UpdateValues(transitionOutEasingType, originalData, otherData, t);
			}
		}

		protected virtual void EndTransitionOut()
		{
			// Deactivating happens before restoring, so the panel is reset to its resting pose
			// while hidden and is ready for the next transition in. The out flag is cleared first,
			// so OnDisable does not end the transition a second time.
			onTransitionOut = false;
			gameObject.SetActive(false);
			RestoreOriginalData();
			if (transitionOutDestroy)
			{
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// Alpha always uses EaseInOutCubic, whatever ease is passed; the other channels use ease.
		/// Only flagged channels are written.
		/// </summary>
		protected virtual void UpdateValues(BaseEasing.EasingType ease, ObjectData from, ObjectData to, float t)
		{
			if (alphaChange)
			{
				canvasGroup.alpha = BaseEasing.Ease(BaseEasing.EasingType.EaseInOutCubic, from.alpha, to.alpha, t);	
			}
			if (scaleChange)
			{
				rectTransform.localScale = BaseEasing.Ease(ease, from.scale, to.scale, t);
			}
			if (angleChange)
			{
				rectTransform.localEulerAngles = BaseEasing.Ease(ease, from.angle, to.angle, t);
			}
			if (posChange)
			{
				rectTransform.anchoredPosition = BaseEasing.Ease(ease, from.pos, to.pos, t);
			}
		}

		protected virtual void SaveOriginalData()
		{
			originalData.angle = 1 * rectTransform.localEulerAngles;
			originalData.pos = 1 * rectTransform.anchoredPosition;
			originalData.scale = 1 * rectTransform.localScale;
			originalData.alpha = canvasGroup.alpha;
			originalData.canvasInteractable = canvasGroup.interactable;
			originalData.canvasIgnoreParentGroup = canvasGroup.ignoreParentGroups;
		}

		protected virtual void InitOtherData()
		{
			// Copies the current pose so each start's switch overrides only what it animates; for
			// example, growX zeros scale.x and keeps y and z.
			otherData.angle = 1 * rectTransform.localEulerAngles;
			otherData.pos = 1 * rectTransform.anchoredPosition;
			otherData.scale = 1 * rectTransform.localScale;
			otherData.alpha = canvasGroup.alpha; 
		}

		protected virtual void RestoreOriginalData()
		{
			// Only channels this transition changed are reset, so values other code sets on
			// untouched channels are kept.
			if (alphaChange)
			{
				canvasGroup.alpha = originalData.alpha;
			}
			if (scaleChange)
			{
				rectTransform.localScale = 1 * originalData.scale;
			}
			if (angleChange)
			{
				rectTransform.localEulerAngles = 1 * originalData.angle;
			}
			if (posChange)
			{
				rectTransform.anchoredPosition = 1 * originalData.pos;
			}
			// Interactable and parent-group settings are always restored, since every start
			// changes them.
			canvasGroup.interactable = originalData.canvasInteractable;
			canvasGroup.ignoreParentGroups = originalData.canvasIgnoreParentGroup;
		}

		protected virtual void OnDisable()
		{
			// If the object is deactivated mid-transition, for example by a parent, it snaps back
			// to rest. An interrupted out transition is finished by destroying or deactivating the
			// object.
			if (onTransitionIn || onTransitionOut)
			{
				RestoreOriginalData();
				onTransitionIn = false;
				if (onTransitionOut)
				{
					onTransitionOut = false;
					if (transitionOutDestroy)
					{
						Destroy(gameObject);
					}
					else
					{
						gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
