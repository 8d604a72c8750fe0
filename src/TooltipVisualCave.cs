/*
 * Tooltip for a cave shortcut button that lists one clickable item for each forge marker in the
 * button's cave, inside a horizontal layout, and sizes its background panel to fit. FillTooltip
 * builds the items the first time and only refreshes them on later calls. A cave with no forge
 * markers closes the tooltip. The width is set right away and again in the next LateUpdate.
 * Pressing the tooltip selects the shortcut button and closes the tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

namespace Game
{
    public class TooltipVisualCave : BaseTooltipVisual
    {
        //Serializable
        [SerializeField]
        private TextMeshProUGUI labelText;
        [SerializeField]
        private HorizontalLayoutGroup horizontalGroup;
        [SerializeField]
        private TooltipVisualCave_Forge forgeMarkerItemPrefab;

        //Private
        private List<TooltipVisualCave_Forge> markerItems = new List<TooltipVisualCave_Forge>();
        /// <summary>
        /// Requests one extra resize in the next LateUpdate.
        /// </summary>
        private bool hasToSetSize;
        private ShortcutButton shortcutButton;

        //Public
        public void FillTooltip(ShortcutButton shortcutButton)
        {
            this.shortcutButton = shortcutButton;
            if (shortcutButton.assignedCave.data.forgeMarkers.Count > 0)
            {
                if (markerItems.Count == 0)
                {
                    // RemoveChilds runs on the group before the new items are instantiated into
                    // it.
                    horizontalGroup.gameObject.RemoveChilds(false);
                    foreach (ForgeMarker forgeMarker in shortcutButton.assignedCave.data.forgeMarkers)
                    {
                        TooltipVisualCave_Forge markerItem = Instantiate(forgeMarkerItemPrefab, horizontalGroup.transform);
                        markerItem.Init(this, shortcutButton, forgeMarker);
                        markerItems.Add(markerItem);
                    }
                    hasToSetSize = true;
                    SetSize();
                }
                else
                {
                    foreach (TooltipVisualCave_Forge markerItem in markerItems)
                    {
                        markerItem.UpdateProducing();
                    }
                }
            }
            else
            {
                StopTooltip();
            }
        }


        //Unity Methods 
        private void LateUpdate()
        {
            if (hasToSetSize)
            {
                hasToSetSize = false;
                SetSize();
            }
        }

        //Tooltip
        private void SetSize()
        {
            // Recomputes the horizontal layout input so preferredWidth reflects the current items.
            horizontalGroup.CalculateLayoutInputHorizontal();
            float width = Mathf.Max(horizontalGroup.preferredWidth, labelText.preferredWidth);
            // Panel width is the wider of items and label, plus 10; for example, items 180 and
            // label 150 give 190. The height is kept.
            panelBack.sizeDelta = new Vector2(width + 10, panelBack.sizeDelta.y);
        }

        //Receivers
        public void OnPress()
        {
            shortcutButton.Select();
            StopTooltip();
        }
    }
}
