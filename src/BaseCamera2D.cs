/*
 * Drives an orthographic Unity camera for 2D scenes. Each frame it reads pinch, press/drag and
 * mouse-wheel input through BaseInputWrapper, frames any active players, advances timed move and
 * zoom animations, and clamps the view into configured bounds. Gesture handlers turn input into
 * ZoomCamera and MoveCamera calls. These either apply at once or start a SmoothStep interpolation
 * that Update finishes. BindCamera runs after each change but does nothing while an animation
 * started with checkBounds false is running. A release that neither moved nor dragged raycasts
 * into 2D physics and forwards the tap to BaseInputListener components.
 */
using UnityEngine;

namespace Game
{
   /// <summary>
   /// The virtual hooks IsRayBlocked, Pinch, Wheel, Drag and Press let subclasses change how
   /// gestures are answered without touching the input detection in Update.
   /// </summary>
   public class BaseCamera2D : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before Awake, because ResetCamera dereferences it directly. Update
        /// checks it for null only in the input branch, not in FollowTargets or the animation step.
        /// </summary>
        [HeaderAttribute("Misc")]
        public Camera cam;

        /// <summary>
        /// When true, move and zoom animations advance with Time.deltaTime and so follow
        /// Time.timeScale. Double-press timing always uses unscaled time.
        /// </summary>
        public bool useScaledTime;

        /// <summary>
        /// Master input switch. When it or canInteractNow is false, Update clears pressed, so a
        /// gesture already in progress can never finish as a tap.
        /// </summary>
        public bool canInteract;

        [HeaderAttribute("Follow")]
        public bool followX;

        public bool followY;

        /// <summary>
        /// Iterated whenever followX or followY is set. Null entries and players that are not
        /// playing or are dead are skipped.
        /// </summary>
        public BasePlayer2D[] players;

        [HeaderAttribute("Move")]
        public bool canMove;

        public bool boundX;

        /// <summary>
        /// World-space limits that the visible area, not just the camera centre, is kept inside. If
        /// the view is wider than the range, the camera is centred on it instead.
        /// </summary>
        public float leftBound;

        public float rightBound;

        public bool boundY;

        public float bottomBound;

        public float topBound;

        /// <summary>
        /// World position that ResetCamera applies.
        /// </summary>
        public float startPosX;

        public float startPosY;

        [HeaderAttribute("Drag")]
        public bool canDrag;

        /// <summary>
        /// Screen-pixel distance the pointer must travel from the drag anchor before dragging
        /// starts. The first drag step subtracts this distance so the camera does not jump.
        /// </summary>
        public float dragTolerance;

        [HeaderAttribute("Zoom")]
        public bool canZoom;

        public bool boundZoom;

        public float zoomMin;

        /// <summary>
        /// Orthographic size set on reset. It is clamped to zoomMin and zoomMax only afterwards, by
        /// BindCamera, when boundZoom is on.
        /// </summary>
        public float zoomStart;

        public float zoomMax;

        /// <summary>
        /// Change in orthographic size per unit of ZoomIn or ZoomOut and per wheel notch.
        /// </summary>
        public float zoomStep;

        public bool canWheel;

        public bool canPinch;

        /// <summary>
        /// Scales the pinch distance change, taken as a fraction of the camera's pixel height, into
        /// orthographic size. Spreading by 100 px on a 1000 px tall view with pinchStep 10 reduces
        /// the size by 1.
        /// </summary>
        public float pinchStep;

        [HeaderAttribute("Press")]
        public bool canPress;

        /// <summary>
        /// Screen-pixel radius. Moving farther than this from downPos means the release is not a
        /// tap. It is also the largest gap between two presses that still counts as a double press.
        /// </summary>
        public float pressMoveTolerance;

        public bool canDoublePress;

        /// <summary>
        /// Seconds of unscaled time allowed between two taps for them to count as a double press.
        /// </summary>
        public float doublePressTime;

