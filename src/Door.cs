/*
 * Holds a door on a cave tile that the player can open once. Init reads tile.data.pos, so tile
 * must be assigned first. It rotates the door when the tile above is cave, then UpdateDoor sets
 * clickability and the marker. Press asks the UI for the build-door panel. OpenDoor marks the
 * cave's door as opened, clears the tile's door reference, flags the cave for update, stores save
 * progress and triggers an achievement check.
 */
using UnityEngine;


namespace Game
{
    public class Door : MonoBehaviour
    {
        [HideInInspector] public Cave cave;
        [HideInInspector] public ResourceSet cost;
        [HideInInspector] public Tile tile;

        [SerializeField] private Animator animator;
        [SerializeField] private InputListener inputListener;

        [SerializeField] private GameObject doorVisuals;
        [SerializeField] private GameObject markerButton;

        [SerializeField] private BaseAudioElement openDoorAudio;


        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;


        public void Init(Cave cave, ResourceSet cost)
        {
            this.cave = cave;
            this.cost = cost;

            // The neighbour above is at y + 1. If it is null or not cave, the rotation is left
            // unchanged.
            Tile topTile = cave.tileMap.GetTile(tile.data.pos.x, tile.data.pos.y + 1);
            if (topTile != null && topTile.data.type == TileType.cave)
                gameObject.transform.SetLocalRotationZ(90);

            UpdateDoor();
        }

        public void UpdateDoor()
        {
            // The door is clickable only when the cave can build, is the selected cave and still
            // has its door closed. The marker skips the selection check.
            inputListener.SetInteractable(cave.CanBuild() && Hub.cavesLogic.selectedCave == cave && !cave.data.hasDoorOpened);
            markerButton.SetActive(cave.CanBuild() && !cave.data.hasDoorOpened);
        }

        public void OpenDoor(bool immediate)
        {
            // State changes come first so the UpdateDoor call below sees the door as opened and
            // turns off both clicks and the marker.
            cave.data.hasDoorOpened = true;
            tile.data.door = null;
            cave.shouldUpdateCave = true;

            if (immediate)
            {
                doorVisuals.SetActive(false);
            }
            else
            {
                animator.SetTrigger("OpenDoor");
                Hub.audioLogic.PlaySoundOnCave(openDoorAudio, cave, transform.position);
            }

            UpdateDoor();

            Hub.State.CompleteNotification(Hub.notificationSpecs.forest_doors);

            BasePersistentSingleton<SaveManager>.Instance.GetSaveData().SetBool(GHub.SaveSpecs.progress_openDoor, true);
            BasePersistentSingleton<SocialManager>.Instance.CheckAchievements();
        }

        public void Press()
        {
            // Repeats the selection and closed-door checks, so a press on an unselected cave or an
            // opened door does nothing.
            if (Hub.cavesLogic.selectedCave == cave && !cave.data.hasDoorOpened)
                Hub.uiLogic.ShowBuildDoorPanel(this);
        }

        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }
    }
}
