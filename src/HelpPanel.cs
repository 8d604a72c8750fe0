/*
 * Shows a help screen: a list of HelpButton topics and, for the chosen HelpSpec, a scrolling
 * description. That description is built from HelpSegment prefabs or, for the gamepad-controls
 * topic, is a controller layout matching the current input brand. Show opens or closes the panel
 * and picks the starting topic, and SelectButton switches topic from a button. Both go through
 * UpdatePanel, which rebuilds the description from selectedSpec. Opening with a transition
 * disables the camera held by the level hub's cameraLogic and closing with a transition enables it
 * again, while immediate calls only toggle the GameObject.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class HelpPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject segmentPrefab;
        [SerializeField]
        private List<HelpButton> buttons;
        [SerializeField]
        private ScrollRect buttonsScroll;
        [SerializeField]
        private RectTransform descriptionRect;
        [SerializeField]
        private ScrollRect descriptionScroll;
        [SerializeField]
        private TextMeshProUGUI descriptionTitleText;
        [SerializeField]
        private RectTransform gamepadControls_xbox;
        [SerializeField]
        private RectTransform gamepadControls_nintendo;
        [SerializeField]
        private RectTransform gamepadControls_playstation;
        [SerializeField]
        private BaseGamepadScrollCenterOnSelected gamepadScroll;
        /// <summary>
        /// Topic currently shown; UpdatePanel dereferences it, so it must be set before any
        /// refresh.
        /// </summary>
        private HelpSpec selectedSpec;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;
        public void Show(bool show, HelpSpec helpSpec = null, bool immediate = false)
        {
            if (show)
            {
                this.selectedSpec = helpSpec;
                // With no requested topic the start topic follows the active input device, and of
                // buttons 0 and 1 only the matching one is left visible.
                if (this.selectedSpec == null)
                {
                    if (this.GHub.IsMouseKeyboard)
                    {
                        this.selectedSpec = this.buttons[0].helpSpec;
                        this.buttons[0].gameObject.SetActive(true);
                        this.buttons[1].gameObject.SetActive(false);
                        this.buttons[0].SetGamepadImmediate();
                    }
                    else if (this.GHub.IsGamepad)
                    {
                        this.selectedSpec = this.buttons[1].helpSpec;
                        this.buttons[0].gameObject.SetActive(false);
                        this.buttons[1].gameObject.SetActive(true);
                        this.buttons[1].SetGamepadImmediate();
                    }
                    else
                    {
                        this.selectedSpec = this.buttons[2].helpSpec;
                        this.buttons[0].gameObject.SetActive(false);
                        this.buttons[1].gameObject.SetActive(false);
                        this.buttons[2].SetGamepadImmediate();
                    }
                }
                else
                {
                    // Every button bound to the requested spec gets gamepad focus, not just the
                    // first match.
                    foreach (HelpButton hb in this.buttons)
                    {
                        if (hb.helpSpec == this.selectedSpec)
                        {
                            hb.SetGamepadImmediate();
                        }
                    }
                }
                if (immediate)
                {
                    this.gameObject.SetActive(true);
                }
                else
                {
                    this.gameObject.TransitionIn();
                    if (this.Hub.uiLogic.cameraLogic.cam.enabled)
                    {
                        this.Hub.uiLogic.cameraLogic.cam.enabled = false;
                    }
                }
                // Stops leftover scroll inertia so the reopened panel doesn't keep drifting from
                // where it was closed.
                this.buttonsScroll.StopMovement();
                this.descriptionScroll.StopMovement();
                this.UpdatePanel();
            }
            else
            {
                if (immediate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    if (!this.Hub.uiLogic.cameraLogic.cam.enabled)
                    {
                        this.Hub.uiLogic.cameraLogic.cam.enabled = true;
                    }
                    this.gameObject.TransitionOut(true);
                }
            }
        }
        private void UpdatePanel()
        {
            foreach (HelpButton hb in this.buttons)
            {
                hb.UpdateSelected(this.selectedSpec);
            }
            // Segments from the previous topic are destroyed before new ones are built, so
            // switching topics never stacks descriptions.
            this.descriptionRect.gameObject.RemoveChilds(false);
            this.descriptionTitleText.text = this.selectedSpec.titleTran.GetText();
            // All three controller layouts are hidden first so that at most one is visible after
            // this call.
            gamepadControls_playstation.gameObject.SetActive(false);
            gamepadControls_nintendo.gameObject.SetActive(false);
            gamepadControls_xbox.gameObject.SetActive(false);
            if (this.selectedSpec == this.Hub.helpSpecs.gamepad_controls)
            {
                // Nintendo and PlayStation brands have their own layouts; any other brand falls
                // back to the Xbox layout.
                RectTransform controlsRect = BasePersistentSingleton<DeviceManager>.Instance.currentInputBrand switch
                {
                    BaseInputBrand.nintendo => gamepadControls_nintendo,
                    BaseInputBrand.playstation => gamepadControls_playstation,
                    _ => gamepadControls_xbox
                };
                controlsRect.gameObject.SetActive(true);
                // The scroll content takes the layout's height so the whole controller picture can
                // be scrolled.
                this.descriptionRect.sizeDelta = new Vector2(this.descriptionRect.sizeDelta.x, controlsRect.sizeDelta.y);
            }
            else
            {
                // Segments are stacked downward with a 15-unit gap above each one and after the
                // last: with heights 100 and 140 they sit at -15 and -130, y ends at -285 and the
                // content height becomes 285.
                float y = -15f;
                foreach (HelpSegmentSpec segmentSpec in this.selectedSpec.helpSegments)
                {
                    HelpSegment helpSegment = Instantiate(this.segmentPrefab,
                        this.descriptionRect.transform).GetComponent<HelpSegment>();
                    float height = helpSegment.Init(segmentSpec, y);
                    y -= height + 15;
                }
                this.descriptionRect.sizeDelta = new Vector2(this.descriptionRect.sizeDelta.x, Mathf.Abs(y));
            }
            // Resets the content to its top so a newly chosen topic always starts unscrolled.
            this.descriptionRect.anchoredPosition = new Vector2(this.descriptionRect.anchoredPosition.x, 0);
            this.descriptionScroll.StopMovement();
        }
        public void SelectButton(HelpSpec helpSpec)
        {
            // Topic changes are ignored while gamepadScroll reports dragMoving.
            if(!this.gamepadScroll.dragMoving)
            {
                this.selectedSpec = helpSpec;
                this.UpdatePanel();
            }
        }
        public void HidePanel()
        {
            this.Show(false, null, false);
        }
    }
}
