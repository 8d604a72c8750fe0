/*
 * Plays the same in and out tweens as BaseTransition for 2D objects, fading a SpriteRenderer's
 * colour instead of a material. Directions cover only x and y, and scale types cover only x and y
 * besides the full shrink or grow. The snapshot and offset states, the time field and the change
 * flags work the same way: start calls build them, and Update steps through wait and duration.
 * Every renderer access is null-checked, so without a SpriteRenderer the alpha part is skipped
 * while position, scale and rotation still tween.
 */
using UnityEngine;
namespace Game
{
    public class BaseTransition2D : MonoBehaviour
    {
        // call base.start before ur own start to enable transitions if any
        public enum Transition2DInType
        { 
            fade, left, right, down, up, 
            grow, growX, growY, 
            // rotateX rotates clockwise 180, rotateX_CC rotates counter clockwise 180
            rotateX, rotateX_CC, rotateY, rotateY_CC, rotateZ, rotateZ_CC  }
        public enum Transition2DOutType
        { 
            fade, left, right, down, up, 
            shrink, shrinkX, shrinkY, 
            // rotateX rotates clockwise 180, rotateX_CC rotates counter clockwise 180
            rotateX, rotateX_CC, rotateY, rotateY_CC, rotateZ, rotateZ_CC  }
        
        /// <summary>
        /// When false, transitions run on unscaled time and keep playing while the game is paused
        /// with Time.timeScale 0.
        /// </summary>
        public bool useScaledTime = true;
        public float transitionInTime = 0.5f;
        /// <summary>
        /// Fade is layered on top of the chosen in type, because the type switch moves only one
        /// property.
        /// </summary>
        public bool transitionInFade = true;
        public BaseEasing.EasingType transitionInEasingType = BaseEasing.EasingType.Smooth;

        public float transitionOutTime = 0.5f;
        public bool transitionOutFade = true;
        public BaseEasing.EasingType transitionOutEasingType = BaseEasing.EasingType.Smooth;

