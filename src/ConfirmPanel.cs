using UnityEngine;

namespace Game {
/// <summary>
/// Restart prompt of the pause menu; its yes and no buttons call PausePanel.RestartConfirm and
/// RestartCancel, and PausePanel also closes it on cancel.
/// </summary>
public class ConfirmPanel : MonoBehaviour {
    public void Show(bool show) {
        if(show) gameObject.TransitionIn();
        else gameObject.TransitionOut();
    }
}
}
