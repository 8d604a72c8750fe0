/*
 * Moves a GameObject into or out of view by tweening its world position, local scale and local
 * euler angles, and the alpha of a MeshRenderer material on it or a child. Each start call
 * snapshots the current state into originalData, copies it into otherData and offsets one property
 * there by the chosen type, then flags which properties change. Update advances time through an
 * optional wait and a duration and passes the normalized progress to UpdateValues. An in
 * transition plays otherData toward originalData so the object arrives where it stood, and an out
 * transition plays the reverse. Ending restores the snapshot, and ending out also deactivates or
 * destroys the object.
 */
using UnityEngine;
namespace Game
{
    public class BaseTransition : MonoBehaviour
    {
        // call base.start before ur own start to enable transitions if any
        public enum TransitionInType
        {
            fade, left, right, down, up, front, back,
            grow, growX, growY, growZ, 
            // rotateX rotates clockwise 180, rotateX_CC rotates counter clockwise 180
            rotateX, rotateX_CC, rotateY, rotateY_CC, rotateZ, rotateZ_CC
        };
        public enum TransitionOutType
        {
            fade, left, right, down, up, front, back,
            shrink, shrinkX, shrinkY, shrinkZ, 
            // rotateX rotates clockwise 180, rotateX_CC rotates counter clockwise 180
            rotateX, rotateX_CC, rotateY, rotateY_CC, rotateZ, rotateZ_CC
        };
        /// <summary>
        /// When false, transitions advance on Time.unscaledDeltaTime and so keep playing while
        /// Time.timeScale is 0.
        /// </summary>
        public bool useScaledTime = true;
        public float transitionInTime = 0.5f;
        /// <summary>
        /// Adds a fade from alpha 0 on top of whatever transitionInType moves, since the type
        /// switch changes only one property.
        /// </summary>
        public bool transitionInFade = true;
        public BaseEasing.EasingType transitionInEasingType = BaseEasing.EasingType.Smooth;

        public float transitionOutTime = 0.5f;
        public bool transitionOutFade = true;
        public BaseEasing.EasingType transitionOutEasingType = BaseEasing.EasingType.Smooth;

        /// <summary>
        /// Start prefers the in transition when both auto flags are set; transitionOutAutoStart
        /// still runs afterwards, chained from EndTransitionIn.
        /// </summary>
        public bool transitionInAutoStart;
        public float transitionInWait;
        public TransitionInType transitionInType;
        [HideInInspector] public bool onTransitionIn;
        public bool transitionOutAutoStart;
        public float transitionOutWait;
        public bool transitionOutDestroy;
        public TransitionOutType transitionOutType;
        [HideInInspector] public bool onTransitionOut;

