/*
 * Renders one resource entry on a resource board: icon, name, a count string and a coloured border
 * with an optional warning sign. The owning panel calls SetResource, which caches the comparison
 * inputs and refreshes the display. UpdateProducing and FillTooltip then reuse those cached
 * fields. Presses are forwarded to the panel's pressEvent only while the panel allows pressing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Game {
    public class ResourceBoardItem : MonoBehaviour, IBaseTooltipFiller {

        /// <summary>
        /// This is the owning panel. It must be assigned before SetResource, which reads the
        /// panel's input, navigation and press settings.
        /// </summary>
        [HideInInspector] public ResourceBoardPanel boardPanel;

        [SerializeField] private Image borderImage;
        [SerializeField] private Image iconImage;
        [SerializeField] private TextMeshProUGUI resourceName;
        [SerializeField] private TextMeshProUGUI availableCount;
        [SerializeField] private InputListener inputListener;
        [SerializeField] private Image warningImage;

        private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }
        private GlobalHub GHub { get { return BaseSingleton<GlobalHub>.Instance; } }

        /// <summary>
        /// Holds the element last passed to SetResource. It stays null until then, which makes
        /// ShouldShowTooltip return false.
        /// </summary>
        private ResourceSetElement currentSetElement;
        private bool checkProducing;
        private Cave checkCave;
        private ResourceSetElement checkAvailable;
        private bool warnSpace;
        private bool marker;

        /// <summary>
        /// A null setElement leaves every cached field and visual untouched.
        /// </summary>
        public void SetResource(ResourceSetElement setElement, ResourceSetElement checkAvailable, bool checkProducing, Cave checkCave, bool warnSpace, bool marker) {
            if(setElement != null) {
                this.checkProducing = checkProducing;
                this.checkCave = checkCave;
                this.warnSpace = warnSpace;
                this.marker = marker;
                this.checkAvailable = checkAvailable;

                // On gamepad, the input listener is hidden unless the panel marks its elements as
                // gamepad-interactable. With any other input it stays active.
                inputListener.gameObject.SetActive(!GHub.IsGamepad || boardPanel.elementsAreGamepadInteractable);
                inputListener.inputGroup = boardPanel.inputListener.inputGroup;
                inputListener.hasGamepadNavigation = boardPanel.elementsHaveGamepadNavigation;

                currentSetElement = setElement;
                iconImage.sprite = setElement.ResourceSpec.icon;
                int quantity = setElement.Quantity;
                // The count text has three forms. With no check element it is the bare quantity.
                // In marker mode it is quantity/available, uncoloured. Otherwise it is
                // available/quantity, coloured good when the quantity fits. For example, needing 3
                // with 5 available gives 5/3 in the good colour, and needing 7 with 5 gives 5/7 in
                // the bad colour.
                availableCount.text = checkAvailable == null ? quantity.ToString() : marker ? quantity.ToString() + "/" + checkAvailable.Quantity.ToString() : quantity <= checkAvailable.Quantity ? "<color=" + BaseUtility.HexConverter(Hub.configUI.colorParams.resourceGoodColor) + ">" + checkAvailable.Quantity.ToString() + "/" + quantity.ToString() + "</color>" : "<color=" + BaseUtility.HexConverter(Hub.configUI.colorParams.resourceBadColor) + ">" + checkAvailable.Quantity.ToString() + "/" + quantity.ToString() + "</color>";
                resourceName.text = currentSetElement.ResourceSpec.GetLabel();
                UpdateProducing();
                inputListener.isButton = boardPanel.canPress;
                inputListener.SetParent(boardPanel.inputListener.GetParent());

                // The warning sign is always tinted with the not-producing border colour, whatever
                // state UpdateProducing picks.
                warningImage.color = Hub.configUI.colorParams.borderProducingNotColor;
            }
        }

        private void UpdateProducing() {
            if(checkProducing) {
                borderImage.gameObject.SetActive(true);
                // Unproduced or non-tile-counted resources are judged on stock alone; with no check
                // set they count as fine.
                if(currentSetElement.ResourceSpec.production == ResourceProduction.none || !currentSetElement.ResourceSpec.countOnTiles) {
                    if(checkAvailable != null) {
                        if(currentSetElement.Quantity <= checkAvailable.Quantity) {
                            warningImage.gameObject.SetActive(false);
                            borderImage.color = Hub.configUI.colorParams.borderProducingColor;
                        } else {
                            warningImage.gameObject.SetActive(true);
                            borderImage.color = Hub.configUI.colorParams.borderProducingNotColor;
                        }
                    } else {
                        warningImage.gameObject.SetActive(false);
                        borderImage.color = Hub.configUI.colorParams.borderProducingColor;
                    }
                } else {
                    // Marker mode asks the resource logic whether all materials are produced. The
                    // colour params then map that result to the warning sign and border colour,
                    // also given whether a cave is checked.
                    if(marker) {
                        int interaction = Hub.resourceLogic.IsProducingAllMaterials(currentSetElement.ResourceSpec, checkCave);
                        warningImage.gameObject.SetActive(Hub.configUI.colorParams.ShowWarningSign(interaction));
                        borderImage.color = Hub.configUI.colorParams.GetMarkerColor(interaction, false, checkCave != null);

                    } else {
                        int interaction = Hub.cavesLogic.IsProducingResource(currentSetElement.ResourceSpec, checkCave);
                        // Warns when the resource is not produced (interaction 0), or when
                        // warnSpace is set and there are fewer containers than the needed
                        // quantity. For example, needing 4 with 3 containers warns even while
                        // producing.
                        if(interaction == 0 || warnSpace && Hub.cavesLogic.GetContainersForResource(currentSetElement.ResourceSpec).Count < currentSetElement.Quantity) {
                            warningImage.gameObject.SetActive(true);
                            borderImage.color = Hub.configUI.colorParams.borderProducingNotColor;
                        } else {
                            warningImage.gameObject.SetActive(false);
                            // With no cave checked the plain producing colour is used. For a cave,
                            // interaction 1 picks the other-producer colour and any other non-zero
                            // value picks the local colour.
                            borderImage.color = checkCave == null ? Hub.configUI.colorParams.borderProducingColor : interaction == 1 ? Hub.configUI.colorParams.borderProducingOtherColor : Hub.configUI.colorParams.borderProducingLocalColor;
                        }
                    }
                }
            } else {
                borderImage.gameObject.SetActive(false);
                warningImage.gameObject.SetActive(false);
            }
        }

        public bool ShouldShowTooltip() {
            return currentSetElement?.ResourceSpec != null;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual) {
            BaseTooltipVisualLabel tooltipVisualLabel = (BaseTooltipVisualLabel)tooltipVisual;

            string text = "<b>" + currentSetElement.ResourceSpec.GetLabel() + "</b>";
            // Marker tooltips add a line only for interaction 0 or 1; other values leave just the
            // bold label.
            if(marker) {
                int interaction = Hub.resourceLogic.IsProducingAllMaterials(currentSetElement.ResourceSpec, checkCave);
                if(interaction == 0) {
                    text += "\n" + Hub.configText.resource_materialsMissingTran.GetText();
                } else if(interaction == 1) {
                    text += "\n" + Hub.configText.resource_materialsOtherTran.GetText();
                }
            } else {
                //About producing
                int interaction = Hub.cavesLogic.IsProducingResource(currentSetElement.ResourceSpec, checkCave);
                string producingText = Hub.textLogic.GetResourceProducingText(currentSetElement.ResourceSpec, checkProducing, interaction, checkCave);
                if(producingText.Length > 0) {
                    text += "\n" + producingText;
                }

                //About space
                if(currentSetElement.ResourceSpec.production != ResourceProduction.none && currentSetElement.ResourceSpec.countOnTiles && warnSpace) {
                    if(currentSetElement.Quantity > Hub.cavesLogic.GetContainersForResource(currentSetElement.ResourceSpec).Count) {
                        text += "\n" + Hub.configText.resource_materialsNoSpaceTran.GetText() + " " + Hub.cavesLogic.GetContainersForResource(currentSetElement.ResourceSpec).Count.ToString() + "/" + currentSetElement.Quantity.ToString();
                    }
                }
            }

            tooltipVisualLabel.FillTooltip(text);
        }

        /// <summary>
        /// canPress is checked again here, besides being copied into the listener's isButton flag
        /// in SetResource.
        /// </summary>
        public void OnPress() {
            if(boardPanel.canPress) {
                boardPanel.pressEvent.Invoke(this);
            }
        }
    }
}
