/*
 * Shows a cave's assault button while the cave's reactor is shown, and spawns a queued list of
 * units one at a time at the cave's siege spawn. Init binds the cave and must run before
 * UpdateMarker, which is polled to set visibility and button interactivity and to advance the
 * spawn countdown. The countdown and spawning only advance while cave.ShowReactor(false) is true.
 * StartAttack hands over the queue, and the button stays hidden while units remain or the
 * countdown is positive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game
{
    public class AssaultMarker : MonoBehaviour
    {
        //Props
        private LevelHub Hub { get { return LevelHub.Instance; } }
        [HideInInspector]
        public Cave cave;

        [SerializeField]
        private InputListener inputListener;
        [SerializeField]
        private GameObject markerButton;
        private List<AssaultQueueUnitData> unitsData;
        private float cooldown;


        //Logic
        public void Init(Cave cave)
        {
            inputListener.SetInteractable(false);
            this.cave = cave;
            cooldown = 0.0f;
        }

        public void UpdateMarker()
        {
            if (cave.ShowReactor(false))
            {
                gameObject.SetActive(true);
                if (unitsData!=null && unitsData.Count>0 || cooldown>0.0f)
                {
                    markerButton.SetActive(false);
                    inputListener.SetInteractable(false);
                    inputListener.gamepadImmediate = false;
                }
                else
                {
                    markerButton.SetActive(true);
                    inputListener.SetInteractable(Hub.cavesLogic.selectedCave == cave);
                }
                UpdateAttack();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public void StartAttack(List<AssaultQueueUnitData> unitsData)
        {
            this.unitsData = unitsData;
            // The first queued unit spawns once 0.1 has been counted down through Hub.DeltaTime.
            // The passed list is emptied in place and then dropped.
            cooldown = 0.1f;
        }

        private void UpdateAttack()
        {
            cooldown -= Hub.DeltaTime;
            if (unitsData != null && unitsData.Count>0 && cooldown <= 0.0f)
            {
                Vector2 spawnPosition = cave.data.siegeSpawn.transform.position;
                AssaultQueueUnitData unitData = unitsData[0];
                Hub.unitsLogic.SpawnUnit(cave, unitData.unitSpec, unitData.elementalType, spawnPosition);
                unitsData.Remove(unitData);
                // Each later unit follows after assault_spawnCooldown. After the last unit, this
                // cooldown keeps the button hidden until it runs out.
                cooldown = Hub.configLevel.caveParams.assault_spawnCooldown;
                if (unitsData.Count == 0)
                {
                    unitsData = null;
                }
            }
        }

        //UI
        public void Press()
        {
            if (Hub.cavesLogic.selectedCave == cave)
            {
                Hub.uiLogic.ShowAssaultPanel(this);
            }
        }

        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }
    }
}