        /// <summary>
        /// Runtime counterparts of the inspector switches. Each feature needs both its inspector
        /// flag and its Now flag to be true.
        /// </summary>
        [HideInInspector]
        public bool canMoveNow = true;

        [HideInInspector]
        public bool canDragNow = true;

        [HideInInspector]
        public bool canZoomNow = true;

        [HideInInspector]
        public bool canWheelNow = true;

        [HideInInspector]
        public bool canPinchNow = true;

        [HideInInspector]
        public bool canPressNow = true;

        [HideInInspector]
        public bool canInteractNow = true;

        /// <summary>
        /// Screen position where the current press began. It stays fixed, while dragStartPos
        /// advances after each drag step.
        /// </summary>
        protected Vector2 downPos;

        protected Vector2 dragStartPos;

        /// <summary>
        /// Pointer that started the press: a touch fingerIndex, or -1, -2 or -3 for mouse buttons
        /// 0, 1 and 2.
        /// </summary>
        protected int dragFingerId;

        protected bool pressed;

        protected bool hasMoved;

        protected bool hasDragged;

        /// <summary>
        /// Screen distance between the first two touches at the previous pinch sample.
        /// </summary>
        protected float pinchDistance;

        /// <summary>
        /// True while a timed zoom is running. Together with the old, target and time fields it
        /// forms the state that Update advances.
        /// </summary>
        protected bool zoomCamera;

        protected float targetCameraZoom;

        protected float oldCameraZoom;

        protected float zoomTime;

        protected float zoomTotalTime;

        /// <summary>
        /// False only during an animation started with checkBounds false. While false, BindCamera
        /// skips every clamp, including position clamps.
        /// </summary>
        protected bool zoomCheckBounds = true;

        protected bool moveCamera;

        protected Vector2 targetCameraPos;

        protected Vector2 oldCameraPos;

        protected float moveTime;

        protected float moveTotalTime;

        protected bool moveCheckBounds = true;

        /// <summary>
        /// Unscaled time of the last tap that hit something while double press was enabled. It
        /// starts at 0.
        /// </summary>
        protected float lastPressTime;

        protected Vector2 lastPressPos;

        protected virtual void Awake()
        {
            // Puts the camera into orthographic mode at zoomStart and the start position before
            // the first Update.
            this.ResetCamera();
        }

        public virtual void ResetCamera()
        {
            this.moveCamera = false;
            this.moveCheckBounds = true;
            this.zoomCamera = false;
            this.zoomCheckBounds = true;
            this.cam.orthographic = true;
            this.cam.orthographicSize = this.zoomStart;
            this.cam.transform.SetPosXY(this.startPosX, this.startPosY);
            // Clamps afterwards so that the start position and zoom respect the bounds.
            this.BindCamera();
        }

        public virtual bool IsMoving()
        {
            return this.moveCamera;
        }

        public virtual bool IsZooming()
        {
            return this.zoomCamera;
        }

        public virtual void ZoomIn(float n, float time)
        {
            // A smaller orthographic size shows less of the world. For example, size 5, zoomStep
            // 0.5 and n 2 give a target of 4.
            this.ZoomCamera(this.cam.orthographicSize - this.zoomStep * n, time, true);
        }

        public virtual void ZoomOut(float n, float time)
        {
            this.ZoomCamera(this.cam.orthographicSize + this.zoomStep * n, time, true);
        }

        /// <summary>
        /// Does nothing while zooming is disabled. A time of 0 applies at once; any other time
        /// records the start and target sizes for Update to interpolate over that many seconds. A
        /// call during a running zoom restarts from the current size.
        /// </summary>
        public virtual void ZoomCamera(float newZoom, float time, bool checkBounds = true)
        {
            if (this.canZoom && this.canZoomNow)
            {
                if (time == 0f)
                {
                    this.cam.orthographicSize = newZoom;
                    this.zoomCamera = false;
                    this.zoomCheckBounds = true;
                    this.BindCamera();
                    return;
                }
                this.oldCameraZoom = this.cam.orthographicSize;
                this.targetCameraZoom = newZoom;
                this.zoomTime = 0f;
                this.zoomTotalTime = time;
                this.zoomCamera = true;
                this.zoomCheckBounds = checkBounds;
                // This clamps the current size, not the target. The target is clamped only when
                // Update writes it at the end and binds again.
                this.BindCamera();
            }
        }

