/*
 * Asset for one reactor fuel. It sets the resource its containers take, how long a delivered unit
 * burns, and the cannon stats read by Reactor and ReactorBullet, plus the label, icon and sounds.
 */
namespace Game {
    
    using UnityEngine;

    [CreateAssetMenu(fileName = "ReactorSpec", menuName = "Spec/Level/Structures/Reactors/Single")]
    public class ReactorSpec : BaseSpec {
        
        [Header("Spec")] 
        public ResourceSpec resourceSpec = null;
        public UpgradeSpec upgradeSpec = null;
        
        [Header("UI")]
        public Translation labelTran = null;
        public Translation descriptionTran = null;
        public Sprite icon = null;
        
        [Header("Values")]
        public float consumeTime = 0f;

        [Header("Bullets")] 
        public ElementalTypeSpec bullet_elementalTypeSpec = null;
        public float bullet_speed = 0;
        public float bullet_damage = 0;
        public float bullet_rechargeTime = 0;
        /// <summary>
        /// Measured in tiles; Reactor and ReactorBullet multiply it by the tile width.
        /// </summary>
        public float bullet_range = 0;
        public float bullet_burnTime = 0;
        public float bullet_frostTime = 0;
        public float bullet_knockback = 0;
        public float bullet_darkTime = 0;
        public GameObject bulletPrefab = null;

        [Header("Audio")] 
        public BaseAudioElement shootAudio = null;
        public BaseAudioElement hitAudio = null;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        /// <summary>
        /// Adds a line for each nonzero stat among range, recharge time and damage, in that order,
        /// each starting with a newline. A zero stat is left out, so a spec with all three at zero
        /// yields empty text before cleaning.
        /// </summary>
        public string GetDescription() {
            string text = "";
            if (bullet_range != 0) {
                text = text + "\n" + Hub.configText.stats_rangeTran.GetText() + ": " + bullet_range;
            }
            if (bullet_rechargeTime != 0) {
                text = text + "\n" + Hub.configText.stats_rechargeTimeTran.GetText() + ": " + bullet_rechargeTime;
            }
            if (bullet_damage != 0) {
                text = text + "\n" + Hub.configText.stats_powerTran.GetText() + ": " + bullet_damage;
            }
            return BaseUtility.CleanString(text);
        }
    }
}
