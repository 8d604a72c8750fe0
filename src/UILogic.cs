/*
 * Drives the in-level interface each frame. Init hides nearly every panel and button, swaps in the
 * notification panel, reads three settings from save data and initialises the camera. Update then
 * runs three steps in order: it sets cursor confinement, derives interaction and pause state from
 * which panels are open (UpdatePanels), and handles keyboard and gamepad shortcuts (ManageInput).
 * Last, it applies the developer auto-pan, auto-zoom and worker-follow state that ManageInput sets
 * in the fields autoPan, autoZoom and followingWorker. Every Show* method calls HidePanels first,
 * so each one closes the modal and context panels before opening its own.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;
using UnityEngine.Rendering.PostProcessing;
using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// Reaches level and global state through the LevelHub and GlobalHub singletons rather than
	/// through serialized references.
	/// </summary>
	public class UILogic : MonoBehaviour
	{
		/// <summary>
		/// Camera controller that this class pans, zooms and reads for canDrag, canInteractNow and
		/// transition state.
		/// </summary>
		public LevelCameraLogic cameraLogic;
		/// <summary>
		/// Canvas holding every panel and button toggled here; UpdatePanels and ManageInput read
		/// their activeSelf flags each frame.
		/// </summary>
		public CanvasLogic activeCanvas;

		/// <summary>
		/// Init deactivates the map and battle containers; the other render-texture fields are not
		/// read in this class.
		/// </summary>
		[Header("Render Texture")]
		public GameObject expeditionMapContainer;
		public RenderTextureCamera expeditionMapRenderCamera;
		public GameObject expeditionBattleContainer;
		public RenderTextureCamera expeditionBattleRenderCamera;
		public GameObject expeditionDuelContainer;
		public RenderTextureCamera expeditionDuelRenderCamera;

		/// <summary>
		/// Each access goes through the singleton's Instance, so nothing is cached here.
		/// </summary>
		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
		private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

		[Header("Other")]
		public NotificationsPanel notificationPanel;

		/// <summary>
		/// Loaded from save data in Init and read every frame in Update to decide the cursor lock
		/// mode.
		/// </summary>
		[HideInInspector]
		public bool confineCursor;
		/// <summary>
		/// Loaded from save data in Init; it is only stored here.
		/// </summary>
		[HideInInspector]
		public bool sideScrolling;
		/// <summary>
		/// Loaded from save data in Init; it is only stored here.
		/// </summary>
		[HideInInspector]
		public bool attackAudioAlerts;

		/// <summary>
		/// Developer auto-pan direction. Each numpad press adds ±1 per axis, so it can grow beyond
		/// unit length, for example to (2, 1).
		/// </summary>
		private Vector2 autoPan = Vector2.zero;
		/// <summary>
		/// Scales auto-pan speed. Numpad multiply and divide change it in steps of 0.01, clamped to
		/// the range 0 to 10.
		/// </summary>
		private float autoPanFactor = 0.1f;
		/// <summary>
		/// Developer auto-zoom rate. NumpadMinus adds 1 and NumpadPlus subtracts 1, and the signed
		/// value is passed to ZoomOut every frame.
		/// </summary>
		private float autoZoom;
		/// <summary>
		/// Scales auto-zoom speed; shift with numpad multiply or divide changes it by 0.01, clamped
		/// to the range 0 to 10.
		/// </summary>
		private float autoZoomFactor = 0.1f;
		/// <summary>
		/// Worker the camera tracks each frame. Update clears it once there is no selected cave or
		/// the worker is in a different cave.
		/// </summary>
		private Worker followingWorker;
		/// <summary>
		/// Seconds the zoom-out input has been held while already at maximum zoom inside a cave;
		/// past 1 it triggers the return to the map.
		/// </summary>
		private float holdZoomOut;

		/// <summary>
		/// Puts the canvas into its start state. It must run before UpdateHUD, because UpdateHUD
		/// uses the notificationsPanel assigned here.
		/// </summary>
		public void Init()
		{
			activeCanvas.notificationsPanel_forest.gameObject.SetActive(false);
			activeCanvas.notificationsPanel_ice.gameObject.SetActive(false);
			activeCanvas.notificationsPanel_desert.gameObject.SetActive(false);
			activeCanvas.notificationsPanel_lava.gameObject.SetActive(false);
			activeCanvas.notificationsPanel_dark.gameObject.SetActive(false);
			activeCanvas.notificationsPanel = notificationPanel;
			confineCursor = BasePersistentSingleton<SaveManager>.Instance.GetSaveData().GetBool(GHub.SaveSpecs.settings_confineCursor);
			sideScrolling = BasePersistentSingleton<SaveManager>.Instance.GetSaveData().GetBool(GHub.SaveSpecs.settings_sideScrolling);
			attackAudioAlerts = BasePersistentSingleton<SaveManager>.Instance.GetSaveData().GetBool(GHub.SaveSpecs.settings_attackAudioAlerts); 
			// The camera controller is initialised before its GameObject is switched on.
			cameraLogic.Init();
			cameraLogic.gameObject.SetActive(true);
			activeCanvas.hudGroup.SetActive(true);
			expeditionBattleContainer.SetActive(false);
			expeditionMapContainer.SetActive(false);
			activeCanvas.safeZoneRect.gameObject.SetActive(true);
			activeCanvas.upgradePanel.gameObject.SetActive(false);
			activeCanvas.instructionsPanel.gameObject.SetActive(false);
			activeCanvas.materialSheetPanel.gameObject.SetActive(false);
			activeCanvas.expeditionPanel.gameObject.SetActive(false);
			activeCanvas.helpPanel.gameObject.SetActive(false);
			activeCanvas.pausePanel.gameObject.SetActive(false);
			activeCanvas.victoryPanel.gameObject.SetActive(false);

			// demoEndPanel is optional; every use of it in this class is null-checked.
			if (activeCanvas.demoEndPanel != null)
				activeCanvas.demoEndPanel.gameObject.SetActive(false);
			activeCanvas.assaultPanel.gameObject.SetActive(false);
			activeCanvas.inventoryPanel.gameObject.SetActive(false);
			// Alerts and tooltips start visible, unlike the other panels; UpdateHUD later sets
			// them from the HUD flags.
			activeCanvas.alertPanel.Show(true);
			activeCanvas.tooltipsPanel.Show(true);
			activeCanvas.resourcePanel.gameObject.SetActive(false);
			activeCanvas.shortcutsPanel.gameObject.SetActive(false);
			activeCanvas.notificationsPanel.gameObject.SetActive(false);
			activeCanvas.thirdsGuide.SetActive(false);
			activeCanvas.buildWallPanel.gameObject.SetActive(false);
			activeCanvas.buildStructurePanel.gameObject.SetActive(false);
			activeCanvas.buildDoorPanel.gameObject.SetActive(false);
			activeCanvas.demolishPanel.gameObject.SetActive(false);
			activeCanvas.pauseButton.gameObject.SetActive(false);
			activeCanvas.openHelpButton.gameObject.SetActive(false);
			activeCanvas.openMaterialButton.gameObject.SetActive(false);
			activeCanvas.mapButton.gameObject.SetActive(false);
			activeCanvas.speedButtons.SetActive(false);
			activeCanvas.openUpgradeButton.gameObject.SetActive(false);
			activeCanvas.openExpeditionButton.gameObject.SetActive(false);
			activeCanvas.openInventoryButton.gameObject.SetActive(false);
			activeCanvas.buyNewWorkerButton.gameObject.SetActive(false);
			activeCanvas.forgePanel.gameObject.SetActive(false);
			activeCanvas.areaTasksPanel.gameObject.SetActive(false);
			activeCanvas.turretPanel.gameObject.SetActive(false);
			activeCanvas.reactorPanel.gameObject.SetActive(false);
			activeCanvas.buildForgePanel.gameObject.SetActive(false);
			activeCanvas.golemPotionsPanel.gameObject.SetActive(false);
			// The fade panel is left active so that FadePanel can play its out-transition.
			activeCanvas.fadePanel.SetActive(true);
		}

		public void FadePanel()
		{
			activeCanvas.fadePanel.TransitionOut(true);
		}

		/// <summary>
		/// UpdatePanels runs before ManageInput, so the input gates read the canInteractNow value
		/// for this frame.
		/// </summary>
		void Update()
		{ 
			// The cursor is confined only while the setting is on, the state manager is not paused
			// and the game has started; otherwise it is released.
			Cursor.lockState = confineCursor && !BasePersistentSingleton<StateManager>.Instance.IsPaused() && Hub.State.gameStarted ? CursorLockMode.Confined : CursorLockMode.None;
			UpdatePanels();
			ManageInput();

			if (autoPan.magnitude > 0)
			{
				// Speed uses the largest component of autoPan times its unit direction, so a
				// diagonal is no faster than a straight line. For example, autoPan (2, 1) with
				// factor 0.1 gives 0.2 × (0.894, 0.447) ≈ (0.179, 0.089).
				Vector2 dir = autoPanFactor * Mathf.Max(Mathf.Abs(autoPan.x), Mathf.Abs(autoPan.y)) * autoPan.normalized;
				// Multiplying by orthographicSize keeps the on-screen pan speed the same at any
				// zoom level.
				cameraLogic.MoveCamera((Vector2)cameraLogic.transform.position + (cameraLogic.cam.orthographicSize * Hub.UnscaledDeltaTime * dir), 0f);
            }

			if (autoZoom != 0)
			{
				cameraLogic.ZoomOut(autoZoomFactor * Hub.UnscaledDeltaTime * autoZoom, 0f);
			}

			// Following works only inside the selected cave. Switching cave or returning to the
			// map drops the follow, and it does not come back on its own.
			if (followingWorker != null && Hub.cavesLogic.selectedCave != null && followingWorker.data.cave == Hub.cavesLogic.selectedCave)
				cameraLogic.MoveCamera(followingWorker.transform.position, 0f);
			else
				followingWorker = null;
		}

		/// <summary>
		/// Recomputes each frame whether the camera accepts interaction and whether the game should
		/// be paused, from which panels are visible.
		/// </summary>
		void UpdatePanels()
		{
			// The flag is reset to true every frame and cleared below, so a closed panel unblocks
			// interaction on the next frame.
			cameraLogic.canInteractNow = true;

			bool gamePaused = false;
			// Interaction is also blocked before the game starts and during camera transitions,
			// which do not pause the game.
			if (!Hub.State.gameStarted || cameraLogic.onCameraTransition || activeCanvas.pausePanel.gameObject.activeSelf || activeCanvas.expeditionPanel.gameObject.activeSelf || activeCanvas.upgradePanel.gameObject.activeSelf || activeCanvas.materialSheetPanel.gameObject.activeSelf || (activeCanvas.demoEndPanel != null && activeCanvas.demoEndPanel.gameObject.activeSelf || activeCanvas.victoryPanel.gameObject.activeSelf || activeCanvas.helpPanel.gameObject.activeSelf || activeCanvas.instructionsPanel.gameObject.activeSelf || activeCanvas.assaultPanel.gameObject.activeSelf || activeCanvas.inventoryPanel.gameObject.activeSelf))
				cameraLogic.canInteractNow = false;

			// Pause uses the same panel list plus an active golem potion selection. That selection
			// therefore pauses the game but leaves camera interaction allowed.
			if (activeCanvas.pausePanel.gameObject.activeSelf || activeCanvas.expeditionPanel.gameObject.activeSelf || activeCanvas.upgradePanel.gameObject.activeSelf || activeCanvas.materialSheetPanel.gameObject.activeSelf || (activeCanvas.demoEndPanel != null && activeCanvas.demoEndPanel.gameObject.activeSelf || activeCanvas.victoryPanel.gameObject.activeSelf || activeCanvas.helpPanel.gameObject.activeSelf || activeCanvas.instructionsPanel.gameObject.activeSelf || activeCanvas.assaultPanel.gameObject.activeSelf || activeCanvas.inventoryPanel.gameObject.activeSelf || activeCanvas.golemPotionsPanel.selectedPotionSpec != null))
				gamePaused = true;

			// Before the game starts, the game is never paused, whatever panels are open.
			if (!Hub.State.gameStarted)
				gamePaused = false;

			// Pause is called only when the desired state differs from the current one, so the
			// state manager is not set again every frame.
			if (BasePersistentSingleton<StateManager>.Instance.IsPaused() != gamePaused)
				BasePersistentSingleton<StateManager>.Instance.Pause(gamePaused);
		}

		/// <summary>
		/// All shortcuts are ignored until Hub.State.gameStarted is true.
		/// </summary>
		void ManageInput()
		{
			if (Hub.State.gameStarted)
			{
				bool isGamepad = GHub.IsGamepad;
				BaseGamepadButtonSpecs buttonSpecs = GHub.configInput.gamepadButtonSpecs;

				// Cancel is handled by the first open panel in this chain. Build, context,
				// material, help and inventory panels are closed outright; the other panels handle
				// it themselves through ReactToCancel.
				if (GHub.inputLogic.ShouldReactToCancel())
				{
					if (activeCanvas.buildWallPanel.gameObject.activeSelf || activeCanvas.areaTasksPanel.gameObject.activeSelf || activeCanvas.buildStructurePanel.gameObject.activeSelf || activeCanvas.buildDoorPanel.gameObject.activeSelf || activeCanvas.materialSheetPanel.gameObject.activeSelf || activeCanvas.demolishPanel.gameObject.activeSelf || activeCanvas.helpPanel.gameObject.activeSelf || activeCanvas.buildForgePanel.gameObject.activeSelf || activeCanvas.inventoryPanel.gameObject.activeSelf)
					{
						HidePanels();
					}
					else if (activeCanvas.assaultPanel.gameObject.activeSelf)
					{
						activeCanvas.assaultPanel.ReactToCancel();
					}
					else if (activeCanvas.expeditionPanel.gameObject.activeSelf)
					{
						activeCanvas.expeditionPanel.ReactToCancel();
					}
					else if (activeCanvas.upgradePanel.gameObject.activeSelf)
					{
						activeCanvas.upgradePanel.ReactToCancel();
					}
					else if (activeCanvas.pausePanel.gameObject.activeSelf)
					{
						activeCanvas.pausePanel.ReactToCancel();
					}
					else if (activeCanvas.turretPanel.gameObject.activeSelf)
					{
						activeCanvas.turretPanel.ReactToCancel();
					}
					else if (activeCanvas.reactorPanel.gameObject.activeSelf)
					{
						activeCanvas.reactorPanel.ReactToCancel();
					}
					else if (activeCanvas.forgePanel.gameObject.activeSelf)
					{
						activeCanvas.forgePanel.ReactToCancel();
					}
					else if (activeCanvas.golemPotionsPanel.selectedPotionSpec != null)
					{
						// Clearing the potion selection is what makes UpdatePanels unpause on the
						// next frame.
						activeCanvas.golemPotionsPanel.SelectOption(null);
					}
					else if (!activeCanvas.victoryPanel.gameObject.activeSelf)
					{
						// Only when no victory, demo-end or instructions panel is shown does
						// Escape open the pause panel. Other cancel inputs do nothing at this
						// level.
						if (!(activeCanvas.demoEndPanel != null && activeCanvas.demoEndPanel.gameObject.activeSelf))
						{
							if (!activeCanvas.instructionsPanel.gameObject.activeSelf)
							{
								if (BaseInputWrapper.GetKeyDown(Key.Escape))
									ShowPausePanel();
							}
						}
					}
				}

				// Gameplay shortcuts need an unpaused game and a camera that accepts dragging and
				// interaction.
				if (!BasePersistentSingleton<StateManager>.Instance.IsPaused() && cameraLogic.canDrag && cameraLogic.canInteractNow)
				{

					if (BaseInputWrapper.GetKeyDown(Key.Space) || BaseInputWrapper.GetKeyDown(Key.P) || BaseInputWrapper.GetKeyDown(Key.Pause))
					{
						// Toggles between stopped and the last speed. For example, at 1.5 a press
						// stores 1.5 and sets 0, and the next press restores 1.5.
						if (Hub.State.speedFactor == 0)
							Hub.State.speedFactor = Hub.State.lastSpeedFactor;
						else
						{
							Hub.State.lastSpeedFactor = Hub.State.speedFactor;
							Hub.State.speedFactor = 0;
						}
					}

					if (GHub.IsGamepad && GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_joystickLeft))
					{
						// Steps speed down: 2 → 1.5 → 1 → 0, and any other value (including 1)
						// goes to 0. lastSpeedFactor is not updated here.
						Hub.State.speedFactor = Hub.State.speedFactor == 2 ? 1.5f : Hub.State.speedFactor == 1.5f ? 1 : 0;
					}
					else if (GHub.IsGamepad && GHub.inputLogic.GetGamepadState().GetButtonDown(GHub.configInput.gamepadButtonSpecs.button_joystickRight))
					{
						// Steps speed up: 0 → 1 → 1.5 → 2, and any other value becomes 2.
						Hub.State.speedFactor = Hub.State.speedFactor == 0 ? 1 : Hub.State.speedFactor == 1 ? 1.5f : 2;
					}

					// This uses GetKey and GetButton, so Press is called on every frame while M or
					// Y is held, unlike the GetKeyDown checks.
					if (BaseInputWrapper.GetKey(Key.M) || (isGamepad && GHub.inputLogic.GetGamepadState().GetButton(buttonSpecs.button_Y)))
					{
						activeCanvas.mapButton.Press();
					}

					if (isGamepad && GHub.inputLogic.GetGamepadState().GetButtonDown(buttonSpecs.button_start))
					{
						activeCanvas.openUpgradeButton.Press();
					}

					if (isGamepad && GHub.inputLogic.GetGamepadState().GetButtonDown(buttonSpecs.button_select))
					{
						activeCanvas.pauseButton.Press();
					}

					if (isGamepad && GHub.inputLogic.GetGamepadState().GetButton(buttonSpecs.button_X))
					{
						activeCanvas.openExpeditionButton.Press();
					}

					if (!GHub.configGlobal.developerMode && !Application.isEditor)
					{
						if (BaseInputWrapper.GetKey(Key.F1) || BaseInputWrapper.GetKeyDown(Key.H))
						{
							activeCanvas.openHelpButton.Press();
						}
						if (BaseInputWrapper.GetKeyDown(Key.R))
						{
							activeCanvas.openUpgradeButton.Press();
						}
						if (BaseInputWrapper.GetKeyDown(Key.I))
						{
							activeCanvas.openInventoryButton.Press();
						}
						if (BaseInputWrapper.GetKeyDown(Key.T))
						{
							activeCanvas.openMaterialButton.Press();
						}
						if (BaseInputWrapper.GetKeyDown(Key.X))
						{
							activeCanvas.openExpeditionButton.Press();
						}
						if (BaseInputWrapper.GetKeyDown(Key.B))
						{
							activeCanvas.buyNewWorkerButton.Press();
						}
					}

					// Number keys 1 to 9 jump to the cave whose shortcut has that number.
					if (BaseInputWrapper.GetKeyDown(Key.Digit1))
					{
						activeCanvas.shortcutsPanel.GoToCave(1);
					}
					if (BaseInputWrapper.GetKeyDown(Key.Digit2))
					{
						activeCanvas.shortcutsPanel.GoToCave(2);
					}
					if (BaseInputWrapper.GetKeyDown(Key.Digit3))
					{
						activeCanvas.shortcutsPanel.GoToCave(3);
					}
					if (BaseInputWrapper.GetKeyDown(Key.Digit4))
					{
						activeCanvas.shortcutsPanel.GoToCave(4);
					}
					if (BaseInputWrapper.GetKeyDown(Key.Digit5))
					{
						activeCanvas.shortcutsPanel.GoToCave(5);
					}
					if (BaseInputWrapper.GetKeyDown(Key.Digit6))
					{
						activeCanvas.shortcutsPanel.GoToCave(6);
					}
					if (BaseInputWrapper.GetKeyDown(Key.Digit7))
					{
						activeCanvas.shortcutsPanel.GoToCave(7);
					}
					if (BaseInputWrapper.GetKeyDown(Key.Digit8))
					{
						activeCanvas.shortcutsPanel.GoToCave(8);
					}
					if (BaseInputWrapper.GetKeyDown(Key.Digit9))
					{
						activeCanvas.shortcutsPanel.GoToCave(9);
					}
					if (isGamepad)
					{
						// The current cave's shortcut number, or 0 when no cave is selected (map
						// view).
						int currentCave = Hub.cavesLogic.selectedCave != null ? activeCanvas.shortcutsPanel.GetCaveShortcut(Hub.cavesLogic.selectedCave).assignedNumber : 0;

						if (GHub.inputLogic.GetGamepadState().GetButtonDown(buttonSpecs.button_LB))
						{
							// LB from cave 1 goes back to the map, from a higher number it goes to
							// the previous cave, and on the map (0) it does nothing. For example,
							// 3 → 2.
							if (currentCave == 1)
							{
								activeCanvas.mapButton.Press();
							}
							else if (currentCave > 1)
							{
								activeCanvas.shortcutsPanel.GoToCave(currentCave - 1);
							}
						}
						if (GHub.inputLogic.GetGamepadState().GetButtonDown(buttonSpecs.button_RB))
						{
							// RB from the map goes to cave 1; otherwise it asks for the next
							// number, for example 3 → 4, and GoToCave handles numbers with no
							// cave.
							if (currentCave == 0)
							{
								activeCanvas.shortcutsPanel.GoToCave(1);
							}
							else 
							{
								activeCanvas.shortcutsPanel.GoToCave(currentCave + 1);
							}
						}
					}

					if (BaseInputWrapper.GetKey(Key.E) || BaseInputWrapper.GetKey(Key.PageUp) || (isGamepad && GHub.inputLogic.GetGamepadState().GetButton(buttonSpecs.button_RT)))
					{
						// Zoom speed is 6 per unit of Hub.UnscaledDeltaTime; zooming in resets the
						// hold timer.
						cameraLogic.ZoomIn(Hub.UnscaledDeltaTime * 6f, 0f);

						holdZoomOut = 0;
					}
					else if (BaseInputWrapper.GetKey(Key.Q) || BaseInputWrapper.GetKey(Key.PageDown) || (isGamepad && GHub.inputLogic.GetGamepadState().GetButton(buttonSpecs.button_LT)))
					{
						cameraLogic.ZoomOut(Hub.UnscaledDeltaTime * 6f, 0f);

						// The exact equality means the camera must sit fully at zoomMax before the
						// hold time starts counting.
						if (Hub.cavesLogic.selectedCave != null && cameraLogic.zoomMax == cameraLogic.cam.orthographicSize)
						{
							holdZoomOut += Hub.UnscaledDeltaTime;
							if (holdZoomOut > 1)
							{
								// Once zoom-out has been held for more than one second at full
								// zoom-out, the camera returns to this cave's position on the map.
								cameraLogic.GoToMapPos(Hub.cavesLogic.selectedCave.transform.position, false);
							}
						}
					}
					else
					{
						// Releasing both zoom inputs resets the hold timer, so the one-second hold
						// must be continuous.
						holdZoomOut = 0;
					}

					if (isGamepad)
					{
						Vector2 dir = GHub.inputLogic.GetGamepadState().GetRightJoystickValue();

						if (dir.magnitude > 0)
						{
							// Joystick panning also scales with orthographicSize, and at twice the
							// auto-pan base rate.
							cameraLogic.MoveCamera((Vector2)cameraLogic.transform.position + (2 * cameraLogic.cam.orthographicSize * Hub.UnscaledDeltaTime * dir), 0f);
						}
					}
					else
					{
						Vector2 dir = new Vector2();
						// If opposite keys are held together, left wins over right and down wins
						// over up.
						if (BaseInputWrapper.GetKey(Key.A) || BaseInputWrapper.GetKey(Key.LeftArrow))
						{
							dir.x = -1;
						}
						else if (BaseInputWrapper.GetKey(Key.D) || BaseInputWrapper.GetKey(Key.RightArrow))
						{
							dir.x = 1;
						}
						if (BaseInputWrapper.GetKey(Key.S) || BaseInputWrapper.GetKey(Key.DownArrow))
						{
							dir.y = -1;
						}
						else if (BaseInputWrapper.GetKey(Key.W) || BaseInputWrapper.GetKey(Key.UpArrow))
						{
							dir.y = 1;
						}

						// The keyboard vector is not normalized, so a diagonal such as (1, 1)
						// moves √2 times as far per frame as a straight key.
						if (dir.magnitude > 0)
						{
							cameraLogic.MoveCamera((Vector2)cameraLogic.transform.position + (2 * cameraLogic.cam.orthographicSize * Hub.UnscaledDeltaTime * dir), 0f);
						}
					}
				}

				// The developer block runs even while the game is paused; only its auto-camera
				// part needs canDrag and canInteractNow.
				if (GHub.configGlobal.developerMode || Application.isEditor)
				{
					if (cameraLogic.canDrag && cameraLogic.canInteractNow)
					{
						// Numpad 0 or 5 stops auto-pan. The numpad acts as a direction grid: 7/8/9
						// up, 1/2/3 down, 7/4/1 left and 9/6/3 right.
						if (BaseInputWrapper.GetKeyDown(Key.Numpad0) || BaseInputWrapper.GetKeyDown(Key.Numpad5))
						{
							autoPan = Vector2.zero;
						}

						if (BaseInputWrapper.GetKeyDown(Key.Numpad1) || BaseInputWrapper.GetKeyDown(Key.Numpad2) || BaseInputWrapper.GetKeyDown(Key.Numpad3))
						{
							// Presses add up, so pressing 2 twice gives y = -2 and doubles the
							// speed through the max-component term in Update.
							autoPan.y += -1;
						}

						if (BaseInputWrapper.GetKeyDown(Key.Numpad7) || BaseInputWrapper.GetKeyDown(Key.Numpad8) || BaseInputWrapper.GetKeyDown(Key.Numpad9))
						{
							autoPan.y += 1;
						}

						if (BaseInputWrapper.GetKeyDown(Key.Numpad7) || BaseInputWrapper.GetKeyDown(Key.Numpad4) || BaseInputWrapper.GetKeyDown(Key.Numpad1))
						{
							autoPan.x += -1;
						}

						if (BaseInputWrapper.GetKeyDown(Key.Numpad9) || BaseInputWrapper.GetKeyDown(Key.Numpad6) || BaseInputWrapper.GetKeyDown(Key.Numpad3))
						{
							autoPan.x += 1;
						}

						if (BaseInputWrapper.GetKeyDown(Key.NumpadPlus))
						{
							autoZoom += -1f;
						}

						if (BaseInputWrapper.GetKeyDown(Key.NumpadMinus))
						{
							autoZoom += 1f;
						}

						// Numpad 0 stops both pan and zoom, while NumpadPeriod stops only zoom.
						if (BaseInputWrapper.GetKeyDown(Key.Numpad0) || BaseInputWrapper.GetKeyDown(Key.NumpadPeriod))
						{
							autoZoom = 0;
						}

						if (BaseInputWrapper.GetKeyDown(Key.NumpadMultiply))
						{
							// With shift held the key adjusts zoom speed, and without it pan
							// speed.
							if (BaseInputWrapper.GetKey(Key.LeftShift) || BaseInputWrapper.GetKey(Key.RightShift))
							{
								autoZoomFactor = Mathf.Clamp(autoZoomFactor + 0.01f, 0, 10);
							}
							else
							{
								autoPanFactor = Mathf.Clamp(autoPanFactor + 0.01f, 0, 10);
							}
						}

						if (BaseInputWrapper.GetKeyDown(Key.NumpadDivide))
						{
							if (BaseInputWrapper.GetKey(Key.LeftShift) || BaseInputWrapper.GetKey(Key.RightShift))
							{
								autoZoomFactor = Mathf.Clamp(autoZoomFactor - 0.01f, 0, 10);
							}
							else
							{
								autoPanFactor = Mathf.Clamp(autoPanFactor - 0.01f, 0, 10);
							}
						}

						if (BaseInputWrapper.GetKeyDown(Key.F))
						{
							// Toggles following. It picks the selected cave's worker nearest the
							// pointer's world position, and stays null if none is found.
							followingWorker = followingWorker == null ? FindClosestWorkerToPos(cameraLogic.cam.ScreenToWorldPoint(GHub.inputLogic.GetPointerState().position)) : null;
						}
					}
					else
					{
						// When interaction is blocked, all auto motion stops, so it does not
						// continue behind a panel.
						autoPan = Vector2.zero;
						autoZoom = 0f;
						followingWorker = null;
					}

					if (BaseInputWrapper.GetKeyDown(Key.R))
					{
						// Flags all workers and caves for the next update pass.
						Hub.UpdateQueue.allWorkers = true;
						Hub.UpdateQueue.caves = true;
					}

					// F1, F2 and F4 set the selected cave's heist, siege and lava timers to 0; F3
					// triggers a global tremor.
					if (BaseInputWrapper.GetKeyDown(Key.F1) && Hub.cavesLogic.selectedCave != null)
					{
						Hub.cavesLogic.selectedCave.data.nextHeistTime = 0;
					}
					if (BaseInputWrapper.GetKeyDown(Key.F2) && Hub.cavesLogic.selectedCave != null)
					{
						Hub.cavesLogic.selectedCave.data.nextSiegeTime = 0;
					}
					if (BaseInputWrapper.GetKeyDown(Key.F3))
						Hub.cavesLogic.GlobalTremor(1);
					if (BaseInputWrapper.GetKeyDown(Key.F4) && Hub.cavesLogic.selectedCave != null)
						Hub.cavesLogic.selectedCave.data.nextLavaTime = 0;

					// In an expedition, F5 forces a win. Inside a cave it lights that cave's
					// beacon, and on the map it unlocks and completes all caves and expeditions.
					if (BaseInputWrapper.GetKeyDown(Key.F5))
					{
						if (activeCanvas.expeditionPanel.gameObject.activeSelf)
							activeCanvas.expeditionPanel.ForceWin();
						else
						{
							if (Hub.cavesLogic.selectedCave != null)
							{
								Hub.cavesLogic.selectedCave.LightBeacon(false);
							}
							else
							{
								Hub.cavesLogic.UnlockCaves(true, false);
								Hub.expeditionsLogic.UnlockExpeditions(true, false);
								Hub.expeditionsLogic.CompleteExpeditions();
								Hub.cavesLogic.CompleteCaves();
							}
						}
					}
					if (BaseInputWrapper.GetKeyDown(Key.F6))
					{
						// Unlocks every upgrade not yet unlocked.
						foreach (UpgradeSpec upgradeSpec in Hub.upgradeSpecs.GetList())
						{
							if (!Hub.upgradesLogic.IsUpgradeUnlocked(upgradeSpec))
								Hub.upgradesLogic.UnlockUpgrade(upgradeSpec);
						}
					}

					if (BaseInputWrapper.GetKeyDown(Key.F7))
					{
						Hub.levelLogic.autoBuild = !Hub.levelLogic.autoBuild;
						// focusOnMarker is always set to the opposite of autoBuild, whatever its
						// previous value.
						Hub.levelLogic.focusOnMarker = !Hub.levelLogic.autoBuild;
					}

					if (BaseInputWrapper.GetKeyDown(Key.F8))
					{
						Hub.levelLogic.showHudDetails = !Hub.levelLogic.showHudDetails;
						// UpdateHUD reapplies visibility so the detail panels follow the new flag
						// at once.
						UpdateHUD();
					}

					if (BaseInputWrapper.GetKeyDown(Key.F9))
					{
						foreach (ResourceSpec resourceSpec in Hub.resourceSpecs.GetList())
						{
							// Adds one of each resource marked keepAfterExpedition.
							if (resourceSpec.keepAfterExpedition)
								Hub.State.resourceSet.Add(resourceSpec, 1);
						}
					}

					// Unlocks caves and expeditions without completing them, unlike F5 on the map.
					if (BaseInputWrapper.GetKeyDown(Key.F10))
					{
						Hub.cavesLogic.UnlockCaves(true, false);
						Hub.expeditionsLogic.UnlockExpeditions(true, false);
					}

					if (BaseInputWrapper.GetKeyDown(Key.F11))
					{
						Hub.levelLogic.freeResources = !Hub.levelLogic.freeResources;
						// Workers are re-queued so they see the new freeResources value.
						Hub.UpdateQueue.allWorkers = true;
					}

					if (BaseInputWrapper.GetKeyDown(Key.F12))
					{
						Hub.levelLogic.showHud = !Hub.levelLogic.showHud;
						UpdateHUD();
					}

					if (BaseInputWrapper.GetKeyDown(Key.G))
					{
						activeCanvas.thirdsGuide.SetActive(!activeCanvas.thirdsGuide.activeSelf);
					}

					// Toggles the global demoMode flag; in this mode T is not the material-sheet
					// shortcut.
					if (BaseInputWrapper.GetKeyDown(Key.T))
						GHub.configGlobal.demoMode = !GHub.configGlobal.demoMode;

					if (BaseInputWrapper.GetKeyDown(Key.Minus))
					{
						Hub.levelLogic.SaveGameOnDisk();
					}

					if (BaseInputWrapper.GetKeyDown(Key.Y))
						Hub.levelLogic.focusOnMarker = !Hub.levelLogic.focusOnMarker;

					if (BaseInputWrapper.GetKeyDown(Key.U))
					{
						// Ctrl+U kills the selected cave's worker nearest the pointer; U alone
						// adds one worker.
						if (BaseInputWrapper.GetKey(Key.LeftCtrl) || BaseInputWrapper.GetKey(Key.RightCtrl))
						{
							var closestWorkerToPos = FindClosestWorkerToPos(cameraLogic.cam.ScreenToWorldPoint(GHub.inputLogic.GetPointerState().position));
							if (closestWorkerToPos != null)
							{
								Hub.workersLogic.KillWorker(closestWorkerToPos);
							}
						}	
						else
						{
							Hub.workersLogic.AddNewWorkers(1);
						}
					}

					if (BaseInputWrapper.GetKeyDown(Key.I))
						Hub.levelLogic.allowDance = !Hub.levelLogic.allowDance;

					if (BaseInputWrapper.GetKeyDown(Key.H))
					{
						// Ctrl+H moves the worker nearest the pointer to the camera position. H
						// alone moves the worker nearest the camera to the pointer.
						if (BaseInputWrapper.GetKey(Key.LeftCtrl) || BaseInputWrapper.GetKey(Key.RightCtrl))
						{
							var closestWorkerToPos = FindClosestWorkerToPos(cameraLogic.cam.ScreenToWorldPoint(GHub.inputLogic.GetPointerState().position));
							if (closestWorkerToPos != null)
								closestWorkerToPos.transform.position = cameraLogic.transform.position;
						}
						else
						{
							var closestWorkerToPos = FindClosestWorkerToPos(cameraLogic.transform.position);
							if (closestWorkerToPos != null)
								closestWorkerToPos.transform.position = cameraLogic.cam.ScreenToWorldPoint(GHub.inputLogic.GetPointerState().position);
						}
					}

					if (BaseInputWrapper.GetKeyDown(Key.J))
					{
						// Ctrl+J calls DemolishAll with all five flags true; J alone sets only the
						// first flag.
						if (BaseInputWrapper.GetKey(Key.LeftCtrl) || BaseInputWrapper.GetKey(Key.RightCtrl))
						{
							if(Hub.cavesLogic.selectedCave != null)
								Hub.cavesLogic.selectedCave.DemolishAll(true, true, true, true, true);
						}
						else
						{
							if (Hub.cavesLogic.selectedCave != null)
								Hub.cavesLogic.selectedCave.DemolishAll(true, false, false, false, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the selected cave's field worker nearest to pos, or null when no cave is
		/// selected or no field worker is in it.
		/// </summary>
		Worker FindClosestWorkerToPos(Vector2 pos)
		{
			Worker closestWorkerToPos = null;

			if (Hub.cavesLogic.selectedCave != null)
			{
				float distanceClosestWorkerToPos = 0;
				foreach (Worker fieldWorker in Hub.workersLogic.fieldWorkers)
				{
					var dist = Vector2.Distance(fieldWorker.transform.position, pos);
					if (fieldWorker != null && fieldWorker.data.cave == Hub.cavesLogic.selectedCave)
					{
						// The null test takes the first candidate before any distance comparison,
						// so the initial 0 is never compared. For example, distances 5, 2, 3
						// select the worker at 2.
						if (closestWorkerToPos == null || dist < distanceClosestWorkerToPos)
						{
							distanceClosestWorkerToPos = dist;
							closestWorkerToPos = fieldWorker;
						}
					}
				}
			}		

			return closestWorkerToPos;
		}

		/// <summary>
		/// Applies HUD visibility from gameStarted, showHud and showHudDetails.
		/// </summary>
		public void UpdateHUD()
		{
			bool isActive = Hub.State.gameStarted;
			// F12's showHud hides hudGroup, but the resource, shortcut and button items below
			// depend only on gameStarted.
			activeCanvas.hudGroup.SetActive(isActive && Hub.levelLogic.showHud);
			// Alerts, tooltips and notifications need the game started plus both showHud and
			// showHudDetails.
			activeCanvas.alertPanel.Show(isActive && Hub.levelLogic.showHud && Hub.levelLogic.showHudDetails);
			activeCanvas.tooltipsPanel.Show(isActive && Hub.levelLogic.showHud && Hub.levelLogic.showHudDetails);
			activeCanvas.notificationsPanel.Show(isActive && Hub.levelLogic.showHud && Hub.levelLogic.showHudDetails);				
			activeCanvas.resourcePanel.Show(isActive);
			activeCanvas.shortcutsPanel.Show(isActive);
			activeCanvas.mapButton.Show(isActive);
			if (isActive)
				activeCanvas.speedButtons.TransitionIn();
			else
				activeCanvas.speedButtons.TransitionOut(false);
			activeCanvas.pauseButton.Show(isActive);
			activeCanvas.openHelpButton.Show(isActive);
			activeCanvas.openMaterialButton.Show(isActive);
			activeCanvas.openUpgradeButton.Show(isActive);
			activeCanvas.openExpeditionButton.Show(isActive);
			activeCanvas.openInventoryButton.Show(isActive);
			activeCanvas.buyNewWorkerButton.Show(isActive);
			activeCanvas.golemPotionsPanel.Show(isActive);
			// Context panels belong to a cave, so they are closed on the map and before the game
			// starts.
			if (!Hub.State.gameStarted || Hub.cavesLogic.selectedCave == null)
			{
				HideContextPanels();
			}
		}

		/// <summary>
		/// Closes the modal and context panels. The victory, instructions and demo-end panels are
		/// not touched here.
		/// </summary>
		public void HidePanels()
		{
			activeCanvas.upgradePanel.Show(false);
			activeCanvas.expeditionPanel.Show(false);
			activeCanvas.materialSheetPanel.Show(false);
			activeCanvas.helpPanel.Show(false);
			activeCanvas.assaultPanel.Show(false);
			activeCanvas.inventoryPanel.Show(false);
			activeCanvas.pausePanel.Show(false);
			HideContextPanels();
		}

		/// <summary>
		/// Closes the per-cave build and building panels and clears the golem potion selection,
		/// which also lifts that selection's pause.
		/// </summary>
		public void HideContextPanels()
		{
			activeCanvas.buildWallPanel.Show(false);
			activeCanvas.buildStructurePanel.Show(false);
			activeCanvas.buildDoorPanel.Show(false);
			activeCanvas.demolishPanel.Show(false);
			activeCanvas.areaTasksPanel.Show(false);
			activeCanvas.turretPanel.Show(false);
			activeCanvas.forgePanel.Show(false);
			activeCanvas.reactorPanel.Show(false);
			activeCanvas.buildForgePanel.Show(false);
			activeCanvas.golemPotionsPanel.SelectOption(null);
		}

		/// <summary>
		/// Moves the camera so that fitTransform fits inside the canvas safe zone.
		/// </summary>
		public void FitOnSafeZone(RectTransform fitTransform)
		{	
			// Bounds are anchoredPosition plus rect extents. Min and max with 0 keep the anchored
			// point itself inside the box.
			Vector2 fStart = new Vector2 {x = fitTransform.anchoredPosition.x + Mathf.Min(0f, fitTransform.rect.xMin), y = fitTransform.anchoredPosition.y + Mathf.Min(0f, fitTransform.rect.yMin)};
			Vector2 fEnd = new Vector2 {x = fitTransform.anchoredPosition.x + Mathf.Max(0f, fitTransform.rect.xMax), y = fitTransform.anchoredPosition.y + Mathf.Max(0f, fitTransform.rect.yMax)};
			
			// Positions are compared directly, so both rects are taken to share one coordinate
			// space.
			Vector2 sStart = new Vector2 {x = activeCanvas.safeZoneRect.anchoredPosition.x + activeCanvas.safeZoneRect.rect.xMin, y = activeCanvas.safeZoneRect.anchoredPosition.y + activeCanvas.safeZoneRect.rect.yMin};
			Vector2 sEnd = new Vector2{x = activeCanvas.safeZoneRect.anchoredPosition.x + activeCanvas.safeZoneRect.rect.xMax, y = activeCanvas.safeZoneRect.anchoredPosition.y + activeCanvas.safeZoneRect.rect.yMax};

			Vector2 outLimit = new Vector2();
			// The overflow on each axis is negative past the start edge and positive past the end
			// edge. The start edge is checked first, so a rect wider than the zone is corrected
			// toward its start. For example, fEnd.x 250 against sEnd.x 200 gives +50.
			if (fStart.x < sStart.x)
				outLimit.x = -(sStart.x - fStart.x);
			else if (fEnd.x > sEnd.x)
				outLimit.x = fEnd.x - sEnd.x;

			if (fStart.y < sStart.y)
				outLimit.y = -(sStart.y - fStart.y);
			else if (fEnd.y > sEnd.y)
				outLimit.y = fEnd.y - sEnd.y;

			if (outLimit.magnitude > 0)
			{
				// The overflow is multiplied by the safe zone's lossyScale before it is added in
				// screen space.
				outLimit.x *= activeCanvas.safeZoneRect.lossyScale.x;
				outLimit.y *= activeCanvas.safeZoneRect.lossyScale.y;

				float adjustSpeed = Hub.cavesLogic.selectedCave != null ? Hub.ConfigCamera.cameraParams.inner_adjustSpeed : Hub.ConfigCamera.cameraParams.outer_adjustSpeed;

				// The camera's screen position is shifted by the overflow and converted back to
				// world space. Moving the camera that way moves the content the opposite way on
				// screen.
				Vector2 camOffset = (Vector2) cameraLogic.cam.WorldToScreenPoint(cameraLogic.transform.position);
				Vector2 camDest = cameraLogic.cam.ScreenToWorldPoint(camOffset + outLimit);

				cameraLogic.MoveCamera(camDest, adjustSpeed);
			}
		}

		/// <summary>
		/// A null upgradeSpec is passed on to the panel unchanged.
		/// </summary>
		public void ShowUpgradePanel(UpgradeSpec upgradeSpec = null)
		{
			// Every Show* method calls HidePanels first, so the modal and context panels it closes
			// are shut before the new one opens.
			HidePanels();
			activeCanvas.upgradePanel.Show(true, upgradeSpec);
		}

		public void ShowInstructionsPanel(List<InstructionSpec> instructionSpecs)
		{
			HidePanels();
			activeCanvas.instructionsPanel.Show(true, instructionSpecs);
		}

		public void ShowPausePanel()
		{
			HidePanels();
			activeCanvas.pausePanel.Show(true);
		}

		public void ShowHelpPanel(HelpSpec helpSpec = null)
		{
			HidePanels();
			activeCanvas.helpPanel.Show(true, helpSpec);
		}

		public void ShowMaterialSheetPanel()
		{
			HidePanels();
			activeCanvas.materialSheetPanel.Show(true);
		}

		public void ShowExpeditionPanel(Expedition expedition)
		{
			HidePanels();
			activeCanvas.expeditionPanel.Show(true, expedition);
		}

		/// <summary>
		/// doublePress is passed straight through to the panel.
		/// </summary>
		public void ShowBuildWallPanel(Tile activeTile, bool doublePress)
		{
			HidePanels();
			activeCanvas.buildWallPanel.Show(true, activeTile, doublePress);
		}

		public void ShowBuildStructurePanel(Structure structure)
		{
			HidePanels();
			activeCanvas.buildStructurePanel.Show(true, structure);
		}

		public void ShowDemolishPanel(Tile activeTile, bool doublePress)
		{
			HidePanels();
			activeCanvas.demolishPanel.Show(true, activeTile, doublePress);
		}

		public void ShowAreaTaskPanel(Area area)
		{
			HidePanels();
			activeCanvas.areaTasksPanel.Show(true, area);
		}

		public void ShowBuildDoorPanel(Door door)
		{
			HidePanels();
			activeCanvas.buildDoorPanel.Show(true, door);
		}

		public void ShowTurretPanel(Turret turret, bool showDefault = false)
		{
			HidePanels();
			activeCanvas.turretPanel.Show(true, turret, showDefault);
		}

		public void ShowForgePanel(Forge forge, bool showDefault = false)
		{
			HidePanels();
			activeCanvas.forgePanel.Show(true, forge, showDefault);
		}

		public void ShowReactorPanel(Reactor reactor, bool showDefault = false)
		{
			HidePanels();
			activeCanvas.reactorPanel.Show(true, reactor, showDefault);
		}

		public void ShowBuildForgePanel(ForgeMarker forgeMarker)
		{
			HidePanels();
			activeCanvas.buildForgePanel.Show(true, forgeMarker);
		}

		public void ShowAssaultPanel(AssaultMarker assaultMarker)
		{
			HidePanels();
			activeCanvas.assaultPanel.Show(true, assaultMarker);
		}

		public void ShowInventoryPanel()
		{
			HidePanels();
			activeCanvas.inventoryPanel.Show(true);
		}

		public void ShowVictoryPanel()
		{
			HidePanels();
			activeCanvas.victoryPanel.Show(true);
		}

		/// <summary>
		/// HidePanels still runs when demoEndPanel is null, so panels close even though nothing new
		/// opens.
		/// </summary>
		public void ShowDemoEndPanel()
		{
			HidePanels();
			if (activeCanvas.demoEndPanel != null)
				activeCanvas.demoEndPanel.Show(true);
		}
	}
}
