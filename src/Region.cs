/*
 * Main-menu map area for one region. It works out whether the region is unlocked and completed
 * from save data, then shows matching particles and a hover or selection border. Pointer events
 * from its input listener drive the hover sound and open the region's button. The interactable
 * flag, set from outside, gates all input.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Represents a world/map to play.
    /// </summary>
    public class Region : MonoBehaviour, IBaseInputEventFiller
    {
        public RegionSpec regionSpec;
        public GameObject buttonAnchor;
        [SerializeField] private RegionButton regionButton;
        [SerializeField] private GameObject landBorder;
        [SerializeField] private GameObject darkParticles;
        [SerializeField] private GameObject cleanParticles;
        [SerializeField] private InputListener inputListener;

        [HideInInspector] public bool interactable;
        private bool unlocked;
        private bool mouseOver;

        private MainMenuHub Hub => BaseSingleton<MainMenuHub>.Instance;
        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

        /// <summary>
        /// The global unlockAllWorlds setting overrides the saved unlock state.
        /// </summary>
        public bool IsUnlocked => this.GHub.ConfigGlobal.unlockAllWorlds || this.unlocked;

        private void Start()
        {
            // The border starts hidden, and Update then brings it in when needed.
            this.landBorder.SetActive(false);
            bool won = BasePersistentSingleton<SaveManager>.Instance.GetSaveData().GetBool(this.regionSpec.completedSpec);
            // Dark particles mark a region that has not been completed yet, and clean particles
            // mark a completed one, according to the region's completion flag in the save.
            this.darkParticles.SetActive(!won);
            this.cleanParticles.SetActive(won);

            // A region with no prerequisite is always unlocked. Otherwise, it unlocks once the
            // required region's completion flag is set in the save.
            if (this.regionSpec.requiredRegionSpec == null) this.unlocked = true;
            else this.unlocked = BasePersistentSingleton<SaveManager>.Instance.GetSaveData().GetBool(this.regionSpec.requiredRegionSpec.completedSpec);
        }

        private void Update()
        {
            // Turning the listener off while the region is not interactable stops all pointer
            // events from reaching the fillers below.
            this.inputListener.gameObject.SetActive(this.interactable);

            // Border update
            bool show = this.interactable && this.mouseOver || this == this.regionButton.regionsPanel.selectedRegion;
            if (show)
            {
                // Starts a transition in only when one is not already running and the border is
                // hidden or fading out. Without this check, calling it every frame would restart
                // the transition.
                if (!this.landBorder.IsOnTransitionIn() && (!this.landBorder.activeSelf || this.landBorder.IsOnTransitionOut())) this.landBorder.TransitionIn(false, true);
            }
            else if (this.landBorder.activeSelf && !this.landBorder.IsOnTransitionOut()) this.landBorder.TransitionOut(false);
        }

        public bool ShowAchievements() => this.IsUnlocked && this.interactable && this.mouseOver;

        /// <summary>
        /// Clears any hover left over from before the object was disabled, since no exit event
        /// arrives while it is inactive.
        /// </summary>
        private void OnEnable() => this.mouseOver = false;

        public void SetGamepadImmediate()
        {
            this.inputListener.SetGamepadImmediate();
        }

        #region Fillers
        public void OnFillerEnter(BasePointerState pointerState)
        {
            // The hover sound plays once per entry, not on every enter event while the pointer is
            // already over the region.
            if (!this.mouseOver && this.interactable)
            {
                this.mouseOver = true;

                BasePersistentSingleton<SoundManager>.Instance.PlaySound(this.Hub.configMainMenu.ui_hover);
            }
        }

        public void OnFillerExit(BasePointerState pointerState) => this.mouseOver = false;

        public void OnFillerDown(BasePointerState pointerState)
        {
        }

        public void OnFillerUp(BasePointerState pointerState)
        {
        }

        public void OnFillerPress(BasePointerState pointerState, bool doublePress)
        {
            if (this.interactable)
            {
                if (this.IsUnlocked)
                {
                    // Clears the hover before opening, so the border and achievements stop
                    // treating the region as hovered.
                    this.mouseOver = false;
                    BasePersistentSingleton<SoundManager>.Instance.PlaySound(this.Hub.configMainMenu.ui_click);
                    this.regionButton.PressOpen();
                }
                else BasePersistentSingleton<SoundManager>.Instance.PlaySound(this.Hub.configMainMenu.ui_lock);
            }
        }
        #endregion
    }
}