        /// <summary>
        /// Takes priority over transitionOutAutoStart in Start; the out transition then follows
        /// from EndTransitionIn.
        /// </summary>
        public bool transitionInAutoStart;
        public float transitionInWait;
        public Transition2DInType transitionInType;
        [HideInInspector] public bool onTransitionIn;
        public bool transitionOutAutoStart;
        public float transitionOutWait;
        public bool transitionOutDestroy;
        public Transition2DOutType transitionOutType;
        [HideInInspector] public bool onTransitionOut;
        /// <summary>
        /// Found by Init on this object only, not its children. Each use is null-checked, so the
        /// component also works on objects without a sprite.
        /// </summary>
        protected SpriteRenderer spriteRenderer;
        /// <summary>
        /// Pose and alpha captured when the running transition began; written back when it ends or
        /// is cut off.
        /// </summary>
        protected ObjectData originalData = new ObjectData();
        /// <summary>
        /// Where an in transition starts from and an out transition ends at.
        /// </summary>
        protected ObjectData otherData = new ObjectData();
        /// <summary>
        /// Reset and set by each start call, so only the properties the current type touches are
        /// eased and restored.
        /// </summary>
        protected bool posChange, alphaChange, angleChange, scaleChange;
        /// <summary>
        /// Elapsed seconds, wait included; starts at the wait when skipWait is passed.
        /// </summary>
        protected float time;
        protected float transitionMove = 10;
        protected virtual void Init()
        {
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
        }
        /// <summary>
        /// Adds the component only when g has none. Settings are written and the transition started
        /// only when no in transition is already running; otherwise the running one is returned
        /// unchanged.
        /// </summary>
        public static BaseTransition2D StartTransitionInCustom(GameObject g, Transition2DInType type, float wait, float time)
        {
            BaseTransition2D t = null;
            if (!g.TryGetComponent(out t))
            { t = g.AddComponent<BaseTransition2D>(); }
            if (!t.onTransitionIn)
            {
                t.transitionInTime = time;
                t.transitionInType = type;
                t.transitionInWait = wait;
                t.StartTransitionIn(false);
            }  
            return t;
        }
        /// <summary>
        /// Reuses an existing BaseTransition2D on g or adds one, and only overrides its out settings
        /// when no transition out is running.
        /// </summary>
        public static BaseTransition2D StartTransitionOutCustom(GameObject g, Transition2DOutType type, float wait, float time, bool destroy)
        {
            BaseTransition2D t = null;
            if (!g.TryGetComponent(out t))
            { t = g.AddComponent<BaseTransition2D>(); }
            if (!t.onTransitionOut)
            {
                t.transitionOutTime = time;
                t.transitionOutType = type;
                t.transitionOutWait = wait;
                t.transitionOutDestroy = destroy;
                t.StartTransitionOut(false);
            }  
            return t;
        }
        /// <summary>
        /// Skips auto-start when a helper or caller already began a transition before Start ran.
        /// </summary>
        protected virtual void Start()
        {
            if (!onTransitionIn && !onTransitionOut)
            {
                if (transitionInAutoStart){ StartTransitionIn(); }
                else if (transitionOutAutoStart){ StartTransitionOut(); }
            }
        }
        /// <summary>
        /// Only one transition advances per frame, out first.
        /// </summary>
        protected virtual void Update()
        {
            if (onTransitionOut)
            { UpdateTransitionOut(); return;  }
            if (onTransitionIn)
            { UpdateTransitionIn();  }
        }
        /// <summary>
        /// A running out transition is undone first so the new snapshot is the untouched pose. The
        /// object is always activated; the transition starts only if it was hidden or
        /// forceTransition is true, and not while an in transition already runs.
        /// </summary>
        public virtual void StartTransitionIn(bool skipWait = false, bool forceTransition = true)
        {
            Init();
            if (onTransitionOut)
            { 
                RestoreOriginalData(); 
                onTransitionOut = false; 
            }
            // Captured before activation, so the test below sees whether the object was hidden.
            bool active = gameObject.activeInHierarchy;
            gameObject.SetActive(true);
            if (!onTransitionIn )
            { 
                if (!active || (active  && forceTransition))
                {
                    onTransitionIn = true; 
                    onTransitionOut = false;
                    SaveOriginal();
                    InitOtherData();
                    time = skipWait ? transitionInWait : 0;
                    alphaChange = posChange = scaleChange = angleChange = false;
                    // Without a SpriteRenderer alphaChange is still set, but UpdateValues and
                    // RestoreOriginalData skip the colour write.
                    if (transitionInFade || transitionInType == Transition2DInType.fade)
                    {
                        otherData.alpha = 0f;
                        if (spriteRenderer != null)
                        {
                            spriteRenderer.color = BaseUtility.ColorSwapA(spriteRenderer.color, 0f);
                        }
                        alphaChange = true;
                    }
                    // Start positions lie on the far side: up with y 3 starts at -7 and rises to
                    // 3.
                    switch (transitionInType)
                    {
                        case Transition2DInType.left:
                        otherData.pos.x = transform.position.x + transitionMove;
                        posChange = true;
                        break;
                        case Transition2DInType.right:
                        otherData.pos.x = transform.position.x - transitionMove;
                        posChange = true;
                        break;
                        case Transition2DInType.up:
                        otherData.pos.y = transform.position.y - transitionMove;
                        posChange = true;
                        break;
                        case Transition2DInType.down:
                        otherData.pos.y = transform.position.y + transitionMove;
                        posChange = true;
                        break;
                        

                        
                        // grow zeroes all three axes; growX and growY zero one each and grow back
                        // to the saved scale.
                        case Transition2DInType.grow:
                        otherData.scale = Vector3.zero;
                        scaleChange = true;
                        break;
                        case Transition2DInType.growX:
                        otherData.scale.x = 0;
                        scaleChange = true;
                        break;
                        case Transition2DInType.growY:
                        otherData.scale.y = 0;
                        scaleChange = true;
                        break;
                        

                        // Starts 180 degrees from the current local angle on that axis, so a z of
                        // 90 gives 270 for rotateZ and -90 for rotateZ_CC.
                        case Transition2DInType.rotateX:
                        otherData.angle.x = transform.localEulerAngles.x + 180;
                        angleChange = true;
                        break;
                        case Transition2DInType.rotateX_CC:
                        otherData.angle.x = transform.localEulerAngles.x - 180;
                        angleChange = true;
                        break;
                        case Transition2DInType.rotateY:
                        otherData.angle.y = transform.localEulerAngles.y + 180;
                        angleChange = true;
                        break;
                        case Transition2DInType.rotateY_CC:
                        otherData.angle.y = transform.localEulerAngles.y - 180;
                        angleChange = true;
                        break;
                        case Transition2DInType.rotateZ:
                        otherData.angle.z = transform.localEulerAngles.z + 180;
                        angleChange = true;
                        break;
                        case Transition2DInType.rotateZ_CC:
                        otherData.angle.z = transform.localEulerAngles.z - 180;
                        angleChange = true;
                        break;
                    }
                    // Ends at once when there is no duration and no wait left to honour. A zero
                    // duration with a wait ends in UpdateTransitionIn once the wait passes, before
                    // any division by zero.
                    if (transitionInTime == 0f && (transitionInWait == 0f || skipWait))
                    { EndTransitionIn(); return; }
                    // Shows the start pose immediately, since nothing is written during the wait.
                    UpdateValues(transitionInEasingType, otherData, originalData, 0);
                }
            }
        }
        /// <summary>
        /// With wait 0, duration 0.5 and time 0.25, progress is 0.5. Reaching wait + duration snaps
        /// to the snapshot rather than easing to progress 1.
        /// </summary>
        protected virtual void UpdateTransitionIn()
        {
            time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time>=transitionInWait+transitionInTime)
            { EndTransitionIn(); return; }
            if (time>=transitionInWait)
            {
                float t = (time - transitionInWait)/transitionInTime;
                UpdateValues(transitionInEasingType, otherData, originalData, t);
            }
        }
        /// <summary>
        /// Restores the exact snapshot, then hands over to the out transition when it is set to
        /// auto-start.
        /// </summary>
        protected virtual void EndTransitionIn()
        {
            RestoreOriginalData();
            onTransitionIn = false;
            if (transitionOutAutoStart)
            { StartTransitionOut(); }
        }
        /// <summary>
        /// A running in transition is cut by restoring its snapshot before the out transition saves
        /// its own.
        /// </summary>
        public virtual void StartTransitionOut(bool skipWait = false)
        {    
            Init();
            if (onTransitionIn)
            { 
                RestoreOriginalData(); 
                onTransitionIn = false; 
            }
            // Update does not run on an inactive object, so the out transition completes
            // immediately: deactivate, optionally destroy, clear the flag.
            if (!gameObject.activeInHierarchy)
            { 
                gameObject.SetActive(false); 
                if (onTransitionOut) 
                { RestoreOriginalData(); }
                if (transitionOutDestroy){ Destroy(gameObject); }
                onTransitionOut = false;
                return; 
            }
            if (!onTransitionOut)
            { 
                onTransitionOut = true;
                SaveOriginal();
                InitOtherData();
                time = skipWait ? transitionOutWait : 0;
                alphaChange = posChange = scaleChange = angleChange = false;
                // Alpha is not set to 0 here; it eases from the current value toward 0.
                if (transitionOutFade || transitionOutType == Transition2DOutType.fade)
                {
                    otherData.alpha = 0f;
                    alphaChange = true;
                }
                // Signs are mirrored against the in cases of the same name: right with x 2 ends at
                // 12, while in right starts at -8.
                switch (transitionOutType)
                {
                    case Transition2DOutType.left:
                    otherData.pos.x = transform.position.x - transitionMove;
                    posChange = true;
                    break;
                    case Transition2DOutType.right:
                    otherData.pos.x = transform.position.x + transitionMove;
                    posChange = true;
                    break;
                    case Transition2DOutType.up:
                    otherData.pos.y = transform.position.y + transitionMove;
                    posChange = true;
                    break;
                    case Transition2DOutType.down:
                    otherData.pos.y = transform.position.y - transitionMove;
                    posChange = true;
                    break;

                    case Transition2DOutType.shrink:
                    otherData.scale = Vector3.zero;
                    scaleChange = true;
                    break;
                    case Transition2DOutType.shrinkX:
                    otherData.scale.x = 0;
                    scaleChange = true;
                    break;
                    case Transition2DOutType.shrinkY:
                    otherData.scale.y = 0;
                    scaleChange = true;
                    break;

                    case Transition2DOutType.rotateX:
                    otherData.angle.x = transform.localEulerAngles.x - 180;
                    angleChange = true;
                    break;
                    case Transition2DOutType.rotateX_CC:
                    otherData.angle.x = transform.localEulerAngles.x + 180;
                    angleChange = true;
                    break;
                    case Transition2DOutType.rotateY:
                    otherData.angle.y = transform.localEulerAngles.y - 180;
                    angleChange = true;
                    break;
                    case Transition2DOutType.rotateY_CC:
                    otherData.angle.y = transform.localEulerAngles.y + 180;
                    angleChange = true;
                    break;
                    case Transition2DOutType.rotateZ:
                    otherData.angle.z = transform.localEulerAngles.z - 180;
                    angleChange = true;
                    break;
                    case Transition2DOutType.rotateZ_CC:
                    otherData.angle.z = transform.localEulerAngles.z + 180;
                    angleChange = true;
                    break;
                }
                if (transitionOutTime == 0f && (transitionOutWait == 0f || skipWait))
                { EndTransitionOut(); return; }
                // Plays from the snapshot toward the offset state, starting at progress 0 this
                // frame.
                UpdateValues(transitionOutEasingType, originalData, otherData, 0);
            }
        }
        /// <summary>
        /// Same progress formula as UpdateTransitionIn with from and to swapped.
        /// </summary>
        protected virtual void UpdateTransitionOut()
        {
            time += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time>=transitionOutTime+transitionOutWait)
            { EndTransitionOut(); return; }
            if (time>=transitionOutWait)
            {
                float t = (time - transitionOutWait)/transitionOutTime;
                UpdateValues(transitionOutEasingType, originalData, otherData, t);
            }
        }
        /// <summary>
        /// Clears the flag before SetActive(false), whose OnDisable call would otherwise treat the
        /// transition as interrupted and run its own handling. The pose is then restored so the
        /// object returns in its original state when reactivated.
        /// </summary>
        protected virtual void EndTransitionOut()
        {
            onTransitionOut = false;
            gameObject.SetActive(false);
            RestoreOriginalData();
            if (transitionOutDestroy)
            { Destroy(gameObject); }
        }
        /// <summary>
        /// Holds one pose and alpha; the Vector2 defaults convert to Vector3 with z 0, but both
        /// instances are filled from the transform before any tween reads them.
        /// </summary>
        protected class ObjectData
        {
            public Vector3 angle = Vector3.zero;
            public Vector3 pos = Vector2.zero;
            public Vector3 scale = Vector2.one;
            public float alpha = 1f;
        }
        /// <summary>
        /// Alpha always eases with EaseInOutCubic regardless of ease; scale, local rotation and
        /// world position use the given ease.
        /// </summary>
        protected virtual void UpdateValues(BaseEasing.EasingType ease, ObjectData from, ObjectData to, float t)
        {
            if (alphaChange && spriteRenderer != null)
            { spriteRenderer.color= BaseUtility.ColorSwapA(spriteRenderer.color, BaseEasing.Ease(BaseEasing.EasingType.EaseInOutCubic, from.alpha, to.alpha, t));}
            if (scaleChange)
            { transform.SetLocalScale(BaseEasing.Ease(ease, from.scale, to.scale, t));}
            if (angleChange)
            { transform.SetLocalRotation(BaseEasing.Ease(ease, from.angle, to.angle, t));}
            if (posChange)
            { transform.SetPos(BaseEasing.Ease(ease, from.pos, to.pos, t));}
        }
        /// <summary>
        /// With no SpriteRenderer, the saved alpha is 1.
        /// </summary>
        protected virtual void SaveOriginal()
        {
            originalData.angle = 1f*transform.localEulerAngles;
            originalData.pos = 1f*transform.position;
            originalData.scale = 1f*transform.localScale; 
            originalData.alpha = spriteRenderer == null ? 1f : spriteRenderer.color.a;
        }
        /// <summary>
        /// Copies the current angle, position and scale into otherData so the type switch changes
        /// only one component.
        /// </summary>
        protected virtual void InitOtherData()
        {
            otherData.angle = transform.localEulerAngles;
            otherData.pos = 1f*transform.position;
            otherData.scale = 1f*transform.localScale;
            originalData.alpha = spriteRenderer == null ? 1f : spriteRenderer.color.a;
        }
        /// <summary>
        /// Only flagged properties are written, so properties a transition did not touch are left
        /// as the game set them.
        /// </summary>
        protected virtual void RestoreOriginalData()
        {
            if (angleChange)
            { transform.SetLocalRotation(originalData.angle);}
            if (posChange)
            { transform.SetPos(originalData.pos);}
            if (scaleChange)
            { transform.SetLocalScale(originalData.scale);}
            if (alphaChange && spriteRenderer != null)
            { spriteRenderer.color = BaseUtility.ColorSwapA(spriteRenderer.color, originalData.alpha);}
        }
        /// <summary>
        /// Handles a disable mid-transition, for example a parent being deactivated. Both cases
        /// restore the snapshot; an interrupted out transition is then completed by Destroy or
        /// SetActive(false).
        /// </summary>
        protected virtual void OnDisable() 
        {
            if (onTransitionIn || onTransitionOut)
            {
                RestoreOriginalData();
                onTransitionIn = false;
                if (onTransitionOut)
                { 
                    onTransitionOut = false; 
                    if (transitionOutDestroy){ Destroy(gameObject); }
                    else{ gameObject.SetActive(false); }   
                }
            }
        }
        
    }
    
}
