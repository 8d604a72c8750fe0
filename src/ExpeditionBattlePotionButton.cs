/*
 * Shows one potion slot in the battle: a lock overlay, the potion icon unless the slot is empty,
 * and a highlight when it holds the group's selected potion. The group calls UpdateButton every
 * frame. Pressing selects the potion through the group if the battle says it can be used, and
 * otherwise plays the not-enough-resources sound. The tooltip shows the potion's label and
 * description whenever the slot has a spec.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
  public class ExpeditionBattlePotionButton : MonoBehaviour, IBaseTooltipFiller {

    private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

    [SerializeField] private ExpeditionBattlePotionGroup potionGroup;
    [SerializeField] private Image selectedImage;
    [SerializeField] private Image iconImage;
    [SerializeField] private Image lockImage;
    [SerializeField] private InputListener inputListener;

    public ExpeditionPotion expeditionPotion;

    public void Init(ExpeditionPotion expeditionPotion) {
      this.expeditionPotion = expeditionPotion;
    }

    public void UpdateButton(ExpeditionPotion selectedPotion) {
      lockImage.gameObject.SetActive(expeditionPotion.locked);

      if (expeditionPotion.potionSpec == null || expeditionPotion.potionSpec == Hub.potionSpecs.empty) {
        iconImage.gameObject.SetActive(false);
      } else {
        iconImage.gameObject.SetActive(true);
        iconImage.sprite = expeditionPotion.potionSpec.icon;
      }

      // While any potion is selected, the slots leave gamepad navigation.
      inputListener.hasGamepadNavigation = potionGroup.selectedPotion == null;

      selectedImage.gameObject.SetActive(selectedPotion == expeditionPotion);
    }

    public void Press() {
      if (potionGroup.CanPotionBeUsed(expeditionPotion)) {
        potionGroup.SelectOption(expeditionPotion);
      } else {
        BasePersistentSingleton<SoundManager>.Instance.PlaySound(Hub.configAudio.ui_notEnoughResources);
      }
    }

    public void SetGamepadImmediate() {
      inputListener.SetGamepadImmediate();
    }

    public bool ShouldShowTooltip() {
      return expeditionPotion?.potionSpec != null;
    }

    public void FillTooltip(BaseTooltipVisual tooltipVisual) {
      ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip("<b>" + expeditionPotion.potionSpec.GetLabel() + "</b>\n" + expeditionPotion.potionSpec.GetDescription());
    }
  }

}
