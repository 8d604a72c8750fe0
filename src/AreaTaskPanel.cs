/*
 * Floating panel for choosing which task an area runs. Show stores the area and takes its current
 * task as the selection, then fades in and places the panel beside the area. Update refreshes
 * buttons, description, resources and position every frame, and closes the panel when the area is
 * missing, inactive or off screen. Buttons report clicks through SelectOption. ConfirmOption
 * either applies the chosen task and flags caves, workers, resources and HUD for refresh, or opens
 * the upgrade panel for a locked option.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
    public class AreaTaskPanel : MonoBehaviour {
        [HideInInspector] public Area selected;
        [HideInInspector] public AreaTaskSpec selectedSpec;

        [SerializeField] private ResourceBoardPanel boardPanel;
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private BoostButton boostButton;

        [Header("Options Group")]
        [SerializeField] private List<AreaTaskButton> optionsButtons;
        [SerializeField] private GridLayoutGroup gridLayout;
        [SerializeField] private float panelExtraSizeY;

        [Header("Description Group")]
        [SerializeField] private TextMeshProUGUI descriptionDetailText;
        [SerializeField] private TextMeshProUGUI descriptionButtonText;

        private LevelHub Hub => LevelHub.Instance;
        private GlobalHub GHub => GlobalHub.Instance;

        public void Show(bool show, Area area = null) {
            // Cancels any resize still pending from an earlier Show.
            StopAllCoroutines();
            if (show) {
                selected = area;
                // With a null or inactive area, the UpdatePanel call below closes the panel
                // straight away.
                if (selected != null && selected.active) {
                    selectedSpec = selected.task;
                    foreach (var button in optionsButtons) {
                        if (button.areaTaskSpec == selectedSpec) {
                            button.SetGamepadImmediate();
                        }
                    }
                }

                gameObject.TransitionIn();
                UpdatePanel();
                UpdatePosition(true);
                StartCoroutine("ResizeCoroutine");
            }
            else {
                // Gamepad focus goes back to the area's marker before the reference is dropped.
                if (selected != null && selected.active) {
                    selected.marker.SetGamepadImmediate();
                    selected = null;
                }

                gameObject.TransitionOut(true);
            }
        }

        private IEnumerator ResizeCoroutine() {
            // Waits one frame so the grid's preferredHeight takes in buttons that UpdateButton
            // showed or hid, then fits the panel height again.
            yield return null;
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, gridLayout.preferredHeight + panelExtraSizeY);
        }


        private void Update() {
            UpdatePanel();
        }

        private void UpdatePanel() {
            if (selected != null && selected.active) {
                boostButton.UpdateTime(selected.boostedTime);
                FillOptionsGroup();
                UpdatePosition(false);
            }
            else {
                // A missing or deactivated area closes the panel.
                Show(false, null);
            }
        }

        private void FillOptionsGroup() {
            foreach (var button in optionsButtons) {
                button.UpdateButton(selectedSpec);
            }

            if (selectedSpec != null) {
                descriptionDetailText.text = "<b>" + selectedSpec.labelTran.GetText() + "</b>\n"
                                             + selectedSpec.descriptionTran.GetText();

                if (selectedSpec.resourceSpec != null) {
                    boardPanel.SetResources(
                                            Hub.configText.panels_materialsTran.GetText(),
                                            selectedSpec.resourceSpec.materials,
                                            null,
                                            false, true,
                                            selected.cave);
                }
                else {
                    boardPanel.SetResources("", null, null);
                }

                // The button reads accept for unlocked options and research for locked ones,
                // matching the two branches of ConfirmOption.
                descriptionButtonText.text = IsOptionUnlocked(selectedSpec) ? Hub.configText.panels_acceptTran.GetText() : Hub.configText.panels_researchTran.GetText();
            }
        }

        private void UpdatePosition(bool first) {
            if (selected != null) {
                var screenPos = Hub.uiLogic.cameraLogic.cam.WorldToScreenPoint(selected.centerPos);
                screenPos.z = transform.position.z;
                if (first) {
                    FillOptionsGroup();
                    rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, gridLayout.preferredHeight + panelExtraSizeY);
                    // A pivot x of -0.1 puts the panel right of an area on the left half of the
                    // screen; 1.1 puts it to the left otherwise. Example: on a 1920-pixel-wide
                    // camera, screen x 600 is below 960, so the pivot is -0.1.
                    var pivotX = screenPos.x < Hub.uiLogic.cameraLogic.cam.pixelWidth / 2f ? -0.1f : 1.1f;
                    rectTransform.pivot = new Vector2(pivotX, rectTransform.pivot.y);
                }

                transform.position = screenPos;

                // On the first placement with focusOnMarker set, the panel is fitted into the safe
                // zone rather than closed. Later frames close it once its position leaves the
                // screen.
                if (first && Hub.levelLogic.focusOnMarker) {
                    Hub.uiLogic.FitOnSafeZone(rectTransform);
                }
                else {
                    if (!BaseUtility.ScreenPosInScreen(transform.position)) {
                        Show(false, null);
                    }
                }
            }
        }


        public void SelectOption(AreaTaskSpec task, bool doubleClick) {
            if (selected != null && selected.active) {
                // Picking a new option only changes the preview. Pressing the already selected
                // option confirms it, on a double click or always with a gamepad.
                if (task != selectedSpec) {
                    selectedSpec = task;
                    UpdatePanel();
                }
                else {
                    if (doubleClick || GHub.IsGamepad) {
                        ConfirmOption();
                    }
                }
            }
        }

        public void ConfirmOption() {
            if (IsOptionUnlocked(selectedSpec)) {
                // Choosing the area's current task again changes nothing and just closes the
                // panel.
                if (selectedSpec != selected.task) {
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.structure_changeResource);
                    selected.ChangeTask(selectedSpec);
                    Hub.UpdateQueue.caves = true;
                    Hub.UpdateQueue.allWorkers = true;
                    Hub.UpdateQueue.resources = true;
                    Hub.resourceLogic.AddToHudResources(selectedSpec.resourceSpec);
                    Hub.UpdateQueue.HUD = true;
                }

                Show(false, null);
            }
            else {
                // A locked option opens the upgrade panel for its upgrade and leaves this panel
                // open.
                Hub.uiLogic.ShowUpgradePanel(selectedSpec.upgradeSpec);
            }
        }

        public bool IsOptionUnlocked(AreaTaskSpec areaTaskSpec) {
            return Hub.upgradesLogic.IsUpgradeUnlocked(areaTaskSpec.upgradeSpec);
        }

        public bool CanOptionBeOnPanel(AreaTaskSpec areaTaskSpec) {
            // A spec with no upgrade can always appear. Otherwise its upgrade's regionFlags must
            // not exceed the current region's regionFlag.
            return areaTaskSpec != null &&
                   (areaTaskSpec.upgradeSpec == null || areaTaskSpec.upgradeSpec.regionFlags <= Hub.configRegionPack.regionSpec.regionFlag);
        }

        public void Boost() {
            if (selected != null) {
                selected.Boost(true, false);
                Hub.UpdateQueue.idleWorkers = true;
                Show(false, null);
            }
        }

        public void HidePanel() {
            Show(false, null);
        }
    }
}
