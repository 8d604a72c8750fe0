/*
 * One-on-one duel inside an expedition between a friendly unit and an enemy whose weapon is picked
 * at random from the expedition spec. Init resets the flags and leaves the duel paused;
 * SetFriendlyUnit supplies the player's side and StartDuel unpauses it. Pause and speed live in
 * the shared level state, and each change re-applies the speed to the duel's particles. While
 * running, the duel stays paused whenever a potion is selected.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    public class ExpeditionDuel : MonoBehaviour
    {
        private LevelHub Hub => LevelHub.Instance;

        public GameObject duelParticles;

        [HideInInspector]
        public bool usingPotion;
        [HideInInspector]
        public bool duelStarted;
        [HideInInspector]
        public bool duelEnded;
        [HideInInspector]
        public ExpeditionPotion selectedPotion;
        [HideInInspector]
        public ExpeditionDuelGroupPanel duelGroupPanel;
        [HideInInspector]
        public float attackTime;

        [SerializeField]
        private ExpeditionDuelUnit friendlyUnit;
        [SerializeField]
        private ExpeditionDuelUnit enemyUnit;

        /// <summary>
        /// Must run before StartDuel; it leaves the duel paused so nothing moves while units are
        /// being set up.
        /// </summary>
        public void Init(ExpeditionDuelGroupPanel duelGroupPanel, ExpeditionSpec expeditionSpec)
        {
            this.duelGroupPanel = duelGroupPanel;
            duelStarted = false;
            duelEnded = false;
            PauseDuel(true);
            SetEnemyUnit(expeditionSpec);
        }

        private void SetEnemyUnit(ExpeditionSpec expeditionSpec)
        {
            // The enemy gets the empty armor spec, so only its weapon shapes it.
            WeaponSpec unitWeaponSpec = expeditionSpec.enemyDuelWeaponSpecs.GetRandomElement();
            ExpeditionUnitData expeditionUnitData = new ExpeditionUnitData(false, Hub.armorSpecs.empty, unitWeaponSpec);
            enemyUnit.Init(this, expeditionUnitData);
        }

        public void SetFriendlyUnit(ExpeditionUnitData unitData)
        {
            friendlyUnit.Init(this, unitData);
        }

        /// <summary>
        /// The factor is stored in shared level state, so it persists beyond this duel object; the
        /// particles are re-timed straight away.
        /// </summary>
        public void ChangeSpeed(float speed)
        {
            Hub.State.duelSpeedFactor = speed;

            SetAnimationsSpeed();
        }

        public void PauseDuel(bool pause)
        {
            Hub.State.duelPaused = pause;

            SetAnimationsSpeed();
        }

        private void SetAnimationsSpeed()
        {
            Hub.particlesLogic.SetParticleSpeed(gameObject, true, Hub.DuelSpeedFactor);
        }

        /// <summary>
        /// Each frame the pause follows the potion selection: choosing a potion freezes the duel,
        /// and it resumes when the selection is cleared.
        /// </summary>
        private void Update()
        {
            if (duelStarted && !duelEnded)
            {
                PauseDuel(selectedPotion != null);

                int code = 0;
                if (code > 0)
                {
                    duelEnded = true;

                    StartCoroutine("EndDuel", code == 1);
                }
            }
        }

        /// <summary>
        /// Always allows the start.
        /// </summary>
        public bool CanStartDuel()
        {
            return true;
        }

        /// <summary>
        /// Runs only once per Init, since duelStarted is reset only there. A stored speed factor of
        /// zero is replaced by 1 before unpausing.
        /// </summary>
        public void StartDuel()
        {
            if (!duelStarted && CanStartDuel())
            {
                duelStarted = true;

                if (Hub.levelLogic.state.duelSpeedFactor == 0)
                {
                    ChangeSpeed(1.0f);
                }
                PauseDuel(false);
            }
        }

        /// <summary>
        /// Waits in real time, so neither Time.timeScale nor the duel speed stretches the delay
        /// before the panel is told the result.
        /// </summary>
        private IEnumerator EndDuel(bool victory)
        {
            // Wait some time to let the last attack be finished
            yield return new WaitForSecondsRealtime(1.0f);

            duelGroupPanel.EndDuel(victory);
        }
    }
}
