/*
 * Holds the battle's potion buttons and the single selected potion, keeping the description panel
 * and the battle panel in step with it. Init assigns potions to buttons by position and clears the
 * selection. Update drops a selection whose spec has gone, then refreshes every button.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
  public class ExpeditionBattlePotionGroup : MonoBehaviour {

    private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

    [HideInInspector] public ExpeditionPotion selectedPotion;

    [SerializeField] private ExpeditionConflictPanel battleGroupPanel;
    [SerializeField] private ExpeditionBattlePotionDescription potionDescription;
    [SerializeField] private List<ExpeditionBattlePotionButton> potionButtons;

    public void Init(List<ExpeditionPotion> expeditionPotions) {
      for (int i = 0; i < potionButtons.Count; i++) {
        // Buttons beyond the end of the potion list keep whatever potion they already had.
        if (expeditionPotions.Count > i) {
          potionButtons[i].expeditionPotion = expeditionPotions[i];
        }
      }
      selectedPotion = null;

      potionDescription.gameObject.SetActive(false);
      battleGroupPanel.SelectPotion(selectedPotion);
    }

    private void Update() {
      if (selectedPotion != null && selectedPotion.potionSpec == null) {
        SelectOption(null);
      }

      foreach (ExpeditionBattlePotionButton potionButton in potionButtons) {
        potionButton.UpdateButton(selectedPotion);
      }
    }

    public void SelectOption(ExpeditionPotion expeditionPotion) {
      // Selecting the already-selected potion toggles it off. A null, empty, locked or spec-less
      // potion also clears the selection. The result is then pushed to the description and the
      // battle panel.
      this.selectedPotion = (expeditionPotion == null || expeditionPotion.potionSpec == null || expeditionPotion.potionSpec == Hub.potionSpecs.empty || expeditionPotion.locked || expeditionPotion == selectedPotion) ? null : expeditionPotion;

      potionDescription.Show(selectedPotion != null, selectedPotion);


      battleGroupPanel.SelectPotion(selectedPotion);
    }

    public bool CanPotionBeUsed(ExpeditionPotion expeditionPotion) {
      return battleGroupPanel.CanPotionBeUsed(expeditionPotion);
    }

    /// <summary>
    /// Gamepad focus returns to the selected potion's button before the selection is cleared.
    /// </summary>
    public void CancelPotion() {
      if (selectedPotion != null) {
        for (int i = 0; i < potionButtons.Count; i++) {
          if (potionButtons[i].expeditionPotion == selectedPotion) {
            potionButtons[i].SetGamepadImmediate();
          }
        }
      }
      SelectOption(null);
    }
  }
}
