/*
 * Panel showing the selected potion's icon, label and description. Show fills it and transitions
 * in, or clears the potion and transitions out. UpdatePanel reads the spec directly, so Show(true,
 * …) needs a potion with a spec.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
  public class ExpeditionBattlePotionDescription : MonoBehaviour {

    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI label;
    [SerializeField] private ExpeditionPotion selected;

    public void Show(bool show, ExpeditionPotion expeditionPotion) {
      if (show) {
        this.selected = expeditionPotion;
        UpdatePanel();
        gameObject.TransitionIn();
      } else {
        this.selected = null;
        gameObject.TransitionOut();
      }
    }

    private void UpdatePanel() {
      icon.sprite = selected.potionSpec.icon;
      label.text = "<b>" + selected.potionSpec.GetLabel() + "</b>\n" + selected.potionSpec.GetDescription();
    }
  }

}
