using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// HUD panel made of resource groups. Showing the panel refreshes every group, so the labels
    /// are up to date when it transitions in.
    /// </summary>
    public class ResourcePanel : MonoBehaviour
    {
        [SerializeField] List<ResourceGroup> resourceGroups;


        public void Show(bool show)
        {
            if (show)
            {
                gameObject.TransitionIn();

                UpdatePanel();
            }
            else gameObject.TransitionOut(true);
        }
        public void UpdatePanel()
        {
            foreach (ResourceGroup resourceGroup in resourceGroups) resourceGroup.UpdateGroup();
        }

        public ResourceLabel GetResourceLabel(ResourceSpec resourceSpec)
        {
            // Searches the groups in order and returns the first label for the resource, or null
            // if no group holds it.
            foreach (ResourceGroup resourceGroup in resourceGroups) foreach (ResourceLabel resourceLabel in resourceGroup.resourceLabels) if (resourceLabel.resourceSpec == resourceSpec) return resourceLabel;
            return null;
        }
    }
}