        /// <summary>
        /// Found lazily by Init on the object or a child. SaveOriginalData reads its material
        /// colour on every start, so a transition needs a MeshRenderer there.
        /// </summary>
        protected MeshRenderer meshRenderer;
        /// <summary>
        /// Snapshot taken when the running transition started: the end state for in, the start
        /// state for out, and what RestoreOriginalData writes back.
        /// </summary>
        protected ObjectData originalData = new ObjectData();
        /// <summary>
        /// Offset state: where an in transition starts and an out transition ends.
        /// </summary>
        protected ObjectData otherData = new ObjectData();
        /// <summary>
        /// Set again by each start call. They limit UpdateValues and RestoreOriginalData to the
        /// properties this transition touches, so other properties keep whatever the game sets
        /// meanwhile.
        /// </summary>
        protected bool posChange, alphaChange, angleChange, scaleChange;
        /// <summary>
        /// Seconds since the running transition started, wait included; skipWait starts it at the
        /// wait.
        /// </summary>
        protected float time;
        protected float transitionMove = 10;
        protected virtual void Init()
        {
            if (meshRenderer == null)
            {
                meshRenderer = GetComponentInChildren<MeshRenderer>();
            }
        }
        /// <summary>
        /// Reuses the component already on g or adds one. The new values are written only when no
        /// transition in is running; otherwise the running one is returned unchanged. An added
        /// component's Start sees onTransitionIn set while it runs and does not auto-start.
        /// </summary>
        public static BaseTransition StartTransitionInCustom(GameObject g, TransitionInType type, float wait, float time)
        {
            BaseTransition t = null;
            if (!g.TryGetComponent(out t))
            { t = g.AddComponent<BaseTransition>(); }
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
        /// The guard checks onTransitionOut, so a running transition out keeps its settings and is
        /// not restarted.
        /// </summary>
        public static BaseTransition StartTransitionOutCustom(GameObject g, TransitionOutType type, float wait, float time, bool destroy)
        {
            BaseTransition t = null;
            if (!g.TryGetComponent(out t))
            { t = g.AddComponent<BaseTransition>(); }
            if (!t.onTransitionOut)
            {
                t.transitionOutTime = time;
                t.transitionOutType = type;
                t.transitionOutWait = wait;
                t.transitionOutDestroy = destroy;
                // Passes skipWait false, so the given wait is honoured; destroy is also applied
                // only in this guarded branch.
                t.StartTransitionOut(false);
            }  
            return t;
        }
        /// <summary>
        /// Auto-starts only if nothing began a transition before Start ran, such as a static helper
        /// called right after AddComponent.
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
        /// Transition out takes precedence. Each start clears the other flag, so normally only one
        /// is set.
        /// </summary>
        protected virtual void Update()
        {
            if (onTransitionOut)
            { UpdateTransitionOut(); return;  }
            if (onTransitionIn)
            { UpdateTransitionIn();  }
        }
        /// <summary>
        /// Restores any running out transition first, so the snapshot is taken from the untouched
        /// pose rather than mid-tween. The object is activated even when no transition starts. An
        /// already active object with forceTransition false, or one already transitioning in,
        /// returns without starting.
        /// </summary>
        public virtual void StartTransitionIn(bool skipWait = false, bool forceTransition = true)
        {
            Init();
            if (onTransitionOut)
            { 
                RestoreOriginalData(); 
                onTransitionOut = false; 
            }
            // Read before SetActive(true) so the check below can tell an object that was hidden
            // from one already shown.
            bool active = gameObject.activeInHierarchy;
            gameObject.SetActive(true);
            if (!onTransitionIn )
            { 
                if (!active || (active  && forceTransition))
                {
                    onTransitionIn = true; 
                    onTransitionOut = false;
                    SaveOriginalData();
                    InitOtherData();
                    time = skipWait ? transitionInWait : 0;
                    alphaChange = posChange = scaleChange = angleChange = false;
                    
                    // The fade combines with any type. With type fade, the switch below matches no
                    // case and only alpha changes.
                    if (transitionInFade || transitionInType == TransitionInType.fade)
                    {
                        otherData.alpha = 0f;
                        meshRenderer.material.color = BaseUtility.ColorSwapA(
                            meshRenderer.material.color, 0f);
                        alphaChange = true;
                    }
                    // In types store the start on the far side. For left, an x of 2 gives a start
                    // x of 12, so the object travels toward negative x and ends at 2.
                    switch (transitionInType)
                    {
                        case TransitionInType.left:
                        otherData.pos.x = transform.position.x + transitionMove;
                        posChange = true;
                        break;
                        case TransitionInType.right:
                        otherData.pos.x = transform.position.x - transitionMove;
                        posChange = true;
                        break;
                        case TransitionInType.up:
                        otherData.pos.y = transform.position.y - transitionMove;
                        posChange = true;
                        break;
                        case TransitionInType.down:
                        otherData.pos.y = transform.position.y + transitionMove;
                        posChange = true;
                        break;
                        case TransitionInType.front:
                        otherData.pos.z = transform.position.z + transitionMove;
                        posChange = true;
                        break;
                        case TransitionInType.back:
                        otherData.pos.z = transform.position.z - transitionMove;
                        posChange = true;
                        break;

                        
                        // Scale types start the named axes at 0 and grow back to the saved local
                        // scale.
                        case TransitionInType.grow:
                        otherData.scale = Vector3.zero;
                        scaleChange = true;
                        break;
                        case TransitionInType.growX:
                        otherData.scale.x = 0;
                        scaleChange = true;
                        break;
                        case TransitionInType.growY:
                        otherData.scale.y = 0;
                        scaleChange = true;
                        break;
                        case TransitionInType.growZ:
                        otherData.scale.z = 0;
                        scaleChange = true;
                        break;

                        // Starts 180 degrees away on that axis from the current local euler angle.
                        // An x of 30 gives 210 for rotateX and -150 for rotateX_CC.
                        case TransitionInType.rotateX:
                        otherData.angle.x = transform.localEulerAngles.x + 180;
                        angleChange = true;
                        break;
                        case TransitionInType.rotateX_CC:
                        otherData.angle.x = transform.localEulerAngles.x - 180;
                        angleChange = true;
                        break;
                        case TransitionInType.rotateY:
                        otherData.angle.y = transform.localEulerAngles.y + 180;
                        angleChange = true;
                        break;
                        case TransitionInType.rotateY_CC:
                        otherData.angle.y = transform.localEulerAngles.y - 180;
                        angleChange = true;
                        break;
                        case TransitionInType.rotateZ:
                        otherData.angle.z = transform.localEulerAngles.z + 180;
                        angleChange = true;
                        break;
                        case TransitionInType.rotateZ_CC:
                        otherData.angle.z = transform.localEulerAngles.z - 180;
                        angleChange = true;
                        break;
                    }
                    
                    // Zero duration with no wait to honour ends at once. With zero duration and a
                    // wait, UpdateTransitionIn ends when the wait passes, because its end check
                    // runs before the division by transitionInTime.
                    if (transitionInTime == 0f && (transitionInWait == 0f || skipWait))
                    { EndTransitionIn(); return; }
                    // Applies progress 0 now so the start pose shows on this frame and holds
                    // through the wait, when UpdateTransitionIn writes nothing.
                    UpdateValues(transitionInEasingType, otherData, originalData, 0);
                }
            }
        }
        /// <summary>
        /// Progress is (time - wait) / duration: wait 0.2, duration 0.5 and time 0.45 give 0.5. The
        /// end check comes first, so progress stays below 1; reaching it snaps to the snapshot
        /// instead.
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
        /// Writes the snapshot exactly, since the last eased frame stopped short of progress 1,
        /// then chains the out transition when transitionOutAutoStart is set.
        /// </summary>
        protected virtual void EndTransitionIn()
        {
            RestoreOriginalData();
            onTransitionIn = false;
            if (transitionOutAutoStart)
            { StartTransitionOut(); }
        }
        /// <summary>
        /// Unlike StartTransitionIn there is no force option. A running in transition is cut by
        /// restoring its snapshot first.
        /// </summary>
        public virtual void StartTransitionOut(bool skipWait = false)
        {    
            Init();
            if (onTransitionIn)
            { 
                RestoreOriginalData(); 
                onTransitionIn = false; 
            }
            // An object inactive in the hierarchy gets no Update calls, so the out transition is
            // finished at once: the object is deactivated, optionally destroyed, and its flag
            // cleared.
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
                SaveOriginalData();
                InitOtherData();
                time = skipWait ? transitionOutWait : 0;
                alphaChange = posChange = scaleChange = angleChange = false;
                // Unlike the in path, alpha is not zeroed here; it falls from the current value.
                if (transitionOutFade || transitionOutType == TransitionOutType.fade)
                {
                    otherData.alpha = 0f;
                    alphaChange = true;
                }
                // Out offsets carry the opposite sign of the same-named in case. For left, an x of
                // 2 ends at -8, and rotateX heads to angle - 180 while in rotateX starts at angle
                // + 180.
                switch (transitionOutType)
                {
                    case TransitionOutType.left:
                    otherData.pos.x = transform.position.x - transitionMove;
                    posChange = true;
                    break;
                    case TransitionOutType.right:
                    otherData.pos.x = transform.position.x + transitionMove;
                    posChange = true;
                    break;
                    case TransitionOutType.up:
                    otherData.pos.y = transform.position.y + transitionMove;
                    posChange = true;
                    break;
                    case TransitionOutType.down:
                    otherData.pos.y = transform.position.y - transitionMove;
                    posChange = true;
                    break;
                    case TransitionOutType.back:
                    otherData.pos.z = transform.position.z + transitionMove;
                    posChange = true;
                    break;
                    case TransitionOutType.front:
                    otherData.pos.z = transform.position.z - transitionMove;
                    posChange = true;
                    break;

                    
                    case TransitionOutType.shrink:
                    otherData.scale = Vector3.zero;
                    scaleChange = true;
                    break;
                    case TransitionOutType.shrinkX:
                    otherData.scale.x = 0;
                    scaleChange = true;
                    break;
                    case TransitionOutType.shrinkY:
                    otherData.scale.y = 0;
                    scaleChange = true;
                    break;
                    case TransitionOutType.shrinkZ:
                    otherData.scale.z = 0;
                    scaleChange = true;
                    break;

                    case TransitionOutType.rotateX:
                    otherData.angle.x = transform.localEulerAngles.x - 180;
                    angleChange = true;
                    break;
                    case TransitionOutType.rotateX_CC:
                    otherData.angle.x = transform.localEulerAngles.x + 180;
                    angleChange = true;
                    break;
                    case TransitionOutType.rotateY:
                    otherData.angle.y = transform.localEulerAngles.y - 180;
                    angleChange = true;
                    break;
                    case TransitionOutType.rotateY_CC:
                    otherData.angle.y = transform.localEulerAngles.y + 180;
                    angleChange = true;
                    break;
                    case TransitionOutType.rotateZ:
                    otherData.angle.z = transform.localEulerAngles.z - 180;
                    angleChange = true;
                    break;
                    case TransitionOutType.rotateZ_CC:
                    otherData.angle.z = transform.localEulerAngles.z + 180;
                    angleChange = true;
                    break;
                }
                if (transitionOutTime == 0f && (transitionOutWait == 0f || skipWait))
                { EndTransitionOut(); return; }
                // From and to are swapped relative to the in path: originalData is the start and
                // otherData the end.
                UpdateValues(transitionOutEasingType, originalData, otherData, 0);
            }
        }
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
        /// The flag is cleared before SetActive(false) because deactivation calls OnDisable, which
        /// would otherwise treat the transition as interrupted and run its own cleanup. The
        /// snapshot is then written back so the object reappears in its original pose.
        /// </summary>
        protected virtual void EndTransitionOut()
        {
            onTransitionOut = false;
            gameObject.SetActive(false);
            RestoreOriginalData();
            if (transitionOutDestroy)
            { Destroy(gameObject); }
        }
        protected class ObjectData
        {
            public Vector3 angle = Vector3.zero;
            public Vector3 pos = Vector3.zero;
            public Vector3 scale = Vector3.one;
            public float alpha = 1f;
        }
        /// <summary>
        /// Alpha is eased with EaseInOutCubic whatever ease is passed; scale, local rotation and
        /// world position use ease. Only properties flagged for the current transition are written.
        /// </summary>
        protected virtual void UpdateValues(BaseEasing.EasingType ease, ObjectData from, ObjectData to, float t)
        {
            if (alphaChange)
            { meshRenderer.material.color = BaseUtility.ColorSwapA(meshRenderer.material.color, BaseEasing.Ease(BaseEasing.EasingType.EaseInOutCubic, from.alpha, to.alpha, t));}
            if (scaleChange)
            { transform.SetLocalScale(BaseEasing.Ease(ease, from.scale, to.scale, t));}
            if (angleChange)
            { transform.SetLocalRotation(BaseEasing.Ease(ease, from.angle, to.angle, t));}
            if (posChange)
            { transform.SetPos(BaseEasing.Ease(ease, from.pos, to.pos, t));}
        }
        protected virtual void SaveOriginalData()
        {
            originalData.angle = 1f*transform.localEulerAngles;
            originalData.pos = 1f*transform.position;
            originalData.scale = 1f*transform.localScale; 
            originalData.alpha = meshRenderer.material.color.a;
        }
        /// <summary>
        /// Starts the target equal to the current state so the switch changes only one component
        /// and unflagged properties stay put.
        /// </summary>
        protected virtual void InitOtherData()
        {
            otherData.angle = 1f*transform.localEulerAngles;
            otherData.pos = 1f*transform.position;
            otherData.scale = 1f*transform.localScale;
            otherData.alpha = meshRenderer.material.color.a;
        }
        /// <summary>
        /// Writes back only flagged properties, using the flags of the last started transition.
        /// </summary>
        protected virtual void RestoreOriginalData()
        {
            if (angleChange)
            { transform.SetLocalRotation(originalData.angle);}
            if (posChange)
            { transform.SetPos(originalData.pos);}
            if (scaleChange)
            { transform.SetLocalScale(originalData.scale);}
            if (alphaChange)
            { meshRenderer.material.color = BaseUtility.ColorSwapA(meshRenderer.material.color, originalData.alpha);}
            
        }
        /// <summary>
        /// Runs when the object is disabled mid-transition, for example when a parent is
        /// deactivated. An interrupted in transition just stops at its snapshot. An interrupted out
        /// transition is finished by Destroy or SetActive(false), with its flag cleared first.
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
