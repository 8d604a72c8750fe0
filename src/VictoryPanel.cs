/*
 * Marks the current region completed in the save data when the victory panel is shown. On Continue
 * it records the cleared region and loads the next scene. Dark-flagged regions also set the ending
 * postcard flag and lead to the Ending scene; all others return to MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Game {
    public class VictoryPanel : MonoBehaviour {

        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }
        private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

        public void Show(bool show) {
            if(show) {
                // The save flags are set each time the panel is shown, before its transition in.
                BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(Hub.configRegionPack.regionSpec.completedSpec, true);
                if(Hub.configRegionPack.regionSpec.regionFlag == RegionFlags.dark) {
                    BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(GHub.SaveSpecs.postcard_ending, true);
                }
                gameObject.TransitionIn();
            } else {
                gameObject.TransitionOut();
            }
        }

        public void Continue() {
            BasePersistentSingleton<StateManager>.Instance.clearedRegionSpec = Hub.configRegionPack.regionSpec;
            if(Hub.configRegionPack.regionSpec.regionFlag == RegionFlags.dark) {
                BasePersistentSingleton<StateManager>.Instance.LoadWithLoadingScreen("Ending");
            } else {
                BasePersistentSingleton<StateManager>.Instance.LoadWithLoadingScreen("MainMenu");
            }
        }
    }
}
