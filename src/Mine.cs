/*
 * Resource container for a mine tile. Init runs the base setup. If a mine resource is assigned, it
 * sets sprites from the region config, records whether the cave's spec lists this mine, and if so
 * places the starting amount. UpdateMine shows the mine only when a resource is assigned, the cave
 * has that mine and level 1 of its upgrade is unlocked.
 */
using UnityEngine;


namespace Game
{
    public class Mine : ResourceContainer, IBaseTooltipFiller
    {
        public ResourceSpec mineResourceSpec;

        [SerializeField] private SpriteRenderer topImage;
        [SerializeField] private SpriteRenderer backImage;

        private bool availableOnCave;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;


        public override void Init(Cave cave)
        {
            base.Init(cave);

            if (mineResourceSpec != null)
            {
                availableOnCave = cave.caveSpec.mines.Contains(mineResourceSpec);

                topImage.sprite = Hub.configRegionPack.mineTopSprite;
                backImage.sprite = Hub.configRegionPack.mineBackSprite;

                if (availableOnCave)
                    PlaceResource(mineResourceSpec, mineResourceSpec.resourcePerMineStart);
            }
        }

        public void UpdateMine()
        {
            gameObject.SetActive(mineResourceSpec != null && IsUnlocked());
        }

        public bool IsUnlocked()
        {
            return availableOnCave && Hub.upgradesLogic.IsUpgradeUnlocked(mineResourceSpec.upgradeSpec, 1);
        }

        /// <summary>
        /// Overridden as empty, so container updates do nothing for mines.
        /// </summary>
        public override void UpdateContainer()
        {
        }

        public bool ShouldShowTooltip()
        {
            return mineResourceSpec != null;
        }

        /// <summary>
        /// The cast expects a label tooltip visual. ShouldShowTooltip allows the tooltip only when
        /// a mine resource is assigned.
        /// </summary>
        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            ((BaseTooltipVisualLabel)tooltipVisual).FillTooltip(mineResourceSpec.GetLabel());
        }
    }
}
