/*
 * Shows or hides a sieger's elemental resistance marker. Init picks an icon sprite from the unit's
 * element, tints the line with the element's damage color and stretches it to the resistance share
 * distance. Show then toggles the object using the flags Init recorded, so Init must run first.
 */
using UnityEngine;
namespace Game
{
    public class UnitResistanceArea : MonoBehaviour
    {
        [SerializeField] SpriteRenderer iconRenderer;
        [SerializeField] SpriteRenderer lineRenderer;
        [SerializeField] Sprite iceSprite;
        [SerializeField] Sprite stoneSprite;
        [SerializeField] Sprite fireSprite;
        [SerializeField] Sprite darkSprite;
        private LevelHub Hub => LevelHub.Instance;
        /// <summary>
        /// Set false only for forest units. Show also rechecks the unit itself, so a null or dead
        /// unit stays hidden even while this is true.
        /// </summary>
        private bool canShow;
        private UnitSieger unitSieger;
        public void Init(UnitSieger unitSieger)
        {
            this.unitSieger = unitSieger;
            this.canShow = true;
            if (unitSieger != null && !unitSieger.data.dead)
            {
                // An element that matches none of these branches keeps whatever sprite the
                // renderer already had.
                if(unitSieger.data.elementalTypeSpec == Hub.elementalTypeSpecs.forest)
                {
                    this.canShow = false;
                }
                else if (unitSieger.data.elementalTypeSpec == Hub.elementalTypeSpecs.ice)
                {
                    this.iconRenderer.sprite = iceSprite;
                }
                else if (unitSieger.data.elementalTypeSpec == Hub.elementalTypeSpecs.stone)
                {
                    this.iconRenderer.sprite = stoneSprite;
                }
                else if (unitSieger.data.elementalTypeSpec == Hub.elementalTypeSpecs.fire)
                {
                    this.iconRenderer.sprite = fireSprite;
                }
                else if (unitSieger.data.elementalTypeSpec == Hub.elementalTypeSpecs.dark)
                {
                    this.iconRenderer.sprite = darkSprite;
                }
                lineRenderer.color = unitSieger.data.elementalTypeSpec.damageColor;
                // The width covers the share distance on both sides, multiplied by tile size and
                // divided by tile scale. For example, distance 3, tileSize.x 1 and TileScale.x 2
                // give 2*3*1/2 = 3.
                lineRenderer.transform.SetLocalScaleX(2 * Hub.configLevel.caveParams.elementalType_resistanceShareDistance * Hub.configLevel.distanceParams.tileSize.x / Hub.configLevel.distanceParams.TileScale.x);
            }
        }
        public void Show(bool show)
        {
            gameObject.SetActive(show && canShow && unitSieger != null && !unitSieger.data.dead);
        }
    }
}
