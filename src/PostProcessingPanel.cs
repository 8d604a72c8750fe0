/*
 * Picks post-processing profiles for three contexts: world (0), cave (1) and boss (2). Start
 * builds one button per profile, plus a leading Empty button for each context. Every frame, Update
 * gives each button the active context and that context's selected index. SelectProfile stores the
 * choice and pushes the profile to the camera logic, which then updates its post-processing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace Game {
    public class PostProcessingPanel : MonoBehaviour {

        /// <summary>
        /// These hold the selected profile index per context. -1 is the index given to each Empty
        /// button, and every context starts at -1.
        /// </summary>
        private int selectedWorld = -1;
        private int selectedCave = -1;
        private int selectedBoss = -1;

        [SerializeField] private GameObject buttonPrefab;
        [SerializeField] private GameObject container;
        [SerializeField] private List<PostProcessProfile> worldProfiles;
        [SerializeField] private List<PostProcessProfile> caveProfiles;
        [SerializeField] private List<PostProcessProfile> bossProfiles;
        private List<PostProcessingButton> worldButtons = new List<PostProcessingButton>();
        private List<PostProcessingButton> caveButtons = new List<PostProcessingButton>();
        private List<PostProcessingButton> bossButtons = new List<PostProcessingButton>();
        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

        private void Start() {
            PostProcessingButton newButton = Instantiate(buttonPrefab, container.transform).GetComponent<PostProcessingButton>();
            // Each list starts with an Empty button carrying index -1 and a null profile, so
            // selecting it sets that camera profile slot to null.
            newButton.Init(this, 0, -1, "Empty", null);
            worldButtons.Add(newButton);
            for(int i = 0; i < worldProfiles.Count; i++) {
                newButton = Instantiate(buttonPrefab, container.transform).GetComponent<PostProcessingButton>();
                // A null list entry still gets a button, with an empty name, so button indices
                // stay aligned with list positions.
                string name = worldProfiles[i] != null ? worldProfiles[i].name : "";
                newButton.Init(this, 0, i, name, worldProfiles[i]);
                worldButtons.Add(newButton);
            }

            newButton = Instantiate(buttonPrefab, container.transform).GetComponent<PostProcessingButton>();
            newButton.Init(this, 1, -1, "Empty", null);
            caveButtons.Add(newButton);
            for(int i = 0; i < caveProfiles.Count; i++) {
                newButton = Instantiate(buttonPrefab, container.transform).GetComponent<PostProcessingButton>();
                string name = caveProfiles[i] != null ? caveProfiles[i].name : "";
                newButton.Init(this, 1, i, name, caveProfiles[i]);
                caveButtons.Add(newButton);
            }

            newButton = Instantiate(buttonPrefab, container.transform).GetComponent<PostProcessingButton>();
            newButton.Init(this, 2, -1, "Empty", null);
            bossButtons.Add(newButton);
            for(int i = 0; i < bossProfiles.Count; i++) {
                newButton = Instantiate(buttonPrefab, container.transform).GetComponent<PostProcessingButton>();
                string name = bossProfiles[i] != null ? bossProfiles[i].name : "";
                newButton.Init(this, 2, i, name, bossProfiles[i]);
                bossButtons.Add(newButton);
            }
        }

        /// <summary>
        /// Buttons in all three lists are updated every frame with the current context and the
        /// selected index of their own list.
        /// </summary>
        private void Update() {
            int currentContext = GetCurrentContext();
            foreach(PostProcessingButton b in worldButtons) {
                b.UpdateButton(currentContext, selectedWorld);
            }
            foreach(PostProcessingButton b in caveButtons) {
                b.UpdateButton(currentContext, selectedCave);
            }
            foreach(PostProcessingButton b in bossButtons) {
                b.UpdateButton(currentContext, selectedBoss);
            }
        }

        /// <summary>
        /// The context picks which camera profile slot is set; any value other than 1 or 2 falls to
        /// the world slot. For example, SelectProfile(2, 0, p) sets selectedBoss to 0 and
        /// bossProfile to p, then UpdatePostProcess runs.
        /// </summary>
        public void SelectProfile(int context, int n, PostProcessProfile profile) {
            switch(context) {
                case 1:
                    selectedCave = n;
                    Hub.uiLogic.cameraLogic.caveProfile = profile;
                    break;
                case 2:
                    selectedBoss = n;
                    Hub.uiLogic.cameraLogic.bossProfile = profile;
                    break;
                default:
                    selectedWorld = n;
                    Hub.uiLogic.cameraLogic.worldProfile = profile;
                    break;
            }
            Hub.uiLogic.cameraLogic.UpdatePostProcess();
        }

        /// <summary>
        /// Returns boss context when the selected cave uses the boss cave spec, cave context for
        /// any other selected cave, and world context when no cave is selected.
        /// </summary>
        private int GetCurrentContext() {
            if(Hub.cavesLogic.selectedCave != null) {
                if(Hub.cavesLogic.selectedCave.caveSpec == Hub.caveSpecs.cave_boss) {
                    return 2;
                } else {
                    return 1;
                }
            } else {
                return 0;
            }
        }
    }
}
