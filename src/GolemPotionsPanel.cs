/*
 * Runs the golem potion bar for the selected cave. Each frame it looks for a siege unit on screen
 * and refreshes every potion button for that unit's side. When no unit or no potion qualifies, it
 * hides the bar and clears the selection. Buttons report presses through SelectOption, and
 * UsePotion charges the chosen potion to its button before applying it to the sieger.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace Game
{
  public class GolemPotionsPanel : MonoBehaviour
  {
    [HideInInspector] public PotionSpec selectedPotionSpec;
    
    [SerializeField] private RectTransform potionsGroup;
    [SerializeField] private GolemPotionsDescription potionDescription;
    [SerializeField] private List<GolemPotionsButton> potionButtons;
    [SerializeField] private HorizontalLayoutGroup horizontalGroup;

    private LevelHub Hub { get { return LevelHub.Instance; } }



    public void Show(bool show)
    {
      if (show && Hub.cavesLogic.selectedCave != null && Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.golemPotions, 1))
      {
        gameObject.SetActive(true);
        SelectOption(null);
        UpdatePanel(); 
      }
      else { gameObject.SetActive(false); }
    }
    private void Update() { UpdatePanel(); }

    private void UpdatePanel()
    {
      // 0 means no visible siege unit, 1 a friendly one and 2 a hostile one; buttons get friendly
      // = true only for 1.
      int unitPresent = UnitPresent();
      if (unitPresent > 0)
      {
        bool hasPotion = false;
        foreach (GolemPotionsButton gpb in potionButtons) { if (gpb.UpdateButton(selectedPotionSpec, unitPresent == 1)) { hasPotion = true; } }

        if (hasPotion) { potionsGroup.gameObject.SetActive(true); }
        else { SelectOption(null); potionsGroup.gameObject.SetActive(false); }
      }
      else { SelectOption(null); potionsGroup.gameObject.SetActive(false); }
    }
    private void LateUpdate()
    {
      if (potionsGroup.gameObject.activeSelf)
      {
        // Sizing in LateUpdate picks up the layout group's preferred width after buttons were
        // switched on or off during Update.
        potionsGroup.sizeDelta = new Vector2(horizontalGroup.preferredWidth, potionsGroup.sizeDelta.y);
      }
    }

    private int UnitPresent()
    {
      Cave cave = Hub.cavesLogic.selectedCave;
      if (cave != null)
      {
        // The first siege unit in the list whose position is on screen decides the side, and any
        // later ones are ignored.
        foreach (Unit unit in cave.data.units)
        {
          if (unit.data.unitSpec.siege)
          {
            if (BaseUtility.WorldPosInScreen(Hub.uiLogic.cameraLogic.cam, unit.transform.position))
            {
              return unit.data.unitSpec.friendly ? 1 : 2;
            }
          }
        }
      }

      return 0;
    }

    public void SelectOption(PotionSpec potionSpec)
    {
      if (potionSpec != null)
      { selectedPotionSpec = potionSpec; potionDescription.Show(true, selectedPotionSpec); }
      else { selectedPotionSpec = null; potionDescription.Show(false, null); }
    }
    public void CancelPotion() { SelectOption(null); }
    public void UsePotion(UnitSieger sieger)
    {
      if (sieger.CanUsePotion())
      {
        foreach (GolemPotionsButton gpb in potionButtons)
        {
          // Only the first button holding the selected spec is charged.
          if (gpb.potionSpec == selectedPotionSpec) { gpb.SpendPotion(); break; }
        }

        sieger.UsePotion(selectedPotionSpec);

        SelectOption(null);
      }
    }
  }
}
