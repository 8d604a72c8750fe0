/*
 * Achievement icon that shows the completed image when Show gets true and the incomplete image
 * otherwise, so exactly one of the two is active.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class RegionAchievementMarker : MonoBehaviour
    {
        [SerializeField] private Image incompleteImage;
        [SerializeField] private Image completedImage;


        public void Show(bool completed)
        {
            completedImage.gameObject.SetActive(completed);
            incompleteImage.gameObject.SetActive(!completed);
        }
    }
}
