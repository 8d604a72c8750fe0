/*
 * Drives one potion slot in the golem potion bar: it decides whether the slot is visible, shows
 * its stock and cooldown, and passes selection on to the owning panel. The panel calls
 * UpdateButton every frame and later calls SpendPotion when a potion is applied. Press and
 * SpendPotion check the same cooldown and stock rule, and a failed check clears the panel's
 * selection. lastUsed is the only per-slot state and starts at 0, so before any use TimePassed
 * equals Time.time.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Game
{
  public class GolemPotionsButton : MonoBehaviour, IBaseTooltipFiller
  {
    public PotionSpec potionSpec;
    
    [SerializeField] private GolemPotionsPanel potionsPanel;

    [SerializeField] private Image selectedImage;
    [SerializeField] private Image iconImage;
    [SerializeField] private Image cooldownImage;
    [SerializeField] private Image lockImage;
    [SerializeField] private TextMeshProUGUI countLabel;

    private float lastUsed;

    private LevelHub Hub { get { return LevelHub.Instance; } }
    private float TimePassed { get { return Time.time - lastUsed; } }



    public void Init()
    {
      iconImage.sprite = potionSpec.icon;
    }

    public bool UpdateButton(PotionSpec selectedPotion, bool friendly)
    {
      int quantity = Hub.State.resourceSet.GetQuantity(potionSpec.resourceSpec);

      // A slot is listed only for the matching side. Once its resource upgrade is unlocked it
      // stays listed even at zero stock, and then shows as locked.
      if (potionSpec.friendly == friendly &&
        (quantity > 0 || Hub.upgradesLogic.IsUpgradeUnlocked(potionSpec.resourceSpec.upgradeSpec, 1)))
      {
        gameObject.SetActive(true);

        iconImage.sprite = potionSpec.icon;

        selectedImage.gameObject.SetActive(selectedPotion == potionSpec);

        countLabel.text = quantity.ToString();

        UpdateCooldown(quantity);

        return true;
      }
      else { gameObject.SetActive(false); }

      return false;
    }

    private void UpdateCooldown(int quantity)
    {
      if (quantity <= 0)
      {
        lockImage.gameObject.SetActive(true);
        cooldownImage.gameObject.SetActive(false);
      }
      else
      {
        if (TimePassed < potionSpec.useCooldown)
        {
          lockImage.gameObject.SetActive(true);
          cooldownImage.gameObject.SetActive(true);

          // The fill shrinks as the cooldown runs out: with useCooldown 10 and 4 seconds passed,
          // fill is 1 - 0.4 = 0.6.
          cooldownImage.fillAmount = 1 - (TimePassed / potionSpec.useCooldown);
        }
        else
        {
          lockImage.gameObject.SetActive(false);
          cooldownImage.gameObject.SetActive(false);
        }
      }
    }

    public void Press()
    {
      if (TimePassed >= potionSpec.useCooldown && Hub.State.resourceSet.GetQuantity(potionSpec.resourceSpec) > 0)
      { potionsPanel.SelectOption(potionSpec); }
      else { potionsPanel.SelectOption(null); }
    }

    public void SpendPotion()
    {
      if (TimePassed >= potionSpec.useCooldown && Hub.State.resourceSet.GetQuantity(potionSpec.resourceSpec) > 0)
      { Hub.State.resourceSet.Substract(potionSpec.resourceSpec, 1); lastUsed = Time.time; }
      else { potionsPanel.SelectOption(null); }
    }

    public bool ShouldShowTooltip() { return potionSpec != null; }
    public void FillTooltip(BaseTooltipVisual tooltipVisual)
    {
      ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip(potionSpec.GetLabel());
    }
  }
}
