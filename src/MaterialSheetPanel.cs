/*
 * Shows or hides the material sheet. Each frame it also sets the height of every grid and of the
 * outer vertical group to its layout preferred height, leaving widths untouched.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
public class MaterialSheetPanel : MonoBehaviour {
    [SerializeField] private VerticalLayoutGroup verticalGroup;
    [SerializeField] private System.Collections.Generic.List<GridLayoutGroup> gridLayouts;

    private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

    public void Show(bool show, bool immediate = false) {
        if(show) {
            // The immediate path only toggles activity, while the animated show turns the world
            // camera off and the animated hide turns it back on.
            if(immediate) gameObject.SetActive(true);
            else {
                gameObject.TransitionIn();
                if(Hub.uiLogic.cameraLogic.cam.enabled) Hub.uiLogic.cameraLogic.cam.enabled = false;
            }
        } else {
            if(immediate) gameObject.SetActive(false);
            else {
                if(!Hub.uiLogic.cameraLogic.cam.enabled) Hub.uiLogic.cameraLogic.cam.enabled = true;
                gameObject.TransitionOut();
            }
        }
    }

    private void Update() {
        foreach(GridLayoutGroup layout in gridLayouts) {
            RectTransform rect = layout.gameObject.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, layout.preferredHeight);
        }
        {
            // The vertical group is sized after every grid in the same frame.
            RectTransform rect = verticalGroup.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, verticalGroup.preferredHeight);
        }
    }

    public void HidePanel() {
        Show(false, false);
    }
}
}
