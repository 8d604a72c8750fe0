/*
 * One item of the cave tooltip, standing for a single forge marker. It shows a build icon when no
 * forge is built; otherwise it shows the forge's icon, with a border color and warning sign chosen
 * from whether the cave produces all the forge's materials. It also fills its own tooltip with the
 * forge name, output fill count and a materials note. Pressing it moves the camera to the marker
 * and closes the parent cave tooltip. Init must run first, because the other methods read the
 * marker, button and parent tooltip it stores.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class TooltipVisualCave_Forge : MonoBehaviour, IBaseTooltipFiller
    {
        //Private
        private LevelHub Hub
        {
            get
            {
                return BaseSingleton<LevelHub>.Instance;
            }
        }

        //Serializable
        [SerializeField]
        private Image borderImage;
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private Sprite buildIcon;
        [SerializeField]
        private Image warningImage;
        /// <summary>
        /// Text shown while the marker has no forge built.
        /// </summary>
        [SerializeField]
        private Translation buildMachineTran;

        //Private
        private ShortcutButton shorcutButton;
        private TooltipVisualCave caveTooltip;
        private ForgeMarker forgeMarker;

        //Public
        public void Init(TooltipVisualCave caveTooltip, ShortcutButton shorcutButton, ForgeMarker forgeMarker)
        {
            this.shorcutButton = shorcutButton;
            this.caveTooltip = caveTooltip;
            this.forgeMarker = forgeMarker;
            // The warning image color is set once here; UpdateProducing only toggles its
            // visibility.
            warningImage.color = Hub.configUI.colorParams.borderProducingNotColor;
            UpdateProducing();
        }

        public void UpdateProducing()
        {
            // A null marker leaves the item unchanged.
            if (forgeMarker != null)
            {
                borderImage.gameObject.SetActive(true);
                // No forge yet: build icon, neutral border, no warning.
                if (forgeMarker.builtForge == null)
                {
                    borderImage.color = Hub.configUI.colorParams.borderProducingNotColor;
                    warningImage.gameObject.SetActive(false);
                    iconImage.sprite = buildIcon;
                    return;
                }

                ForgeSpec forgeSpec = forgeMarker.builtForge.forgeSpec;
                // A forge counts as set up only with a non-null spec that lists resources and is
                // not the empty spec; FillTooltip uses the same test, so the two must change
                // together.
                if (forgeSpec != null && forgeSpec.resourceSpecs.Count > 0 && forgeSpec != Hub.forgeSpecs.empty)
                {
                    iconImage.sprite = forgeSpec.icon;
                    // Only the first resource of the forge spec is checked, and the returned code
                    // drives both warning visibility and border color.
                    int warningType = Hub.resourceLogic.IsProducingAllMaterials(forgeSpec.resourceSpecs[0], forgeMarker.cave);
                    warningImage.gameObject.SetActive(Hub.configUI.colorParams.ShowWarningSign(warningType));
                    borderImage.color = Hub.configUI.colorParams.GetMarkerColor(warningType, false, true);
                }
                else
                {
                    warningImage.gameObject.SetActive(false);
                    borderImage.color = Hub.configUI.colorParams.borderProducingNotColor;
                    // Forge built but no production chosen: the structure icon is shown with the
                    // neutral border.
                    StructureSpec forgeTileSpec = forgeMarker.builtForge.structureSpec;
                    iconImage.sprite = forgeTileSpec.icon;
                }
            }
        }

        //Tooltip
        public bool ShouldShowTooltip()
        {
            return true;
        }
        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            // Explicit cast: a tooltip visual of any other type throws InvalidCastException.
            BaseTooltipVisualLabel tooltip = (BaseTooltipVisualLabel)tooltipVisual;
            // Stays empty when there is no marker.
            string label = "";
            if (forgeMarker != null)
            {
                if (forgeMarker.builtForge == null)
                {
                    label = buildMachineTran.GetText();
                }
                else
                {
                    ForgeSpec forgeSpec = forgeMarker.builtForge.forgeSpec;
                    if (forgeSpec != null && forgeSpec.resourceSpecs.Count > 0 && forgeSpec != Hub.forgeSpecs.empty)
                    {
                        label = "<b>" + forgeSpec.GetLabel() + "</b>";
                        if (forgeMarker.builtForge.outputGroups.Count > 0)
                        {
                            // Appends filled/total for the first output group in bold; for
                            // example, 3 filled of 8 containers gives 3/8.
                            label += " <b>" + forgeMarker.builtForge.outputGroups[0].GetFilledCount().ToString() + "/" + forgeMarker.builtForge.outputGroups[0].containers.Count.ToString() + "</b>";
                        }
                        int warningType = Hub.resourceLogic.IsProducingAllMaterials(forgeSpec.resourceSpecs[0], forgeMarker.cave);
                        // Code 0 adds the missing-materials line and 1 adds the other-materials
                        // line; any other code adds none.
                        if (warningType == 0)
                        {
                            label += "\n" + Hub.configText.resource_materialsMissingTran.GetText();
                        }
                        else if (warningType == 1)
                        {
                            label += "\n" + Hub.configText.resource_materialsOtherTran.GetText();
                        }
                    }
                    else
                    {
                        // Built forge without a production spec shows the select-production text.
                        label = Hub.configText.marker_selectProductionTran.GetText();
                    }
                }
            }
            tooltip.FillTooltip(label);
        }

        //Receivers 
        public void OnPress()
        {
            // Does nothing unless Init has set a marker and a parent tooltip and the shortcut
            // button allows selection.
            if (forgeMarker != null && caveTooltip != null && shorcutButton.CanSelect())
            {
                Hub.uiLogic.cameraLogic.GoToCavePos(forgeMarker.cave, forgeMarker.transform.position, 0f, true);
                forgeMarker.SetGamepadImmediate();
                caveTooltip.StopTooltip();
            }
        }
    }
}
