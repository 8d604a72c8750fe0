/*
 * Makes a UI or world object react to pointer and gamepad input: hover, press, double press, state
 * visuals, gamepad prompts and a delayed hover tooltip. UpdateListener receives the shared pointer
 * state and calls the OnInput handlers, which set the hovering and down flags; UpdateVisual and
 * UpdateTooltip then read those flags. Optional features are switched on by has flags and can be
 * overridden by interface components that SetFiller finds on the filler object. Without such a
 * component, the inspector spec or translation is used. Awake decides whether the listener is UI
 * from the Image collider, which selects the blocking rule in IsBlocked and how screen positions
 * are computed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;



namespace Game
{
  public class BaseInputListenerAdvanced : BaseInputListener
  {
    #region Globals
    private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }
    #endregion

    #region Visual
    [Header("Visuals")]
    [SerializeField]
    protected bool changeVisuals = false;

    [SerializeField]
    protected GameObject normalVisual = null;

    [SerializeField]
    protected GameObject disabledVisual = null;

    [SerializeField]
    protected GameObject highlightVisual = null;

    [SerializeField]
    protected GameObject downVisual = null;
    #endregion

    #region Filler
    [Header("Filler")]
    [SerializeField]
    protected GameObject filler = null;
    #endregion

    #region Mouse Cursor
    [Header("Mouse Cursors")]
    [SerializeField]
    protected bool hasMouseCursor = false;

    [SerializeField]
    protected BaseMouseCursorSpec mouseCursorSpec;

    protected IBaseMouseCursorFiller iMouseFiller;
    #endregion

    #region Gamepad Navigation
    [Header("Gamepad Navigation")]
    public bool hasGamepadNavigation = false;

    [SerializeField]
    protected GameObject gamepadHighlightVisual = null;

    /// <summary>
    /// Candidates for GetClosestPivot, compared in screen space.
    /// </summary>
    [SerializeField]
    protected List<Transform> gamepadPivots;

    /// <summary>
    /// Explicit neighbours returned by GetFixedSnap for each direction; any of them may be null.
    /// </summary>
    [SerializeField]
    protected BaseInputListenerAdvanced gamepadFixedSnap_left = null;

    [SerializeField]
    protected BaseInputListenerAdvanced gamepadFixedSnap_right = null;

    [SerializeField]
    protected BaseInputListenerAdvanced gamepadFixedSnap_up = null;

    [SerializeField]
    protected BaseInputListenerAdvanced gamepadFixedSnap_down = null;
    #endregion

    #region Gamepad Cursor
    [Header("Gamepad Cursor")]
    [SerializeField]
    protected bool hasGamepadCursor = false;

    [SerializeField]
    protected BaseGamepadCursorSpec gamepadCursorSpec;

    protected IBaseGamepadCursorFiller iGamepadCursorFiller;
    #endregion

    #region Gamepad Button
    [Header("Gamepad Button")]
    [SerializeField]
    protected bool hasPassiveGamepadButton = false;

    [SerializeField]
    protected bool hasActiveGamepadButton = false;

    [SerializeField]
    protected BaseGamepadButtonVisual gamepadButtonVisual;

    [SerializeField]
    protected BaseGamepadButtonSpec gamepadButtonSpec;

    protected IBaseGamepadButtonFiller iGamepadButtonFiller;
    #endregion

    #region Tooltip
    [Header("Tooltips")]
    [SerializeField]
    protected bool hasTooltip = false;

    [SerializeField]
    protected BaseTooltipVisual tooltipVisualPrefab;

    [SerializeField]
    protected BaseTranslation tooltipTran;

    protected IBaseTooltipFiller iTooltipFiller;
    protected BaseTooltipVisual tooltipVisual;
    /// <summary>
    /// Unscaled seconds the pointer has stayed near pointerPos while a tooltip is wanted.
    /// </summary>
    protected float tooltipCurrentTime = 0f;
    #endregion

    #region Event Filler
    [Header("Event Filler")]
    [SerializeField]
    protected bool hasEventFiller = false;

    protected IBaseInputEventFiller iInputEventFiller;
    #endregion

    #region Events
    [Header("Events")]
    public int priority = 0;

    [SerializeField]
    protected GameObject parentObject = null;

    [SerializeField]
    protected new Collider2D physicCollider = null;

    /// <summary>
    /// A non-null Image makes the listener UI in Awake and is checked before physicCollider for
    /// interactability.
    /// </summary>
    [SerializeField]
    protected Image imageCollider = null;

    /// <summary>
    /// Shown while the listener is not interactable.
    /// </summary>
    [SerializeField]
    protected GameObject buttonBack = null;

    [SerializeField]
    protected GameObject hoverBack = null;

    [SerializeField]
    protected UnityEvent onPress = null;

    [SerializeField]
    protected UnityEvent onDoublePress = null;
    #endregion

    #region Hide
    [HideInInspector]
    public bool isButton = true;

    [HideInInspector]
    public bool isUI = false;

    [HideInInspector]
    public bool hovering = false;

    [HideInInspector]
    public bool down = false;

    [HideInInspector]
    public bool gamepadImmediate = false;
    #endregion

    #region Protected Variables
    /// <summary>
    /// Unscaled time of the last single press, or 0 after a double press or reset.
    /// </summary>
    protected float lastClickTime;

    /// <summary>
    /// Anchor position for the tooltip timer; moving too far from it restarts the delay.
    /// </summary>
    protected Vector2 pointerPos = Vector2.zero;
    #endregion

    #region Monobehaviour
    protected virtual void Awake()
    {
      this.lastClickTime = 0f;
      // Fixed at Awake; assigning imageCollider later does not change isUI.
      this.isUI = this.imageCollider != null;
      SetFiller(this.filler);
    }
    #endregion

    #region Setters
    /// <summary>
    /// Looks up interfaces only for features whose flag is on. A null object changes nothing, and a
    /// missing component leaves the interface null, which the Should and Get methods treat as using
    /// the inspector defaults.
    /// </summary>
    public virtual void SetFiller(GameObject fillerObject)
    {
      if (fillerObject != null)
      {
        this.filler = fillerObject;
        if (hasTooltip)
        {
          this.iTooltipFiller = this.filler.GetComponent<IBaseTooltipFiller>();
        }
        if (hasMouseCursor)
        {
          this.iMouseFiller = this.filler.GetComponent<IBaseMouseCursorFiller>();
        }
        if (hasGamepadCursor)
        {
          this.iGamepadCursorFiller = this.filler.GetComponent<IBaseGamepadCursorFiller>();
        }
        if (hasPassiveGamepadButton || hasActiveGamepadButton)
        {
          this.iGamepadButtonFiller = this.filler.GetComponent<IBaseGamepadButtonFiller>();
        }
        if (hasEventFiller)
        {
          this.iInputEventFiller = this.filler.GetComponent<IBaseInputEventFiller>();
        }
      }
    }

    /// <summary>
    /// The Image collider takes precedence over the 2D collider. Disabling also clears hover, down,
    /// the tooltip and any pending double click, so a re-enabled listener starts clean.
    /// </summary>
    public override void SetInteractable(bool state)
    {
      if (this.imageCollider != null)
      {
        this.imageCollider.enabled = state;
      }
      else if (this.physicCollider != null)
      {
        this.physicCollider.enabled = state;
      }
      if (!state)
      {
        this.lastClickTime = 0f;
        this.HideTooltip();
        this.hovering = false;
        this.down = false;
      }
      BaseUtility.SetActive(this.buttonBack, !state);
      // With a null pointer state, IsBlocked is true for a world listener, so it shows its normal
      // visual.
      UpdateVisual(null);
    }

    public override bool IsInteractable()
    {
      if (this.imageCollider != null)
      {
        return this.imageCollider.enabled;
      }
      else
      {
        // With no collider at all, the listener is never interactable.
        return this.physicCollider != null && this.physicCollider.enabled;
      }
    }

    /// <summary>
    /// Only sets the flag while a gamepad is in use; nothing in this class reads it.
    /// </summary>
    public virtual void SetGamepadImmediate()
    {
      if (GHub.IsGamepad)
      {
        gamepadImmediate = true;
      }
    }
    #endregion

    #region Update
    /// <summary>
    /// Enter and exit are worked out from which listener the pointer state reports as hovered, at
    /// most one transition per frame, then the mouse or touch down, press and up (the gamepad's
    /// come from BaseInputLogic.UpdateGamepadEvents), before visuals and tooltip are refreshed. A
    /// UI listener is pressed on release over it; a world one by the camera's tap
    /// (BaseCamera2D.Press), so it is not pressed twice.
    /// </summary>
    public virtual void UpdateListener(BasePointerState pointerState, bool cancelPressed)
    {
      // If OnInputEnter declines because input is blocked, hovering stays false and entry is
      // retried on a later frame.
      if (hovering && pointerState.hoveringListener != this)
      {
        OnInputExit();
      }
      else if (!hovering && pointerState.hoveringListener == this)
      {
        OnInputEnter();
      }

      if (!GHub.IsGamepad)
      {
        if (pointerState.down && pointerState.hoveringListener == this)
        {
          OnInputDown();
        }
        if (pointerState.up)
        {
          // Requires down, so a press only fires when the press also started on this listener.
          if (down && isUI && pointerState.hoveringListener == this)
          {
            OnInputPress();
          }
          // Runs on every pointer release, even away from this listener, so dragging off before
          // release cancels the press.
          OnInputUp();
        }
      }

      UpdateVisual(pointerState);
      UpdateTooltip(pointerState, cancelPressed);
    }
    #endregion

    #region Base Callbacks
    protected override void OnEnable()
    {
      base.OnEnable();
      this.lastClickTime = 0f;
      this.HideTooltip();
      this.hovering = false;
      this.down = false;
      this.UpdateVisual(null);
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      this.lastClickTime = 0f;
      this.HideTooltip();
      this.hovering = false;
      this.down = false;
    }
    #endregion

    #region Input Events
    public virtual void OnInputEnter()
    {
      if (IsInteractable())
      {
        BasePointerState pointerState = GHub.inputLogic.GetPointerState(false);
        if (!IsBlocked(pointerState))
        {
          if (GHub.IsGamepad)
          {
            // The hover sound is played only for gamepad navigation.
            BasePersistentSingleton<SoundManager>.Instance.PlaySound(GHub.configInput.hoverAudio);
          }
          pointerPos = pointerState.position;
          hovering = true;
          OnFillerEnter(pointerState);
        }
        ResetTooltipTime();
      }
    }

    public virtual void OnInputExit()
    {
      // Keeps the tooltip when the pointer moved onto the tooltip itself, or on touch.
      if (hovering && IsInteractable())
      {
        BasePointerState pointerState = GHub.inputLogic.GetPointerState(false);
        if (!IsHoveringTooltip() && !GHub.IsTouch)
        {
          HideTooltip();
        }
        hovering = false;
        OnFillerExit(pointerState);
        ResetTooltipTime();
      }
      else
      {
        // Clears the flag even when not interactable, so the next entry can fire again.
        hovering = false;
      }
    }

    public virtual void OnInputDown()
    {
      if (IsInteractable())
      {
        BasePointerState pointerState = GHub.inputLogic.GetPointerState(false);
        // Hides the tooltip even if the down is then blocked.
        HideTooltip();
        if (!IsBlocked(pointerState))
        {
          this.down = true;
          if (isButton)
          {
            OnFillerDown(pointerState);
          }
        }
      }
    }

    public virtual void OnInputUp()
    {
      // Releasing clears down in every case; the filler hears the up only for unblocked buttons.
      if (down && IsInteractable())
      {
        BasePointerState pointerState = GHub.inputLogic.GetPointerState(false);
        if (!GHub.IsTouch)
        {
          HideTooltip();
        }
        this.down = false;
        if (isButton && !IsBlocked(pointerState))
        {
          OnFillerUp(pointerState);
        }
      }
      else
      {
        this.down = false;
      }
    }

    public virtual void OnInputPress()
    {
      if (IsInteractable())
      {
        if (!GHub.IsTouch || tooltipVisual == null) // if the tooltip is opened and the user press in middle of the tooltip show stop the press event
        {
          BasePointerState pointerState = GHub.inputLogic.GetPointerState(false);
          HideTooltip();
          if (isButton && !IsBlocked(pointerState))
          {
            float currentTime = Time.unscaledTime;
            BasePersistentSingleton<SoundManager>.Instance.PlaySound(GHub.configInput.clickAudio);
            // Example with a 0.3 s window: a press at 10.0 stores 10.0, and one at 10.2 is a
            // double press (0.2 ≤ 0.3). lastClickTime is then reset to 0, so a third press at 10.4
            // counts as a single.
            if (currentTime - lastClickTime <= GHub.configInput.doubleClickTimeTime)
            {
              // GetPersistentEventCount counts only listeners set in the inspector. If there are
              // none, a double press falls back to onPress.
              if (onDoublePress.GetPersistentEventCount() > 0)
              {
                onDoublePress.Invoke();
              }
              else
              {
                onPress.Invoke();
              }
              OnFillerPress(pointerState, true);
              lastClickTime = 0f;
            }
            else
            {
              onPress.Invoke();
              OnFillerPress(pointerState, false);
              lastClickTime = currentTime;
            }
          }
        }
      }
    }

    /// <summary>
    /// Skips the timing window, so the caller decides single or double. The click sound plays
    /// before the blocked check, unlike OnInputPress.
    /// </summary>
    public virtual void ForcePress(bool doublePress)
    {
      if (IsInteractable())
      {
        if (!GHub.IsTouch || tooltipVisual == null)
        {
          BasePointerState pointerState = GHub.inputLogic.GetPointerState(false);
          HideTooltip();
          BasePersistentSingleton<SoundManager>.Instance.PlaySound(GHub.configInput.clickAudio);
          if (isButton && !IsBlocked(pointerState))
          {
            if (doublePress)
            {
              if (onDoublePress.GetPersistentEventCount() > 0)
              {
                onDoublePress.Invoke();
              }
              else
              {
                onPress.Invoke();
              }
              OnFillerPress(pointerState, true);
            }
            else
            {
              onPress.Invoke();
              OnFillerPress(pointerState, false);
            }
          }
        }
      }
    }

    /// <summary>
    /// A world press from the camera's tap.
    /// </summary>
    public override void Press(bool doublePress)
    {
      ForcePress(doublePress);
    }
    #endregion

    #region Visual
    /// <summary>
    /// Exactly one of the normal, disabled, highlight and down visuals ends up active. Not
    /// interactable shows disabled; blocked, or idle, shows normal; hovered and not down shows
    /// highlight; down shows down.
    /// </summary>
    protected virtual void UpdateVisual(BasePointerState pointerState)
    {
      // Normal/Hover/Down
      if (isButton && changeVisuals)
      {
        bool isBlocked = IsBlocked(pointerState);
        BaseUtility.SetActive(normalVisual, IsInteractable() && (isBlocked || (!hovering && !down)));
        BaseUtility.SetActive(disabledVisual, !IsInteractable());
        BaseUtility.SetActive(highlightVisual, IsInteractable() && !isBlocked && hovering && !down);
        BaseUtility.SetActive(downVisual, IsInteractable() && !isBlocked && down);
        // The hover background is never shown while a gamepad is in use.
        BaseUtility.SetActive(hoverBack, !GHub.IsGamepad && IsInteractable() && !isBlocked && (down || hovering));
      }
      else
      {
        BaseUtility.SetActive(hoverBack, false);
      }

      // Gamepad
      if (GHub.IsGamepad)
      {
        BaseUtility.SetActive(this.gamepadHighlightVisual, this.hovering);
        // A passive prompt shows whenever the listener is visible; an active one only while it is
        // hovered.
        if (ShouldShowPassiveGamepadButton() || (hovering && ShouldShowActiveGamepadButton()))
        {
          BaseGamepadButtonSpec gamepadButtonSpec = GetGamepadButtonToShow();
          gamepadButtonVisual.SetGamepadButton(gamepadButtonSpec);
        }
        else
        {
          BaseUtility.SetActive(gamepadButtonVisual, false);
        }
      }
      else
      {
        BaseUtility.SetActive(this.gamepadHighlightVisual, false);
        BaseUtility.SetActive(gamepadButtonVisual, false);
      }
    }
    #endregion

    #region Tooltip
    protected virtual void UpdateTooltip(BasePointerState pointerState, bool cancelPressed)
    {
      if (hasTooltip)
      {
        bool shouldShowTooltip = false;
        // No tooltip while the right stick is moving on gamepad, while cancel is pressed, or while
        // the object is inactive.
        if (!(GHub.IsGamepad && GHub.inputLogic.GetGamepadState().GetRightJoystickValue().magnitude > 0f) && !cancelPressed && gameObject.activeInHierarchy)
        {
          if (ShouldShowTooltip())
          {
            // On touch, this needs a press held over the listener before a tooltip exists; once it
            // is open, it stays until a new press. On desktop it needs hovering with no button
            // held.
            bool pointerReady = GHub.IsTouch ? tooltipVisual == null ? (down && hovering) : (!pointerState.down && !pointerState.secondaryDown) : (hovering && !pointerState.holding && !pointerState.secondaryHolding); // on mobile, the tooltip open when the pointer goes back the the button... on desktop, the tooltip open when the pointer stop the holding state  
            // Pointing at an open tooltip keeps it open even when this listener is no longer
            // ready.
            shouldShowTooltip = IsHoveringTooltip() || (pointerReady && !IsBlocked(pointerState));
          }
        }

        if (tooltipVisual != null)
        {
          if (shouldShowTooltip)
          {
            FillTooltip(tooltipVisual);
          }
          else
          {
            HideTooltip();
          }
        }
        else
        {
          if (shouldShowTooltip)
          {
            // Example: with a 10 px limit, a 15 px move restarts the timer from the new position.
            // Otherwise time accumulates until the mouse or gamepad hover time, and then the
            // tooltip spawns.
            float pointerDist = Vector2.Distance(this.pointerPos, pointerState.position);
            if (pointerDist <= GHub.configInput.tooltipsPointerMoveMax)
            {
              this.tooltipCurrentTime += Time.unscaledDeltaTime;
              float time = GHub.IsGamepad ? GHub.configInput.gamepad_tooltipsHoverTime : GHub.configInput.tooltipsHoverTime;
              if (this.tooltipCurrentTime >= time)
              {
                SpawnTooltip();
              }
            }
            else
            {
              ResetTooltipTime();
              this.pointerPos = pointerState.position;
            }
          }
          else
          {
            HideTooltip();
          }
        }
      }
    }

    protected virtual bool IsBlocked(BasePointerState pointerState)
    {
      // A world listener is blocked when world input is off, when the pointer state is null, or
      // when the pointer is over any UI. A UI listener is blocked only when UI input is off.
      return !isUI ? (!GHub.inputLogic.IsWorldInputEnabled() || pointerState == null || pointerState.IsHoveringOverAnyUI()) : !GHub.inputLogic.IsUIInputEnabled();
    }

    protected virtual bool IsHoveringTooltip()
    {
      return tooltipVisual != null && tooltipVisual.IsHovering();
    }

    protected virtual void SpawnTooltip()
    {
      ResetTooltipTime();
      tooltipVisual = GHub.inputLogic.SpawnVisualTooltip(tooltipVisualPrefab, gameObject, this);
      FillTooltip(tooltipVisual);
    }

    /// <summary>
    /// Stops the tooltip and drops the reference, so the next show needs the full delay again.
    /// </summary>
    protected virtual void HideTooltip()
    {
      if (tooltipVisual != null)
      {
        tooltipVisual.StopTooltip();
        tooltipVisual = null;
      }
      ResetTooltipTime();
    }

    protected virtual void ResetTooltipTime()
    {
      this.tooltipCurrentTime = 0f;
    }

    /// <summary>
    /// Clears the reference without calling StopTooltip, unlike HideTooltip.
    /// </summary>
    public virtual void TooltipDestroyed()
    {
      this.tooltipVisual = null;
      ResetTooltipTime();
    }
    #endregion

    #region Parent
    public virtual void SetParent(GameObject parent)
    {
      this.parentObject = parent;
    }

    public virtual GameObject GetParent()
    {
      return this.parentObject;
    }
    #endregion

    #region Physic Utility
    public virtual Vector2 GetScreenPosition()
    {
      // UI positions are used as they are; world positions are projected through the input logic
      // camera.
      return isUI ? this.transform.position : GHub.inputLogic.cam.WorldToScreenPoint(this.transform.position);
    }

    public virtual bool IsOnScreen()
    {
      Vector2 screenPosition = GetScreenPosition();
      // The bounds are strict, so a point exactly on a screen edge counts as off screen.
      return screenPosition.x > 0 && screenPosition.x < Screen.width && screenPosition.y > 0 && screenPosition.y < Screen.height;
    }
    #endregion

    #region Gamepad Nav Utility
    /// <summary>
    /// The first pivot is always taken, then only a strictly closer one replaces it, so ties keep
    /// the earlier pivot. An empty list returns Vector2.zero.
    /// </summary>
    public virtual Vector2 GetClosestPivot(Vector2 currentPos)
    {
      float distance = 0;
      Vector2 theClosestPivot = Vector2.zero;
      bool firstCheck = false;
      foreach (Transform pivot in gamepadPivots)
      {
        Vector2 pivotPosition = isUI ? pivot.position : GHub.inputLogic.cam.WorldToScreenPoint(pivot.position);
        float newDistance = Vector2.Distance(pivotPosition, currentPos);
        if (!firstCheck || newDistance < distance)
        {
          distance = newDistance;
          theClosestPivot = pivotPosition;
          firstCheck = true;
        }
      }
      return theClosestPivot;
    }

    /// <summary>
    /// The horizontal direction is checked first, so (-1,1) returns the left snap. A zero vector
    /// returns null.
    /// </summary>
    public virtual BaseInputListenerAdvanced GetFixedSnap(Vector2 dir)
    {
      if (dir.x < 0)
      {
        return gamepadFixedSnap_left;
      }
      else if (dir.x > 0)
      {
        return gamepadFixedSnap_right;
      }
      else if (dir.y < 0)
      {
        return gamepadFixedSnap_down;
      }
      else if (dir.y > 0)
      {
        return gamepadFixedSnap_up;
      }
      return null;
    }
    #endregion

    #region Mouse Cursor
    public virtual bool ShouldChangeMouseCursor()
    {
      // Without a filler component, the flags alone decide; with one, the filler can veto.
      return isButton && IsInteractable() && hasMouseCursor && (iMouseFiller == null || iMouseFiller.ShouldChangeMouseCursor());
    }
    public virtual BaseMouseCursorSpec GetMouseCursorToShow()
    {
      if (!hasMouseCursor) { return null; }
      return iMouseFiller == null ? mouseCursorSpec : iMouseFiller.GetMouseCursorToShow();
    }
    #endregion

    #region Gamepad Cursor
    public virtual bool ShouldChangeGamepadCursor()
    {
      return isButton && IsInteractable() && hasGamepadCursor && IsListenerReceivingInput() && (iGamepadCursorFiller == null || iGamepadCursorFiller.ShouldChangeGamepadCursor());
    }
    public virtual BaseGamepadCursorSpec GetGamepadCursorToShow()
    {
      if (!hasGamepadCursor) { return null; }
      return iGamepadCursorFiller == null ? gamepadCursorSpec : iGamepadCursorFiller.GetGamepadCursorToShow();
    }
    #endregion

    #region Gamepad Button
    public virtual bool ShouldShowActiveGamepadButton()
    {
      return isButton && IsInteractable() && hasActiveGamepadButton && IsListenerReceivingInput() && (iGamepadButtonFiller == null || iGamepadButtonFiller.ShouldShowActiveGamepadButton());
    }
    public virtual bool ShouldShowPassiveGamepadButton()
    {
      return isButton && IsInteractable() && hasPassiveGamepadButton && IsListenerVisible() && (iGamepadButtonFiller == null || iGamepadButtonFiller.ShouldShowPassiveGamepadButton());
    }
    public virtual BaseGamepadButtonSpec GetGamepadButtonToShow()
    {
      if (!hasPassiveGamepadButton && !hasActiveGamepadButton) { return null; }
      // The filler's button replaces the inspector spec whenever a filler component was found.
      return iGamepadButtonFiller == null ? gamepadButtonSpec : iGamepadButtonFiller.GetGamepadButtonToShow();
    }
    #endregion

    #region Tooltip
    public virtual bool ShouldShowTooltip()
    {
      // A found filler can veto the tooltip; otherwise interactable plus hasTooltip is enough.
      return IsInteractable() && hasTooltip && (iTooltipFiller == null || iTooltipFiller.ShouldShowTooltip());
    }
    public virtual void FillTooltip(BaseTooltipVisual tooltipVisual)
    {
      if (hasTooltip && tooltipVisual != null)
      {
        // A filler component fills the tooltip itself. Otherwise only label tooltips get the
        // translated text, and other tooltip types are left unfilled.
        if (iTooltipFiller != null)
        {
          iTooltipFiller.FillTooltip(tooltipVisual);
        }
        else if (tooltipVisual is BaseTooltipVisualLabel)
        {
          ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip(tooltipTran.GetText());
        }
      }
    }
    #endregion

    #region Event Filler
    public virtual void OnFillerEnter(BasePointerState pointerState)
    {
      // Forwarding needs both the flag and a component found by SetFiller.
      if (hasEventFiller && iInputEventFiller != null) { iInputEventFiller.OnFillerEnter(pointerState); }
    }

    public virtual void OnFillerExit(BasePointerState pointerState)
    {
      if (hasEventFiller && iInputEventFiller != null) { iInputEventFiller.OnFillerExit(pointerState); }
    }

    public virtual void OnFillerDown(BasePointerState pointerState)
    {
      if (hasEventFiller && iInputEventFiller != null) { iInputEventFiller.OnFillerDown(pointerState); }
    }

    public virtual void OnFillerUp(BasePointerState pointerState)
    {
      if (hasEventFiller && iInputEventFiller != null) { iInputEventFiller.OnFillerUp(pointerState); }
    }

    public virtual void OnFillerPress(BasePointerState pointerState, bool doublePress)
    {
      if (hasEventFiller && iInputEventFiller != null) { iInputEventFiller.OnFillerPress(pointerState, doublePress); }
    }
    #endregion
  }
}
