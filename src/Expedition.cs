/*
 * Expedition entrances on the level map: each Expedition tracks whether it is locked and which of
 * its short, medium and long runs are done, and reacts to hover, unlock and completion. State
 * changes are pushed to LevelHub: its HUD, the save flag, and the update queue's visibility flag,
 * after which UpdateVisibility applies the glow and whether the entrance can be clicked.
 * Completing a run ends in ExpeditionsLogic.UpdateProgress, which checks every expedition for
 * region progress. Hover input arrives through the tooltip and input filler interfaces; the panel
 * itself is opened by Press.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Glow is set by the pointer handlers and read only in UpdateVisibility, so a change shows up
    /// once the visibility refresh runs.
    /// </summary>
    public class Expedition : MonoBehaviour, IBaseTooltipFiller, IBaseInputEventFiller
    {
        private LevelHub Hub => LevelHub.Instance;
        private GlobalHub GHub => GlobalHub.Instance;

        [HideInInspector]
        public ExpeditionStatus status;
        public ExpeditionSpec expeditionSpec;

        public Entrance entrance;

        [HideInInspector]
        public bool shortCompleted;
        [HideInInspector]
        public bool mediumCompleted;
        [HideInInspector]
        public bool longCompleted;

        [SerializeField]
        private InputListener inputListener;

        private bool glowing;

        /// <summary>
        /// Clicks are allowed only while the expedition is not LOCKED and no cave is selected, so
        /// selecting a cave blocks every entrance until the selection is cleared.
        /// </summary>
        public void UpdateVisibility()
        {
            entrance.cover.glow.SetActive(glowing);

            inputListener.SetInteractable(status != ExpeditionStatus.LOCKED && Hub.cavesLogic.selectedCave == null);
        }

        public void Press()
        {
            Hub.uiLogic.ShowExpeditionPanel(this);
        }

        /// <summary>
        /// True once any of the three sizes has been completed; this gates the first-completion
        /// cleanup in Complete and whether a tooltip is shown.
        /// </summary>
        public bool IsCompletedAny()
        {
            return shortCompleted || mediumCompleted || longCompleted;
        }

        /// <summary>
        /// Sizes outside the three known ones count as not completed.
        /// </summary>
        public bool IsComplete(ExpeditionSize size)
        {
            switch(size)
            {
                case ExpeditionSize.SHORT:
                    return shortCompleted;
                case ExpeditionSize.MEDIUM:
                    return mediumCompleted;
                case ExpeditionSize.LONG:
                    return longCompleted;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The first-completion check must run before any flag is set, because setting one would
        /// make IsCompletedAny true and skip the entrance cleanup. With completeAll every size is
        /// marked whatever size is passed, so Complete(SHORT, true) finishes the whole expedition.
        /// Each call raises the save flag and re-checks region progress.
        /// </summary>
        public void Complete(ExpeditionSize size, bool completeAll)
        {
            if (!IsCompletedAny())
            {
                entrance.Clean(false);     // No disable before the hud is updated
                Hub.uiLogic.UpdateHUD();
            }

            switch (size)
            {
                case ExpeditionSize.SHORT:
                    shortCompleted = true;
                    break;
                case ExpeditionSize.MEDIUM:
                    mediumCompleted = true;
                    break;
                case ExpeditionSize.LONG:
                    longCompleted = true;
                    break;
            }

            if (completeAll)
            {
                shortCompleted = true;
                mediumCompleted = true;
                longCompleted = true;
            }

            Hub.State.saveGame = true;

            Hub.expeditionsLogic.UpdateProgress();
        }

        /// <summary>
        /// Does nothing unless the status is LOCKED, so repeated calls are harmless. Immediate
        /// unlocks skip the activation sound.
        /// </summary>
        public void UnlockExpedition(bool immediate)
        {
            if (status == ExpeditionStatus.LOCKED)
            {
                Hub.State.showExpeditionButton = true;
                Hub.uiLogic.UpdateHUD();

                Hub.UpdateQueue.visibility = true;

                entrance.Activate(immediate);
                status = ExpeditionStatus.UNLOCKED;

                gameObject.SetActive(true);

                if (!immediate)
                {
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.world_activateCave);
                }
            }
        }

        /// <summary>
        /// Unknown sizes return null, so callers must handle a missing reward.
        /// </summary>
        public ResourceSet GetEndReward(ExpeditionSize expeditionSize)
        {
            switch (expeditionSize)
            {
                case ExpeditionSize.SHORT:
                    return expeditionSpec.shortReward;
                case ExpeditionSize.MEDIUM:
                    return expeditionSpec.mediumReward;
                case ExpeditionSize.LONG:
                    return expeditionSpec.longReward;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only drops the glow and requests a refresh; the status stays LOCKED, so a later
        /// UnlockExpedition call can still unlock it.
        /// </summary>
        public void DisableExpedition()
        {
            glowing = false;
            Hub.UpdateQueue.visibility = true;
        }

        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }

        /// <summary>
        /// No tooltip before the first completion or while a gamepad is in use.
        /// </summary>
        public bool ShouldShowTooltip()
        {
            return IsCompletedAny() && !GHub.IsGamepad;
        }

        /// <summary>
        /// The visual passed in must be a TooltipVisualExpedition; any other type makes the cast
        /// throw.
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            ((TooltipVisualExpedition)tooltipVisual).FillTooltip(this);
        }

        /// <summary>
        /// Glow turns on once per hover and only while the game has started, no cave is selected,
        /// the expedition is unlocked, the camera allows interaction and the pointer is not over
        /// UI. The !glowing check stops the hover sound from repeating.
        /// </summary>
        public void OnFillerEnter(BasePointerState pointerState)
        {
            if (!glowing && Hub.State.gameStarted && Hub.cavesLogic.selectedCave == null && status != ExpeditionStatus.LOCKED && Hub.uiLogic.cameraLogic.canInteractNow  && !pointerState.IsHoveringOverAnyUI())
            {
                glowing = true;
                Hub.UpdateQueue.visibility = true;
                Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.ui_mouseOverCave);
            }
        }

        /// <summary>
        /// Turning the glow off needs no other checks, so the glow cannot stay on after the pointer
        /// leaves once the game has started.
        /// </summary>
        public void OnFillerExit(BasePointerState pointerState)
        {
            if (glowing && Hub.State.gameStarted)
            {
                glowing = false;
                Hub.UpdateQueue.visibility = true;
            }
        }

        /// <summary>
        /// Down, up and press need no handling; opening the panel goes through Press.
        /// </summary>
        public void OnFillerDown(BasePointerState pointerState)
        {
        }

        public void OnFillerUp(BasePointerState pointerState)
        {
        }

        public void OnFillerPress(BasePointerState pointerState, bool doublePress)
        {
        }
    }
}