        public virtual void MoveCamera(Vector2 newPos, float time, bool checkBounds = true)
        {
            // Mirrors ZoomCamera: an instant move when time is 0, otherwise a recorded animation
            // that Update advances.
            if (this.canMove && this.canMoveNow)
            {
                if (time == 0f)
                {
                    this.cam.transform.SetPosXY(newPos);
                    this.moveCamera = false;
                    this.moveCheckBounds = true;
                    this.BindCamera();
                    return;
                }
                // Starts the interpolation from where the camera is now, so a move that replaces a
                // running one does not jump.
                this.oldCameraPos = new Vector2(this.cam.transform.position.x, this.cam.transform.position.y);
                this.targetCameraPos = newPos;
                this.moveTime = 0f;
                this.moveTotalTime = time;
                this.moveCamera = true;
                this.moveCheckBounds = checkBounds;
                this.BindCamera();
            }
        }

        protected virtual void Update()
        {
            // Order each frame: input, then following, then animations, then a single bind.
            if (this.canInteract && this.canInteractNow && this.cam != null)
            {
                bool handled = false;
                // Pinch takes priority. With two or more touches CheckPinch returns true, so
                // press, drag and wheel are skipped for that frame.
                if (this.canPinch && this.canPinchNow)
                {
                    handled = this.CheckPinch();
                }
                if (!handled)
                {
                    if ((this.canPress && this.canPressNow) || (this.canDrag && this.canDragNow))
                    {
                        handled = this.CheckPress();
                    }
                }
                if (!handled && this.canWheel && this.canWheelNow)
                {
                    this.CheckWheel();
                }
            }
            else
            {
                this.pressed = false;
            }
            // Follow output is written before the animation step. If a timed move is also running,
            // its interpolated position replaces the followed position in the same frame.
            this.FollowTargets();
            if (this.moveCamera || this.zoomCamera)
            {
                if (this.moveCamera)
                {
                    // SmoothStep eases the start and the end. With moveTotalTime 0.5 and moveTime
                    // 0.25, t is 0.5 and the camera is halfway.
                    this.moveTime += (this.useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                    if (this.moveTime >= this.moveTotalTime)
                    {
                        // Snaps exactly to the target, because moveTime can overshoot the total
                        // time.
                        this.cam.transform.SetPosXY(this.targetCameraPos);
                        this.moveCamera = false;
                        // Turns bounds checking back on so that the BindCamera call below clamps
                        // the final position.
                        this.moveCheckBounds = true;
                    }
                    else
                    {
                        this.cam.transform.SetPosXY(Vector2.Lerp(this.oldCameraPos, this.targetCameraPos, Mathf.SmoothStep(0f, 1f, this.moveTime / this.moveTotalTime)));
                    }
                }
                if (this.zoomCamera)
                {
                    this.zoomTime += (this.useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime);
                    if (this.zoomTime >= this.zoomTotalTime)
                    {
                        this.cam.orthographicSize = this.targetCameraZoom;
                        this.zoomCamera = false;
                        this.zoomCheckBounds = true;
                    }
                    else
                    {
                        this.cam.orthographicSize = Mathf.Lerp(this.oldCameraZoom, this.targetCameraZoom, Mathf.SmoothStep(0f, 1f, this.zoomTime / this.zoomTotalTime));
                    }
                }
                // A single bind after both the position and the size have been updated.
                this.BindCamera();
            }
        }

        protected virtual void BindCamera()
        {
            // Zoom is clamped first, because the half width and half height depend on the size.
            // With size 5 and aspect 1.6, halfWidth is 8. Bounds from -10 to 10 and x = -5 give
            // viewLeft -13, so x becomes -2. A halfWidth above 10 centres x on 0.
            if (this.moveCheckBounds && this.zoomCheckBounds)
            {
                if (this.boundZoom || this.boundX || this.boundY)
                {
                    Vector2 cameraPos = new Vector2(this.cam.transform.position.x, this.cam.transform.position.y);
                    if (this.boundZoom)
                    {
                        this.cam.orthographicSize = Mathf.Clamp(this.cam.orthographicSize, this.zoomMin, this.zoomMax);
                    }
                    if (this.boundX)
                    {
                        float halfWidth = this.cam.orthographicSize * this.cam.aspect;
                        float viewLeft = cameraPos.x - halfWidth;
                        float viewRight = cameraPos.x + halfWidth;
                        float boundsWidth = this.rightBound - this.leftBound;
                        // If the view is wider than the bounded range, it is centred so both edges
                        // overhang equally.
                        if (halfWidth > boundsWidth / 2f)
                        {
                            cameraPos.x = this.leftBound + boundsWidth / 2f;
                        }
                        else if (viewLeft < this.leftBound)
                        {
                            cameraPos.x = this.leftBound + halfWidth;
                        }
                        else if (viewRight > this.rightBound)
                        {
                            cameraPos.x = this.rightBound - halfWidth;
                        }
                    }
                    if (this.boundY)
                    {
                        float orthographicSize = this.cam.orthographicSize;
                        float viewTop = cameraPos.y + orthographicSize;
                        float viewBottom = cameraPos.y - orthographicSize;
                        float boundsHeight = this.topBound - this.bottomBound;
                        // The same rules vertically, with the orthographic size as the half
                        // height.
                        if (orthographicSize > boundsHeight / 2f)
                        {
                            cameraPos.y = this.bottomBound + boundsHeight / 2f;
                        }
                        else if (viewBottom < this.bottomBound)
                        {
                            cameraPos.y = this.bottomBound + orthographicSize;
                        }
                        else if (viewTop > this.topBound)
                        {
                            cameraPos.y = this.topBound - orthographicSize;
                        }
                    }
                    // The position is written back even when it did not change.
                    this.cam.transform.SetPosXY(cameraPos);
                }
            }
        }

        protected virtual void FollowTargets()
        {
            // Builds the bounding box of active players, pads it by 3 world units on each side,
            // centres on it and sizes to fit. Players at x 0 and 10 and y 0 and 2 with aspect 2
            // give a box 16 by 8. sizeForWidth is 16/2/2 = 4 and sizeForHeight is 4, so the size
            // becomes 4 at centre (5, 1).
            if (this.followX || this.followY)
            {
                Vector2 cameraPos = new Vector2(this.cam.transform.position.x, this.cam.transform.position.y);
                float size = this.cam.orthographicSize;
                float margin = 3f;
                bool isFirst = true;
                Vector2 maxPos = Vector2.zero;
                Vector2 minPos = Vector2.zero;
                int playerCount = 0;
                for (int i = 0; i < this.players.Length; i++)
                {
                    if (this.players[i] != null && this.players[i].playing && !this.players[i].dead)
                    {
                        Vector2 posXY = this.players[i].transform.GetPosXY();
                        if (isFirst)
                        {
                            isFirst = false;
                            maxPos = new Vector2(posXY.x, posXY.y);
                            minPos = new Vector2(posXY.x, posXY.y);
                        }
                        else
                        {
                            if (posXY.x < minPos.x)
                            {
                                minPos.x = posXY.x;
                            }
                            if (posXY.y < minPos.y)
                            {
                                minPos.y = posXY.y;
                            }
                            if (posXY.x > maxPos.x)
                            {
                                maxPos.x = posXY.x;
                            }
                            if (posXY.y > maxPos.y)
                            {
                                maxPos.y = posXY.y;
                            }
                        }
                        playerCount++;
                    }
                }
                // With no active players, the camera is left untouched.
                if (playerCount > 0)
                {
                    minPos.x -= margin;
                    minPos.y -= margin;
                    maxPos.x += margin;
                    maxPos.y += margin;
                    float sizeForWidth = size;
                    // An axis that is not followed keeps the current size as its candidate. With
                    // one axis followed, the result is therefore never smaller than the current
                    // size.
                    float sizeForHeight = size;
                    if (this.followX)
                    {
                        sizeForWidth = (maxPos.x - minPos.x) / this.cam.aspect / 2f;
                        cameraPos.x = (maxPos.x + minPos.x) / 2f;
                    }
                    if (this.followY)
                    {
                        sizeForHeight = (maxPos.y - minPos.y) / 2f;
                        cameraPos.y = (maxPos.y + minPos.y) / 2f;
                    }
                    // Takes the larger size so that both extents fit in the view.
                    size = Mathf.Max(sizeForWidth, sizeForHeight);
                    // Direct assignment bypasses ZoomCamera, so it applies even when canZoom is
                    // false. BindCamera then clamps the result.
                    this.cam.orthographicSize = size;
                    this.cam.transform.SetPosXY(cameraPos);
                    this.BindCamera();
                }
            }
        }

        /// <summary>
        /// Hook for subclasses. Returning true suppresses the tap raycast and the call to Press;
        /// the base class never blocks.
        /// </summary>
        protected virtual bool IsRayBlocked()
        {
            return false;
        }

        protected virtual bool CheckPinch()
        {
            // Clearing pressed cancels any single-pointer press, so lifting one finger afterwards
            // cannot fire a tap. A began phase only records the baseline distance. Spreading the
            // fingers gives a negative delta, which zooms in.
            if (BaseInputWrapper.GetTouchCount() >= 2)
            {
                this.pressed = false;
                float pinchDelta = 0f;
                BaseTouchData touch = BaseInputWrapper.GetTouch(0);
                BaseTouchData touch2 = BaseInputWrapper.GetTouch(1);
                Vector2 middle = Vector2.zero;
                if (touch.phase == BaseTouchPhase.began || touch2.phase == BaseTouchPhase.began)
                {
                    this.pinchDistance = Vector2.Distance(touch.position, touch2.position);
                }
                else if (touch.phase == BaseTouchPhase.moved || touch2.phase == BaseTouchPhase.moved)
                {
                    float distance = Vector2.Distance(touch.position, touch2.position);
                    float distanceChange = Mathf.Abs(distance - this.pinchDistance);
                    middle = (touch.position + touch2.position) / 2f;
                    if (distance > this.pinchDistance)
                    {
                        pinchDelta = -distanceChange;
                    }
                    else if (distance < this.pinchDistance)
                    {
                        pinchDelta = distanceChange;
                    }
                    this.pinchDistance = distance;
                }
                if (pinchDelta != 0f)
                {
                    this.Pinch(pinchDelta, middle);
                }
                // Returns true on every frame with two or more touches, even when nothing changed,
                // so other input stays suppressed.
                return true;
            }
            return false;
        }

        protected virtual bool CheckPress()
        {
            // Merges the mouse and a single touch into one pointer model. Mouse buttons are read
            // only when there are no touches, checked in the order 0, 1, 2. Button-up is included
            // so the release frame is handled.
            int downButton = 0;
            int upButton = 0;
            int heldButton = 0;
            if (BaseInputWrapper.GetTouchCount() == 0)
            {
                if (BaseInputWrapper.GetMouseButton(0) || BaseInputWrapper.GetMouseButtonUp(0))
                {
                    downButton = (BaseInputWrapper.GetMouseButtonDown(0) ? -1 : 0);
                    upButton = (BaseInputWrapper.GetMouseButtonUp(0) ? -1 : 0);
                    heldButton = -1;
                }
                else if (BaseInputWrapper.GetMouseButton(1) || BaseInputWrapper.GetMouseButtonUp(1))
                {
                    downButton = (BaseInputWrapper.GetMouseButtonDown(1) ? -2 : 0);
                    upButton = (BaseInputWrapper.GetMouseButtonUp(1) ? -2 : 0);
                    heldButton = -2;
                }
                else if (BaseInputWrapper.GetMouseButton(2) || BaseInputWrapper.GetMouseButtonUp(2))
                {
                    downButton = (BaseInputWrapper.GetMouseButtonDown(2) ? -3 : 0);
                    upButton = (BaseInputWrapper.GetMouseButtonUp(2) ? -3 : 0);
                    heldButton = -3;
                }
            }
            int touchCount = BaseInputWrapper.GetTouchCount();
            // Proceeds with exactly one touch or a held or released mouse button. Otherwise any
            // press is cancelled.
            if (touchCount == 1 || heldButton < 0)
            {
                BaseTouchData baseTouchData = null;
                if (touchCount == 1)
                {
                    baseTouchData = BaseInputWrapper.GetTouch(0);
                }
                Vector2 pointerPos = (baseTouchData != null) ? baseTouchData.position : BaseInputWrapper.GetMousePosition();
                bool isDown = (baseTouchData != null) ? (baseTouchData.phase == BaseTouchPhase.began) : (downButton < 0);
                bool isUp = (baseTouchData != null) ? (baseTouchData.phase == BaseTouchPhase.ended) : (upButton < 0);
                int pointerId = (baseTouchData != null) ? baseTouchData.fingerIndex : heldButton;
                if (isDown)
                {
                    this.dragFingerId = pointerId;
                    this.downPos = pointerPos;
                    this.dragStartPos = pointerPos;
                    this.hasMoved = false;
                    this.hasDragged = false;
                    this.pressed = true;
                }
                // A different pointer than the one that started the press cancels it.
                if (this.pressed && this.dragFingerId != pointerId)
                {
                    this.pressed = false;
                }
                else if (this.pressed)
                {
                    bool result = false;
                    float dragDistance = Vector2.Distance(pointerPos, this.dragStartPos);
                    // hasMoved stays set once the pointer has left the tolerance radius, even if
                    // it returns.
                    if (Vector2.Distance(pointerPos, this.downPos) >= this.pressMoveTolerance && !this.hasMoved)
                    {
                        this.hasMoved = true;
                    }
                    if (this.canDrag)
                    {
                        // After dragging has started, hasDragged keeps it going for small
                        // movements below the tolerance.
                        if (dragDistance >= this.dragTolerance || this.hasDragged)
                        {
                            Vector2 value;
                            if (!this.hasDragged)
                            {
                                // Removes the tolerance from the first step. With dragTolerance 10
                                // and the pointer 15 px right of the anchor, the camera moves by
                                // the world size of 5 px.
                                Vector2 toleranceOffset = (pointerPos - this.dragStartPos).normalized * this.dragTolerance;
                                // The world delta between two screen points. Drag subtracts it so
                                // the content follows the pointer.
                                value = this.cam.ScreenToWorldPoint(pointerPos - toleranceOffset) - this.cam.ScreenToWorldPoint(this.dragStartPos);
                                this.hasDragged = true;
                            }
                            else
                            {
                                value = this.cam.ScreenToWorldPoint(pointerPos) - this.cam.ScreenToWorldPoint(this.dragStartPos);
                            }
                            this.Drag(value);
                            // Moves the anchor forward so the next frame's delta is incremental.
                            this.dragStartPos = pointerPos;
                            result = true;
                        }
                    }
                    if (isUp)
                    {
                        this.pressed = false;
                        // A tap requires that the pointer stayed within pressMoveTolerance, never
                        // dragged, and that pressing is enabled and not blocked.
                        if (!this.hasMoved && !this.hasDragged && this.canPress && this.canPressNow && !this.IsRayBlocked())
                        {
                            pointerPos = ((baseTouchData != null) ? baseTouchData.position : BaseInputWrapper.GetMousePosition());
                            Ray ray = this.cam.ScreenPointToRay(pointerPos);
                            RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction);
                            if (hits != null && hits.Length != 0)
                            {
                                if (this.canDoublePress)
                                {
                                    // A double press is a tap within doublePressTime of the last
                                    // recorded one whose down position is near the previous one.
                                    // With doublePressTime 0.3, a second tap 0.2 s later within
                                    // tolerance counts as double.
                                    if (Time.unscaledTime - this.lastPressTime < this.doublePressTime && Vector2.Distance(this.downPos, this.lastPressPos) < this.pressMoveTolerance)
                                    {
                                        this.Press(hits, pointerId, true);
                                    }
                                    else
                                    {
                                        this.Press(hits, pointerId, false);
                                    }
                                    // Recorded after each tap that hit something, double or not,
                                    // so a third quick tap also counts as a double.
                                    this.lastPressTime = Time.unscaledTime;
                                    this.lastPressPos = this.downPos;
                                }
                                else
                                {
                                    this.Press(hits, pointerId, false);
                                }
                            }
                            // Returns true even when the raycast hit nothing, so the wheel is
                            // still skipped for that frame.
                            result = true;
                        }
                    }
                    return result;
                }
            }
            else
            {
                this.pressed = false;
            }
            return false;
        }

