using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// HUD shortcut for one cave. The shortcuts panel creates it and numbers it from 1. Every frame
    /// it refreshes its number, its selected state and its situation icons. It turns pending
    /// situation alerts into a flash, a visual alert and an optional sound. Selecting it moves the
    /// camera to the cave's zoom-in position.
    /// </summary>
    public class ShortcutButton : MonoBehaviour, IBaseTooltipFiller
    {
        [HideInInspector] public ShortcutsPanel shortcutsPanel;

        /// <summary>
        /// A 1-based position set by ShortcutsPanel.AddShortcut. The first cave added gets 1.
        /// </summary>
        [HideInInspector] public int assignedNumber;
        [HideInInspector] public Cave assignedCave;

        public Image iconImage = default;
        [SerializeField] private Image selectedImage = default;
        [SerializeField] private TextMeshProUGUI numberText = default;

        [SerializeField] private GameObject heistIcon = default;
        [SerializeField] private GameObject siegeIcon = default;
        [SerializeField] private GameObject lavaIcon = default;
        [SerializeField] private BaseSimpleEffectsUI flash = default;
        [SerializeField] private AlertVisual alertPrefab = default;
        [SerializeField] private GameObject previousCaveButton = default;
        [SerializeField] private GameObject nextCaveButton = default;
        
        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        private void Update()
        {
            this.numberText.text = this.assignedNumber.ToString();
            this.ShowSelected(this.Hub.cavesLogic.selectedCave == this.assignedCave);
            this.ShowIcons();
        }

        private void ShowSelected(bool isSelected)
        {
            this.selectedImage.gameObject.SetActive(isSelected);
            this.previousCaveButton.SetActive(this.GHub.IsGamepad && isSelected);
            // The "next" arrow is hidden on the last shortcut. For example, with 3 shortcuts,
            // button 3 has 3 < 3 false, so it shows no next arrow.
            this.nextCaveButton.SetActive(this.GHub.IsGamepad && isSelected && this.assignedNumber < this.shortcutsPanel.shortcutButtons.Count);
        }

        private void ShowIcons()
        {
            bool heist = false;
            bool siege = false;
            bool lava = false;

            // Every current situation in this cave is checked. Heist and mini heist share one
            // icon, siege and mini siege share another, and lava has its own.
            foreach (SituationBase situation in this.Hub.situationsLogic.currentSituations)
            {
                if (situation.cave == this.assignedCave)
                {
                    if (situation.situationSpec == this.Hub.situationSpecs.heist || situation.situationSpec == this.Hub.situationSpecs.miniHeist) heist = true;
                    else if (situation.situationSpec == this.Hub.situationSpecs.siege || situation.situationSpec == this.Hub.situationSpecs.miniSiege) siege = true;
                    else if (situation.situationSpec == this.Hub.situationSpecs.lava) lava = true;

                    if (situation.showAlert)
                    {
                        this.ShowAlert();
                        // The alert sound plays only while the UI logic's attack audio alerts are
                        // enabled. The flash and visual alert play either way.
                        if (this.Hub.uiLogic.attackAudioAlerts) this.Hub.audioLogic.PlaySoundOnUI(situation.situationSpec.alertAudio);
                        // Clearing the flag makes each situation alert fire only once, not again
                        // on every frame.
                        situation.showAlert = false;
                    }
                }
            }

            this.heistIcon.SetActive(heist);
            this.siegeIcon.SetActive(siege);
            this.lavaIcon.SetActive(lava);
        }

        public void ShowAlert()
        {
            this.flash.StartEffect(BaseSimpleEffectsUI.EffectUIType.flash, 6, 0.5f);
            this.Hub.alertsLogic.SpawnVisualAlert(this.alertPrefab, AlertPosition.hud, this.gameObject, AlertTime.singleAlert);
        }

        public void Select()
        {
            if (this.CanSelect())
            {
                // Selecting the shortcut numbered 2 completes the forest teleport notification.
                if (this.assignedNumber == 2) this.Hub.State.CompleteNotification(this.Hub.notificationSpecs.forest_teleport);
                
                // The camera goes to the position and zoom given by the cave itself.
                CameraZoomPos caveZoom = this.assignedCave.GetZoomInPosition();
                this.Hub.uiLogic.cameraLogic.GoToCavePos(this.assignedCave, caveZoom.pos, caveZoom.zoom);
            }
        }
        
        /// <summary>
        /// Selection is refused while the button is inactive or the camera is not accepting
        /// interaction.
        /// </summary>
        public bool CanSelect() => this.gameObject.activeInHierarchy && this.Hub.uiLogic.cameraLogic.canInteractNow;

        /// <summary>
        /// Tooltips only appear for caves already entered, and never while a gamepad is in use.
        /// </summary>
        public bool ShouldShowTooltip() => this.assignedCave.data.caveEntered && !this.GHub.IsGamepad;
        
        /// <summary>
        /// The cast requires a TooltipVisualCave. Any other visual type makes the cast throw an
        /// InvalidCastException.
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual) => ((TooltipVisualCave)tooltipVisual).FillTooltip(this);
    }
}
