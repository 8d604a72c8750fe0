/*
 * A button for one turret option inside TurretPanel. The panel's FillOptionsGroup calls
 * ShowSelected on every refresh, passing its pending spec; the button hides itself when the panel
 * rejects the option, shows a lock when the option is not unlocked, and tints a marker when it
 * holds the pending spec. Press sends the choice back to the panel, and the tooltip adds the
 * resource text for the cave of the panel's selected turret.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TurretButton : MonoBehaviour, IBaseTooltipFiller
    {
        public TurretSpec turretSpec;

        [SerializeField] private TurretPanel turretPanel;
        [SerializeField] private Image selectedImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private Image lockImage;
        [SerializeField] private InputListener inputListener;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;



        public void ShowSelected(TurretSpec selectedSpec)
        {
            // Visibility is decided again on every refresh, because CanOptionBeOnPanel depends on
            // the panel's current turret (big or small) and region flags.
            if (turretPanel.CanOptionBeOnPanel(turretSpec))
            {
                gameObject.SetActive(true);
                lockImage.gameObject.SetActive(turretPanel.IsOptionUnlocked(turretSpec) == false);
                iconImage.sprite = turretSpec.icon;
                if (turretSpec == selectedSpec)
                {
                    selectedImage.gameObject.SetActive(true);
                    // The quality comes from the panel's selected turret's cave, not from this
                    // button, and is passed straight into GetMarkerColor.
                    int quality = Hub.cavesLogic.IsProducingResource(turretSpec.resourceSpec, turretPanel.selected.cave);
                    selectedImage.color = Hub.configUI.colorParams.GetMarkerColor(quality, true, true);
                }
                else
                {
                    selectedImage.gameObject.SetActive(false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The panel selects on the first press and confirms only when the same spec is pressed
        /// again with doubleClick or a gamepad.
        /// </summary>
        public void Press(bool doubleClick)
        {
            turretPanel.SelectOption(turretSpec, doubleClick);
        }

        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }

        public bool ShouldShowTooltip() => turretSpec != null;

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel visual = (BaseTooltipVisualLabel)tooltipVisual;
            string tooltipText = $"<b>{turretSpec.labelTran.GetText()}</b>";

            // The resource line is skipped for the hub's empty spec and for specs without a
            // resourceSpec.
            if (turretSpec != null && turretSpec.resourceSpec != null && turretSpec != Hub.turretSpecs.empty)
            {
                int quality = Hub.cavesLogic.IsProducingResource(turretSpec.resourceSpec, turretPanel.selected.cave);
                string extra = Hub.textLogic.GetResourceProducingText(turretSpec.resourceSpec, true, quality, turretPanel.selected.cave);

                // The extra text goes on a new line only when it is non-empty.
                if (extra.Length > 0)
                    tooltipText += $"\n{extra}";
            }

            visual.FillTooltip(tooltipText);
            return;
        }
    }
}
