/*
 * Empty forge slot in a cave that stands in until a Forge is built. It hides itself once
 * builtForge is set and reappears when DemolishForge clears it. Its button shows while the cave
 * can build, and it takes input only while its cave is also the selected one.
 */
using UnityEngine;

namespace Game
{
    public class ForgeMarker : MonoBehaviour
    {
        [SerializeField]
        private InputListener inputListener;
        [SerializeField]
        private GameObject markerButton;
        [SerializeField]
        private SpriteRenderer borderRenderer;

        [SerializeField]
        private Vector2 freeAreaSize = Vector2.zero;

        [HideInInspector]
        public Cave cave;
        [HideInInspector]
        public Forge builtForge;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Init(Cave cave)
        {
            this.cave = cave;

            inputListener.SetInteractable(false);

            UpdateMarker();
        }

        public void UpdateMarker()
        {
            // Any assigned forge hides the marker; the remaining state is refreshed even when
            // hidden.
            gameObject.SetActive(builtForge == null);

            inputListener.SetInteractable(cave.CanBuild() && Hub.cavesLogic.selectedCave == cave);

            markerButton.SetActive(cave.CanBuild());

            borderRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;
        }

        public void BuildForge(Forge forge)
        {
            builtForge = forge;

            UpdateMarker();
        }

        public void DemolishForge()
        {
            builtForge = null;

            UpdateMarker();
        }

        public void Press()
        {
            // Pressing opens the build panel only for the selected cave and only while the slot is
            // empty.
            if (Hub.cavesLogic.selectedCave == cave)
            {
                if (builtForge == null)
                {
                    Hub.uiLogic.ShowBuildForgePanel(this);
                }
            }
        }

        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }

        /// <summary>
        /// Editor-only outline of freeAreaSize centred on the marker.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.white;
            Gizmos.DrawWireCube(transform.position, freeAreaSize);
        }
    }
}
