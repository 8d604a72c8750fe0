/*
 * A floating panel pinned to a selected Turret's screen position that lists turret specs as
 * TurretButtons. Show(true, turret) stores the turret and a pending spec, which is the turret's
 * current spec or, with showDefault, its structure's default spec. Update then refreshes every
 * frame. The panel closes itself when the turret is missing or unbuilt, or when the panel leaves
 * the screen. SelectOption changes only the pending spec, and ConfirmOption applies it to the
 * turret or opens its upgrade panel. Closing after a default show applies the default if it is
 * still pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TurretPanel : StructurePanel
    {
        /// <summary>
        /// The turret being edited; it is set to null on close.
        /// </summary>
        [HideInInspector] public Turret selected;
        /// <summary>
        /// The pending choice, which differs from selected.turretSpec until it is confirmed or
        /// applied on close.
        /// </summary>
        [HideInInspector] public TurretSpec selectedSpec;

        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private BoostButton boostButton;

        [Header("Options Group")]

        [SerializeField] private List<TurretButton> optionsButtons;
        [SerializeField] private GridLayoutGroup gridLayout;
        [SerializeField] private float panelExtraSizeY;

        [Header("Description Group")]

        [SerializeField] private TMPro.TextMeshProUGUI descriptionDetailText;
        [SerializeField] private TMPro.TextMeshProUGUI descriptionButtonText;

        /// <summary>
        /// Remembered from Show(true) so that Show(false) knows whether to apply the default spec.
        /// </summary>
        private bool showDefault;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        public void Show(bool show, Turret turret = null, bool showDefault = false)
        {
            // This stops a ResizeCoroutine still pending from an earlier Show.
            StopAllCoroutines();

            if (show)
            {
                this.showDefault = showDefault;

                gameObject.TransitionIn(false);
                selected = turret;
                selectedSpec = turret.turretSpec;

                if (showDefault)
                {
                    selectedSpec = (TurretSpec)selected.structureSpec.defaultSpec;
                }

                if (selectedSpec != null)
                {
                    foreach (TurretButton button in optionsButtons)
                    {
                        if (button.turretSpec == selectedSpec)
                            button.SetGamepadImmediate();
                    }
                }

                runeSlotPanel.InitPanel();

                UpdatePanel();
                UpdatePosition(true);
                // Waits one frame, then sets the height again from the grid's preferredHeight as
                // it reads a frame later.
                StartCoroutine("ResizeCoroutine");
            }
            else
            {
                // When reset, go to default
                if (this.showDefault && selectedSpec == (TurretSpec)selected.structureSpec.defaultSpec && selected.turretSpec != selectedSpec)
                {
                    // This runs before selected is cleared below. After ConfirmOption has applied
                    // a spec, selected.turretSpec already equals selectedSpec, so it is not
                    // applied a second time.
                    selected.ChangeTurret(selectedSpec);
                    Hub.UpdateQueue.idleWorkers = true;
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_turret);
                }

                // Cleared so that a later close does not apply the default again.
                this.showDefault = false;

                if (selected != null)
                {
                    // Hands gamepad focus back to the turret before the reference is dropped.
                    selected.SetGamepadImmediate();
                    selected = null;
                }

                gameObject.TransitionOut(true);
            }
        }

        private IEnumerator ResizeCoroutine()
        {
            yield return null;
            // For example, a grid preferredHeight of 300 and a panelExtraSizeY of 40 give a height
            // of 340.
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, gridLayout.preferredHeight + panelExtraSizeY);
        }

        private void Update()
        {
            UpdatePanel();
        }

        public void UpdatePanel()
        {
            // An unbuilt or missing turret closes the panel instead of refreshing it.
            if (selected != null && selected.built)
            {
                boostButton.UpdateTime(selected.boostedTime);
                FillRunes();
                FillOptionsGroup();
                UpdatePosition(false);
            }
            else
            {
                Show(false, null, false);
            }
        }

        private void UpdatePosition(bool first)
        {
            if (selected != null)
            {
                // Get the Screen position from the WorldObject's position
                Vector3 posPanel = Hub.uiLogic.cameraLogic.cam.WorldToScreenPoint(selected.transform.position);
                // Keeps the panel's own z, so only x and y follow the turret.
                posPanel.z = transform.position.z;

                if (first)
                {
                    FillOptionsGroup();
                    rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, gridLayout.preferredHeight + panelExtraSizeY);

                    // The panel opens toward the screen's centre. With a pixelWidth of 1920, a
                    // turret at x 500 is below 960, so the pivot becomes -0.1 and the panel sits
                    // to the right of the turret. Otherwise a pivot of 1.1 puts it to the left.
                    float pivot = posPanel.x < Hub.uiLogic.cameraLogic.cam.pixelWidth / 2f ? -0.1f : 1.1f;

                    rectTransform.pivot = new Vector2(pivot, rectTransform.pivot.y);
                }

                // Set the panel to that position
                transform.position = posPanel;

                // Only the first placement with focusOnMarker is fitted to the safe zone. Every
                // other placement closes the panel once it is off screen.
                if (first && Hub.levelLogic.focusOnMarker)
                {
                    Hub.uiLogic.FitOnSafeZone(rectTransform);
                }
                else if (BaseUtility.ScreenPosInScreen(transform.position) == false)
                {
                    Show(false, null, false);
                }
            }
        }



        private void FillOptionsGroup()
        {
            foreach (TurretButton button in optionsButtons)
            {
                button.ShowSelected(selectedSpec);
            }

            if (selectedSpec != null)
            {
                descriptionDetailText.text = $"<b>{selectedSpec.labelTran.GetText()}</b>\n{selectedSpec.GetDescription()}";
                // The button label matches ConfirmOption's two branches: accept when unlocked,
                // research when locked.
                descriptionButtonText.text = IsOptionUnlocked(selectedSpec) ? Hub.configText.panels_acceptTran.GetText() : Hub.configText.panels_researchTran.GetText();
            }
        }

        public void SelectOption(TurretSpec turretSpec, bool doubleClick)
        {
            if (selectedSpec != turretSpec)
            {
                // Choosing a different spec only previews it; nothing changes on the turret yet.
                selectedSpec = turretSpec;
                UpdatePanel();
            }
            else if (doubleClick || GHub.IsGamepad)
            {
                ConfirmOption();
            }
        }

        public void ConfirmOption()
        {
            if (selected != null && selectedSpec != null)
            {
                if (IsOptionUnlocked(selectedSpec))
                {
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_changeResource);
                    selected.ChangeTurret(selectedSpec);
                    // After the spec is applied, the worker flag and notification are set, then
                    // the panel closes.
                    Hub.UpdateQueue.allWorkers = true;
                    Hub.State.CompleteNotification(Hub.notificationSpecs.forest_turret);
                    Show(false, null, false);
                }
                else
                {
                    // A locked spec opens the upgrade panel for its upgradeSpec instead of being
                    // applied.
                    Hub.uiLogic.ShowUpgradePanel(selectedSpec.upgradeSpec);
                }
            }
        }

        public bool IsOptionUnlocked(TurretSpec turretSpec) => Hub.upgradesLogic.IsUpgradeUnlocked(turretSpec.upgradeSpec, 1);
        /// <summary>
        /// An option is allowed when it is non-null, its size flag matches selected.bigTurret, and
        /// it either has no upgradeSpec or its regionFlags compare less than or equal to the
        /// current region's flag.
        /// </summary>
        public bool CanOptionBeOnPanel(TurretSpec turretSpec) => (turretSpec != null && (selected.bigTurret && turretSpec.allowOnBigTurret || !selected.bigTurret && turretSpec.allowOnSmallTurret))
                                                                 && (turretSpec.upgradeSpec == null || turretSpec.upgradeSpec.regionFlags <= Hub.configRegionPack.regionSpec.regionFlag);

        public override void HidePanel() => Show(false, null, false);

        public void ReactToCancel()
        {
            // Cancel first closes any open rune slot panels. Only a cancel made while none are
            // open closes this panel.
            if (runeSlotPanel.HasOpenPanels())
                runeSlotPanel.HidePanels();
            else
                Show(false, null, false);
        }

        public override Structure GetSelectedStructure() => selected;
    }
}
