/*
 * One numbered button for a post-processing profile in a given context. UpdateButton shows it only
 * when its context is the current one and borders it when its number is selected. Press hands the
 * context, number and profile back to the panel, and the tooltip shows the profile name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using TMPro;

namespace Game {
public class PostProcessingButton : MonoBehaviour, IBaseTooltipFiller {
    [SerializeField] private PostProcessingPanel postPanel;
    [SerializeField] private Image border;
    [SerializeField] private TextMeshProUGUI label;

    private int context;
    private int n;
    private PostProcessProfile profile;

    public void Init(PostProcessingPanel postPanel, int context, int n, string profileName, PostProcessProfile profile) {
        this.postPanel = postPanel;
        this.context = context;
        this.n = n;
        this.profileName = profileName;
        this.profile = profile;
        label.text = n.ToString();
    }

    public void UpdateButton(int context, int selected) {
        if(this.context == context) {
            border.gameObject.SetActive(n == selected);
            gameObject.SetActive(true);
        } else gameObject.SetActive(false);
    }

    public void Press() {
        postPanel.SelectProfile(context, n, profile);
    }

    private string profileName = "";
    public bool ShouldShowTooltip() => true;
    /// <summary>
    /// The tooltip visual must be a BaseTooltipVisualLabel, or the cast throws
    /// InvalidCastException; profileName stays empty until Init runs.
    /// </summary>
    public void FillTooltip(BaseTooltipVisual tooltipVisual) {
        ((BaseTooltipVisualLabel) tooltipVisual).FillTooltip(profileName);
    }
}
}