        protected virtual bool CheckWheel()
        {
            // Clamping to [-1, 1] limits large scroll deltas to at most one zoomStep per frame.
            float scrollDelta = BaseInputWrapper.GetMouseScrollDelta().y;
            if (scrollDelta != 0f)
            {
                this.Wheel(Mathf.Clamp(scrollDelta, -1f, 1f));
                return true;
            }
            return false;
        }

        protected virtual void Pinch(float value, Vector2 middle)
        {
            // Zooms at once, then moves so the world point under the pinch midpoint stays under
            // it. If the zoom was skipped, the two points are equal and the move changes nothing.
            Vector2 worldBefore = this.cam.ScreenToWorldPoint(middle);
            // A positive value, from fingers moving closer, increases the size and zooms out.
            this.ZoomCamera(this.cam.orthographicSize + value / this.cam.pixelHeight * this.pinchStep, 0f, true);
            Vector2 worldAfter = this.cam.ScreenToWorldPoint(middle);
            this.MoveCamera((Vector2)this.cam.transform.position + (worldBefore - worldAfter), 0f, true);
        }

        protected virtual void Wheel(float value)
        {
            // A positive wheel delta zooms in over 0.1 s. Each notch starts a new animation from
            // the current size.
            this.ZoomCamera(this.cam.orthographicSize - value * this.zoomStep, 0.1f, true);
        }

        protected virtual void Drag(Vector2 value)
        {
            // Subtracting the world delta moves the camera opposite to the pointer, so the content
            // appears to follow it.
            this.MoveCamera((Vector2)this.cam.transform.position - value, 0f, true);
        }

        /// <summary>
        /// mouseButton receives the pointer id, meaning a touch finger index or a negative mouse
        /// code, and is not passed to listeners. Each hit object whose BaseInputListener reports
        /// that it is receiving input gets Press.
        /// </summary>
        protected virtual void Press(RaycastHit2D[] hits, int mouseButton, bool doublePress)
        {
            foreach (RaycastHit2D raycastHit2D in hits)
            {
                BaseInputListener listener = raycastHit2D.transform.gameObject.GetComponent<BaseInputListener>();
                if (listener != null && listener.IsListenerReceivingInput())
                {
                    listener.Press(doublePress);
                }
            }
        }
    }
}
