/*
 * Fills one entry of the material sheet once at Start. The wall entry shows the configured wall
 * materials. A resource entry shows its emoji and label, plus its material cost or, when it has no
 * materials, an expedition note instead.
 */
using UnityEngine;
using TMPro;

namespace Game {
public class MaterialSheetElement : MonoBehaviour {
    [SerializeField] private bool isWall;
    [SerializeField] private ResourceSpec resourceSpec;
    [SerializeField] private TextMeshProUGUI resourceName;
    [SerializeField] private TextMeshProUGUI expeditionText;
    [SerializeField] private ResourceBoardPanel resourceBoard;

    private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

    private void Start() {
        resourceBoard.gameObject.SetActive(false);
        expeditionText.gameObject.SetActive(false);
        if(isWall) {
            resourceName.text = Hub.configText.misc_wallNameTran.GetText();
            resourceBoard.SetResources("", Hub.configLevel.tileParams.wallMaterials, null);
            resourceBoard.gameObject.SetActive(true);
        } else {
            // An entry is kept only if it has a spec, and that spec has no upgrade or has an
            // upgrade whose region flags compare at or below the current region's flag; a null
            // spec hides the entry.
            bool validElement = false;
            if(resourceSpec != null) {
                validElement = resourceSpec.upgradeSpec == null || resourceSpec.upgradeSpec.regionFlags <= Hub.configRegionPack.regionSpec.regionFlag;
            }
            
            if(validElement) {
                gameObject.SetActive(true);
                resourceName.text = Hub.textLogic.GetEmojiChar(resourceSpec.emojiName) + "  " + resourceSpec.GetLabel();
                if(resourceSpec.materials == null || !resourceSpec.materials.HasSomething()) expeditionText.gameObject.SetActive(true);
                else {
                    resourceBoard.SetResources("", resourceSpec.materials, null);
                    resourceBoard.gameObject.SetActive(true);
                }
            } else {
                gameObject.SetActive(false);
            }
        }
    }
}
}
