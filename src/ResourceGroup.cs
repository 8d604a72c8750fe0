using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Group of HUD resource labels laid out horizontally. UpdateGroup shows only the labels whose
    /// resources are currently in the HUD. It then resizes the group to fit them, or hides it when
    /// none are shown.
    /// </summary>
    public class ResourceGroup : MonoBehaviour
    {
        public List<ResourceLabel> resourceLabels;

        [SerializeField] private RectTransform rectTransform = default;
        [SerializeField] private HorizontalLayoutGroup horizontalLayout = default;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void UpdateGroup()
        {
            int active = 0;
            foreach (ResourceLabel resourceLabel in resourceLabels)
            {
                if (Hub.resourceLogic.IsInHudResources(resourceLabel.resourceSpec))
                {
                    resourceLabel.gameObject.SetActive(true);
                    resourceLabel.UpdateButton();
                    active += 1;
                }
                else resourceLabel.gameObject.SetActive(false);

                // This check runs after every label. After the last one, the group is visible
                // exactly when at least one label is shown, and its width matches the layout's
                // preferred width. An empty label list leaves the group unchanged.
                if (active > 0)
                {
                    gameObject.SetActive(true);
                    horizontalLayout.CalculateLayoutInputHorizontal();
                    rectTransform.sizeDelta = new Vector2(horizontalLayout.preferredWidth, rectTransform.sizeDelta.y);
                }
                else gameObject.SetActive(false);
            }
        }
    }
}
