using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// HUD label for one resource. It shows the resource's icon and quantity, and a border when a
    /// produced resource currently has no cave producing it. It also toggles a boost effect and
    /// triggers boosts for boostable resources. It fills a tooltip with the quantity, capacity and
    /// production details.
    /// </summary>
    public class ResourceLabel : MonoBehaviour, IBaseTooltipFiller
    {
        public ResourceSpec resourceSpec;

        [SerializeField] private Image borderImage = default;
        [SerializeField] private TextMeshProUGUI resourceText = default;
        [SerializeField] private Image resourceIcon = default;
        [SerializeField] private GameObject boostEffectOff = default;
        [SerializeField] private GameObject boostEffectOn = default;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void UpdateButton()
        {
            resourceIcon.sprite = resourceSpec.icon;
            resourceText.text = Hub.State.resourceSet.GetQuantity(resourceSpec).ToString();

            // Resources with no production type, or with at least one producing cave, show no
            // border. Otherwise, the border turns on in the "not producing" color.
            if (resourceSpec.production == ResourceProduction.none || Hub.cavesLogic.IsProducingResource(resourceSpec) > 0)
            {
                borderImage.gameObject.SetActive(false);
            }
            else
            {
                borderImage.gameObject.SetActive(true);
                borderImage.color = Hub.configUI.colorParams.borderProducingNotColor;
            }
        }

        private void Update()
        {
            // Only the worker resource and resources counted on tiles can be boosted, so only they
            // show the boost effect.
            if (resourceSpec == Hub.resourceSpecs.worker || resourceSpec.countOnTiles)
            {
                if (Hub.resourceLogic.IsBoosted(resourceSpec)) boostEffectOn.SetActive(true);
                else boostEffectOn.SetActive(false);
            }
            else
            {
                boostEffectOn.SetActive(false);
                boostEffectOff.SetActive(false);
            }
        }

        public void Press()
        {
            // Pressing a label boosts its resource only for the same boostable resources. Other
            // resources ignore the press.
            if (resourceSpec == Hub.resourceSpecs.worker || resourceSpec.countOnTiles) Hub.resourceLogic.Boost(resourceSpec);
        }

        public bool ShouldShowTooltip() => resourceSpec != null;

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel visual = (BaseTooltipVisualLabel)tooltipVisual;

            string text;

            // Produced resources show their quantity against their container capacity. For
            // example, 12 held with 50 capacity gives the label followed by "12/50", all in bold.
            if (resourceSpec.production != ResourceProduction.none) text = "<b>" + resourceSpec.GetLabel() + " " + Hub.State.resourceSet.GetQuantity(resourceSpec) + "/" + Hub.resourceLogic.contaniersForResources.GetQuantity(resourceSpec) + "</b>";
            else text = "<b>" + resourceSpec.GetLabel() + "</b>";

            int producingAmount = Hub.cavesLogic.IsProducingResource(resourceSpec);

            string producingText = Hub.textLogic.GetResourceProducingText(resourceSpec, true, producingAmount);
            // The production line is added only when the text logic returns a non-empty string.
            if (producingText.Length > 0) text += "\n" + producingText;

            visual.FillTooltip(text);
        }
    }
}
