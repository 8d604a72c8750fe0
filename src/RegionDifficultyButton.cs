/*
 * Button for one difficulty in the region info panel. Show marks it selected and reads that
 * difficulty's clear, caves and expeditions flags from the region spec to set three icons. Press
 * sends the difficulty to RegionInfoPanel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class RegionDifficultyButton : MonoBehaviour
    {
        [SerializeField] private RegionInfoPanel regionInfoPanel;
        /// <summary>
        /// Defaults to NORMAL when not set in the inspector.
        /// </summary>
        [SerializeField] private RegionDifficulty regionDifficulty = RegionDifficulty.NORMAL;
        [SerializeField] private Image selectedImage;

        [SerializeField] private Image completedImage;
        [SerializeField] private Image beaconsImage;
        [SerializeField] private Image expeditionsImage;

        [SerializeField] private InputListener inputListener;
        
        private MainMenuHub Hub => MainMenuHub.Instance;


        public void Show(bool selected, RegionSpec regionSpec)
        {
            // selected only toggles the highlight image; the progress icons depend on regionSpec
            // alone.
            selectedImage.gameObject.SetActive(selected);

            bool completed;
            bool beacons;
            bool expeditions;
            
            // EASY reads the _easy flags and NORMAL reads the _medium flags; any other value falls
            // through to the _hard flags.
            if (regionDifficulty == RegionDifficulty.EASY)
            {
                completed = SaveManager.Instance.GetSaveData().GetBool(regionSpec.progress_clear_easy);
                beacons = SaveManager.Instance.GetSaveData().GetBool(regionSpec.progress_caves_easy);
                expeditions = SaveManager.Instance.GetSaveData().GetBool(regionSpec.progress_expeditions_easy);
            }
            else if (regionDifficulty == RegionDifficulty.NORMAL)
            {
                completed = SaveManager.Instance.GetSaveData().GetBool(regionSpec.progress_clear_medium);
                beacons = SaveManager.Instance.GetSaveData().GetBool(regionSpec.progress_caves_medium);
                expeditions = SaveManager.Instance.GetSaveData().GetBool(regionSpec.progress_expeditions_medium);
            }
            else
            {
                completed = SaveManager.Instance.GetSaveData().GetBool(regionSpec.progress_clear_hard);
                beacons = SaveManager.Instance.GetSaveData().GetBool(regionSpec.progress_caves_hard);
                expeditions = SaveManager.Instance.GetSaveData().GetBool(regionSpec.progress_expeditions_hard);
            }
            
            // For each icon, its flag picks 1.0 when earned or 0.1 when not as the value passed to
            // ColorSwapA.
            completedImage.color = completedImage.color.ColorSwapA(completed ? 1.0f : 0.1f);
            beaconsImage.color = beaconsImage.color.ColorSwapA(beacons ? 1.0f : 0.1f);
            expeditionsImage.color = expeditionsImage.color.ColorSwapA(expeditions ? 1.0f : 0.1f);
        }


        public void Press()
        {
            SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
            // This button only reports its value; the selection is handled by
            // RegionInfoPanel.SelectDifficulty.
            regionInfoPanel.SelectDifficulty(regionDifficulty);
        }


        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }
        
    }
}
