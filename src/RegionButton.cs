/*
 * Screen-space button for a region on the map. On enable it fills in the name and achievement
 * markers from save data and hides the info panel. Each frame it follows the region's anchor on
 * screen, swaps the icon with the lock state, and shows or hides the info panel as
 * region.ShowAchievements() says. Pressing opens the RegionsPanel info panel for its region.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class RegionButton : MonoBehaviour
    {
        public RegionsPanel regionsPanel;
        [SerializeField] private Region region;
        [SerializeField] private bool zoomLeft;
        
        [SerializeField] private GameObject minPanel;
        [SerializeField] private GameObject maxPanel;
        [SerializeField] private TextMeshProUGUI nameText;
        [SerializeField] private Sprite lockIcon;
        [SerializeField] private Image iconImage;
        
        [SerializeField] private RegionAchievementMarker completedMarker;
        [SerializeField] private RegionAchievementMarker postcard1Marker;
        [SerializeField] private RegionAchievementMarker postcard2Marker;
        [SerializeField] private RegionAchievementMarker postcard3Marker;

        private MainMenuHub Hub => MainMenuHub.Instance;
        
        
        public void OnEnable()
        {
            //Show achievements
            completedMarker.Show(SaveManager.Instance.GetSaveData().GetBool(region.regionSpec.completedSpec));
            postcard1Marker.Show(SaveManager.Instance.GetSaveData().GetBool(region.regionSpec.postcardSpec_1));
            postcard2Marker.Show(SaveManager.Instance.GetSaveData().GetBool(region.regionSpec.postcardSpec_2));
            postcard3Marker.Show(SaveManager.Instance.GetSaveData().GetBool(region.regionSpec.postcardSpec_3));
            
            nameText.text = region.regionSpec.nameTextTran.GetText();
            gameObject.TransitionIn(false);
            maxPanel.SetActive(false);
        }


        private void Update()
        {
            iconImage.sprite = region.IsUnlocked ? region.regionSpec.icon : lockIcon;
            // The anchor's world position is projected through the menu camera every frame, so the
            // button stays over the region as the camera moves or zooms.
            transform.position = Hub.cam.WorldToScreenPoint(region.buttonAnchor.transform.position);
            minPanel.SetActive(true);

            var mustShowInfo = region.ShowAchievements();
            if (mustShowInfo)
            {
                // A transition starts only on a change. Showing starts when the panel is hidden or
                // transitioning out. Hiding starts when it is visible and not already
                // transitioning out, so nothing restarts each frame.
                if (!maxPanel.IsOnTransitionIn())
                {
                    if (!maxPanel.activeSelf || maxPanel.IsOnTransitionOut())
                        maxPanel.TransitionIn(false, true);
                }
            }
            else
            {
                if (maxPanel.activeSelf && !maxPanel.IsOnTransitionOut())
                    maxPanel.TransitionOut(false);
            }
        }


        public void PressOpen()
        {
            regionsPanel.ShowRegionInfoPanel(region, zoomLeft);
        }
    }
}
