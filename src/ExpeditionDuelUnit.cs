/*
 * One combatant in an expedition duel. Init takes the unit data, derives the visual spec from its
 * weapon and draws the initial state. Damage is reduced by defense, tints the sprite and swaps to
 * the dead sprite when health runs out. Attacks nudge the unit toward its target, launch a
 * projectile and move it back; that projectile later calls TakeDamage on the target. While a
 * potion is selected in ExpeditionDuel, each unit highlights itself if the potion applies to it,
 * and a click through MouseClick applies the potion and clears the selection.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    public class ExpeditionDuelUnit : MonoBehaviour
    {
        private LevelHub Hub => LevelHub.Instance;

        public ExpeditionDuelUnitSpec duelUnitSpec;
        public ExpeditionUnitData unitData;

        [SerializeField]
        private ExpeditionDuelUnitButton unitButton;
        [SerializeField]
        private SpriteRenderer mainSpriteRenderer;
        [SerializeField]
        private SpriteRenderer overSpriteRenderer;
        [SerializeField]
        private SpriteRenderer selectableSpriteRenderer;
        [SerializeField]
        private ExpeditionBattleHealthbar healthbar;

        private ExpeditionDuel expeditionDuel;

        /// <summary>
        /// Stats are recomputed before the health bar and sprite are drawn; calling Update directly
        /// refreshes the health bar and highlights before the first frame.
        /// </summary>
        public void Init(ExpeditionDuel expeditionDuel, ExpeditionUnitData unitData)
        {
            this.expeditionDuel = expeditionDuel;
            this.unitData = unitData;
            duelUnitSpec = unitData.weaponSpec.duelUnitSpec;

            unitData.UpdateCurrentStats();
            healthbar.Init(duelUnitSpec.friendly ? Color.green : Color.red);

            Update();
            UpdateSprite();
        }

        /// <summary>
        /// Skipped until Init has set the duel. The health bar shows current over max health, e.g.
        /// 30 / 120 = 0.25.
        /// </summary>
        private void Update()
        {
            if (expeditionDuel != null)
            {
                healthbar.Show(true, unitData.health / unitData.currentStats.health);

                // Selected potion through mousehover (selecting cuadrated on an unit before it's actually used)
                bool selectable = IsSelectable();
                selectableSpriteRenderer.gameObject.SetActive(selectable);
                overSpriteRenderer.gameObject.SetActive(unitButton.mouseInside && selectable);
            }
        }

        public bool IsAlive()
        {
            return unitData.health > 0;
        }

        /// <summary>
        /// Defense is a percentage: 20 damage against 25 defense gives 20 * (1 - 0.25) = 15. Dead
        /// units take no further damage, health can drop below zero, and the hit tint runs only if
        /// the unit survives. The sprite is refreshed in every case.
        /// </summary>
        public void TakeDamage(float damage)
        {
            if (unitData.health > 0)
            {
                float finalDamage = damage * (1 - unitData.currentStats.defense / 100f);

                healthbar.SpawnDamageText(duelUnitSpec.friendly ? Color.red : Color.white, finalDamage);
                unitData.health -= finalDamage;

                if (unitData.health > 0)
                {
                    // Animation hit (color)
                    StartCoroutine("TakeDamageCoroutine");
                }
            }

            // Sprite change
            UpdateSprite();
        }

        /// <summary>
        /// Lerps the tint from white halfway toward the hit colour and back. Speed is 0.5 / (0.25 *
        /// attackTime), so each half takes a quarter of attackTime in duel time and the flash lasts
        /// half an attack.
        /// </summary>
        private IEnumerator TakeDamageCoroutine()
        {
            float colorChange = 0.5f;
            float speed = colorChange / (expeditionDuel.attackTime * 0.25f);
            float step = 0;
            Color color = new Color(0.85f, 0.36f, 0.36f);

            while (step <= colorChange)
            {
                mainSpriteRenderer.color = Color.Lerp(Color.white, color, step);
                step += Hub.DuelDeltaTime * speed;
                yield return null;
            }

            step = colorChange;

            while (step >= 0)
            {
                mainSpriteRenderer.color = Color.Lerp(Color.white, color, step);
                step -= Hub.DuelDeltaTime * speed;
                yield return null;
            }

            mainSpriteRenderer.color = Color.white;
        }

        // The actual animation is the unit moving forth and back
        private IEnumerator DoDamageCoroutine(ExpeditionDuelUnit target, ExpeditionDuelActionSpec actionSpec)
        {
            float distance = 0.1f;
            float speed = distance / (expeditionDuel.attackTime * 0.25f);
            float step = 0;
            Vector2 startPosition = transform.position;

            // Unit forth movement
            while (step <= distance)
            {
                transform.SetPosXY(Vector2.MoveTowards(startPosition, target.transform.position, step), false);
                step += Hub.DuelDeltaTime * speed;
                yield return null;
            }

            // Spawn projectile attack
            ExpeditionDuelProjectile attackInstance = Instantiate(actionSpec.projectilePrefab, expeditionDuel.duelParticles.transform);
            attackInstance.GetComponent<ExpeditionDuelProjectile>().Init(expeditionDuel, this, target);
            step = distance;

            // Unit back movement
            while (step >= 0)
            {
                transform.SetPosXY(Vector2.MoveTowards(startPosition, target.transform.position, step), false);
                step -= Hub.DuelDeltaTime * speed;
                yield return null;
            }
        }

        /// <summary>
        /// Attack is private, so nothing shown here calls it.
        /// </summary>
        private void Attack(ExpeditionDuelUnit target, ExpeditionDuelActionSpec actionSpec)
        {
            if (target != null)
            {
                // Start coroutine that will do the projectile and animation part
                StartCoroutine(DoDamageCoroutine(target, actionSpec));
            }
        }

        /// <summary>
        /// The same sprite goes to all three renderers, so the highlight overlays match the unit's
        /// shape, whether alive or dead.
        /// </summary>
        private void UpdateSprite()
        {
            Sprite newSprite = IsAlive() ? duelUnitSpec.aliveSprite : duelUnitSpec.deadSprite;

            mainSpriteRenderer.sprite = newSprite;
            selectableSpriteRenderer.sprite = newSprite;
            overSpriteRenderer.sprite = newSprite;
        }

        /// <summary>
        /// A potion applies only to units on its own side. Health needs a living, damaged unit;
        /// stat potions need a living unit whose adjusted value differs from the potion's, so the
        /// same potion is not wasted twice; revive needs a dead unit; any other type needs a living
        /// one. Returns false once the duel has ended or the spec has been cleared.
        /// </summary>
        public bool IsSelectable()
        {
            // If there is some selected potion
            if (!expeditionDuel.duelEnded && expeditionDuel.selectedPotion != null && expeditionDuel.selectedPotion.potionSpec != null)
            {
                PotionSpec potionSpec = expeditionDuel.selectedPotion.potionSpec;

                // Affect to the allies only and also check unit alive status
                if (potionSpec.friendly == duelUnitSpec.friendly)
                {
                    switch (potionSpec.Type)
                    {
                        case PotionType.health:
                            return IsAlive() && unitData.health < unitData.currentStats.health;
                        case PotionType.speed:
                            return IsAlive() && unitData.adjustStats.speed != potionSpec.stats.speed;
                        case PotionType.power:
                            return IsAlive() && unitData.adjustStats.power != potionSpec.stats.power;
                        case PotionType.defense:
                            return IsAlive() && unitData.adjustStats.defense != potionSpec.stats.defense;
                        case PotionType.revive:
                            return !IsAlive();
                        default:
                            return IsAlive();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Health potions add a percentage of max health: max 120 with a 25 potion gives +30,
        /// clamped to 120. Revive sets health to that percentage of max. Stat potions overwrite the
        /// adjusted stat, and UpdateCurrentStats then rebuilds the current stats.
        /// </summary>
        private void UsePotion()
        {
            PotionSpec potionSpec = expeditionDuel.selectedPotion.potionSpec;
            switch (potionSpec.Type)
            {
                case PotionType.health:
                    unitData.health = Mathf.Clamp(unitData.health + (unitData.currentStats.health * potionSpec.stats.health / 100), 0, unitData.currentStats.health);
                    break;
                case PotionType.revive:
                    unitData.health = Mathf.Clamp(unitData.currentStats.health * potionSpec.stats.health / 100, 0, unitData.currentStats.health);
                    break;
                case PotionType.power:
                    unitData.adjustStats.power = potionSpec.stats.power;
                    break;
                case PotionType.defense:
                    unitData.adjustStats.defense = potionSpec.stats.defense;
                    break;
                case PotionType.speed:
                    unitData.adjustStats.speed = potionSpec.stats.speed;
                    break;
                case PotionType.damage:
                    TakeDamage(-potionSpec.stats.health);
                    break;
            }
            unitData.UpdateCurrentStats();

            // Use effect
            if (potionSpec.useEffect != null)
            {
                GameObject useEffect = Hub.particlesLogic.SpawnFollowParticle(expeditionDuel.duelParticles.transform, potionSpec.useEffect, false, transform, Vector2.zero).gameObject;
                // The use effect plays at speed 1, not at the duel speed factor.
                Hub.particlesLogic.SetParticleSpeed(useEffect, true, 1);
            }

            // Use audio
            Hub.audioLogic.PlaySoundOnUI(potionSpec.useAudio);

            // Destroy potion effect
            expeditionDuel.selectedPotion.potionSpec = null;
        }

        /// <summary>
        /// Ignores clicks unless the selected potion applies to this unit.
        /// </summary>
        public void MouseClick()
        {
            if (IsSelectable())
            {
                UsePotion();
            }
        }
    }
}
