/*
 * Runs a turn-based auto battle. Init resets the flags, pauses the battle and sets up the grid and
 * units. StartBattle saves unit positions and unpauses, but only if no team has already won.
 * Update then adds up battle time and, every turnTotalTime plus 0.1 seconds, resets unit positions
 * and lets the next unit act. Pause and speed are kept in the LevelHub state, and each change to
 * them also rescales this object's particles. When a team wins, the potion selection is cleared
 * and the panel gets the result after one real-time second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {
    public class ExpeditionBattle : MonoBehaviour {
        public ExpeditionBattleGrid battleGrid;
        public ExpeditionBattleUnits battleUnits;
        public GameObject battleParticles;

        [HideInInspector] public bool usingPotion = false;
        [HideInInspector] public bool battleStarted = false;
        [HideInInspector] public bool battleEnded = false;
        [HideInInspector] public ExpeditionPotion selectedPotion;
        [HideInInspector] public float turnTotalTime = 0;
        [HideInInspector] public bool allowDiagonals = false;
        [HideInInspector] public ExpeditionBattleGroupPanel battleGroupPanel;

        /// <summary>
        /// Seconds of battle time since the last turn. A turn fires once this reaches turnTotalTime
        /// + 0.1, which is 0.4 with the Init value of 0.3.
        /// </summary>
        float nextTurnTime = 0;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Init(ExpeditionBattleGroupPanel battleGroupPanel, RenderTextureImage renderTextureImage, List<ExpeditionUnitData> workers, ExpeditionSpec expeditionSpec) {
            this.battleGroupPanel = battleGroupPanel;

            allowDiagonals = true;

            battleStarted = false;
            battleEnded = false;

            // Keeps the battle paused while units are being placed. StartBattle lifts the pause.
            PauseBattle(true);

            turnTotalTime = 0.3f;
            nextTurnTime = 0;

            battleGrid.Init(renderTextureImage);
            battleUnits.Init(renderTextureImage, workers, expeditionSpec);
        }

        public void ChangeSpeed(float speed) {
            Hub.State.battleSpeedFactor = speed;
            SetAnimationsSpeed();
        }

        public void PauseBattle(bool pause) {
            Hub.State.battlePaused = pause;
            SetAnimationsSpeed();
        }


        void SetAnimationsSpeed() {
            Hub.particlesLogic.SetParticleSpeed(gameObject, true, Hub.BattleSpeedFactor);
        }

        private void Update() {
            if (battleStarted && !battleEnded) {
                // Runs every frame, so the battle stays paused while a potion is selected and
                // resumes as soon as it is cleared.
                PauseBattle(selectedPotion != null);

                nextTurnTime += Hub.BattleDeltaTime;

                if (nextTurnTime >= (turnTotalTime + 0.1f)) {
                    battleUnits.ResetPositons();

                    nextTurnTime = 0;
                    ExpeditionBattleUnit nextUnit = battleUnits.GetNextTurnUnit();
                    if (nextUnit != null) {
                        nextUnit.ExecuteTurn();
                    }
                }

                // A result of 0 means no team has won yet. Team 1 winning counts as victory for
                // EndBattle.
                int winnerTeam = battleUnits.AnyTeamWon();
                if (winnerTeam > 0) {
                    // Setting battleEnded first stops Update from running this block again, so
                    // EndBattle starts only once.
                    battleEnded = true;
                    battleGroupPanel.SelectPotion(null);
                    StartCoroutine(EndBattle(winnerTeam == 1));
                }
            }
        }

        public bool CanStartBattle() {
            int winnerTeam = battleUnits.AnyTeamWon();
            return winnerTeam == 0;
        }

        public void StartBattle() {
            if (!battleStarted && CanStartBattle()) {
                battleUnits.SavePositions();

                battleStarted = true;
                if (Hub.levelLogic.state.battleSpeedFactor == 0) {
                    ChangeSpeed(1);
                }
                PauseBattle(false);
            }
        }

        IEnumerator EndBattle(bool victory) {
            // A realtime wait ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(1);
            battleGroupPanel.EndBattle(victory);
        }
    }
}
