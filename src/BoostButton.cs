/*
 * Shows the remaining boost time as formatted text while it is above zero, and hides the text
 * object once it reaches zero or goes negative.
 */
using UnityEngine;
using TMPro;

namespace Game {
public class BoostButton : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI timeRemaining;

    public void UpdateTime(float time) {
        if(time > 0) {
            timeRemaining.text = BaseUtility.SecondsToTimeString(time, false, false, false, false, false);
            timeRemaining.gameObject.SetActive(true);
        } else {
            timeRemaining.gameObject.SetActive(false);
        }
    }
}
}
