/*
 * Shows the name and description of the selected potion, or hides itself when given nothing to
 * show.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Game
{
  public class GolemPotionsDescription: MonoBehaviour
  {
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI label;

    private PotionSpec selected;


    public void Show(bool show, PotionSpec potionSpec)
    {
      if (show && potionSpec != null)
      { selected = potionSpec; UpdatePanel(); gameObject.TransitionIn(false, false); }
      else { selected = null; gameObject.TransitionOut(); }
    }

    private void UpdatePanel()
    {
      icon.sprite = selected.icon;
      // The name is bolded on the first line and the description follows on a new line.
      label.text = "<b>" + selected.GetLabel() + "</b>\n" + selected.GetDescription(true);
    }
  }
}
