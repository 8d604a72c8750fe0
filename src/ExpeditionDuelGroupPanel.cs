/*
 * Runs the duel form of an expedition conflict. Init spawns the expedition's duel prefab under the
 * duel container and sets up potions, with the fight button shown. Fight or a positive speed
 * starts the duel, and speed and potion choices are forwarded to it. EndDuel writes success or
 * failure into the map state, applies the room's reward or penalty, refreshes the expedition panel
 * and destroys the duel instance.
 */
using UnityEngine;

namespace Game
{
    public class ExpeditionDuelGroupPanel : ExpeditionConflictPanel
    {
        [SerializeField] private ExpeditionPanel expeditionPanel;
        [SerializeField] private RenderTextureImage renderTextureImage;
        [SerializeField] private ExpeditionBattlePotionGroup potionGroup;
        [SerializeField] private ExpeditionDuelUnitButton duelUnitButtonFriendly;
        [SerializeField] private ExpeditionDuelUnitButton duelUnitButtonEnemy;

        [Header("Setup Group")]
        [SerializeField] private ExpeditionDuelWorkersPanel workersPanel;
        [SerializeField] private GameObject fightButton;

        [Header("Versus Group")]
        [SerializeField] private ExpeditionDuelActionGroup actionGroupFriendly;
        [SerializeField] private ExpeditionDuelActionGroup actionGroupEnemy;
        [SerializeField] private GameObject controlsGroup;

        /// <summary>
        /// Null before Init and after RemoveDuel. ChangeSpeed and SelectPotion use it without a
        /// check, so they need a live duel.
        /// </summary>
        [HideInInspector] public ExpeditionDuel expeditionDuel;

        LevelHub Hub => LevelHub.Instance;

        ExpeditionMapData MapData => this.expeditionPanel.map != null ? this.expeditionPanel.map.data : null;

        ExpeditionRoomData RoomData => (this.MapData != null && this.MapData.currentRoom != null) ? this.expeditionPanel.map.data.currentRoom.data : null;


        /// <summary>
        /// Without room data nothing is created and the duel stays null. Controls stay hidden until
        /// Fight swaps them in for the fight button.
        /// </summary>
        public void Init()
        {
            if (this.RoomData != null)
            {
                this.renderTextureImage.renderTextureCamera = Hub.uiLogic.expeditionDuelRenderCamera;

                var duelPrefab = this.expeditionPanel.expedition.expeditionSpec.duel.gameObject;
                this.expeditionDuel = Instantiate(duelPrefab, Hub.uiLogic.expeditionDuelContainer.transform).GetComponent<ExpeditionDuel>();
                this.expeditionDuel.Init(this, this.expeditionPanel.expedition.expeditionSpec);

                this.potionGroup.Init(this.MapData.expeditionPotions);

                this.fightButton.SetActive(true);
                this.controlsGroup.SetActive(false);

                Hub.uiLogic.expeditionDuelContainer.SetActive(true);
            }
        }

        public void UpdatePanel()
        {

        }

        /// <summary>
        /// Any positive speed before the duel starts begins it first; the speed is then forwarded
        /// in every case, including zero.
        /// </summary>
        public override void ChangeSpeed(float speed)
        {
            if (speed > 0 && !this.expeditionDuel.duelStarted && !this.expeditionDuel.duelEnded)
            {
                this.Fight();
            }

            this.expeditionDuel.ChangeSpeed(speed);
        }

        public override void SelectPotion(ExpeditionPotion expeditionPotion)
        {
            this.expeditionDuel.selectedPotion = expeditionPotion;
        }

        /// <summary>
        /// The duel places no limit on potions.
        /// </summary>
        public override bool CanPotionBeUsed(ExpeditionPotion potion)
        {
            return true;
        }

        /// <summary>
        /// Starting needs room data and a duel that reports it can start; only then does the fight
        /// button give way to the controls.
        /// </summary>
        public void Fight()
        {
            if (this.RoomData == null || !this.expeditionDuel.CanStartDuel())
                return;

            this.Hub.audioLogic.PlaySoundOnUI(this.RoomData.roomSpec.info.decideYesAudio);

            if (this.expeditionDuel.CanStartDuel())
            {
                this.expeditionDuel.StartDuel();

                this.fightButton.SetActive(false);
                this.controlsGroup.SetActive(true);

                this.expeditionPanel.UpdatePanel();
            }
        }

        /// <summary>
        /// Unlike a decision room, no price is settled here; only the room's stored reward or
        /// penalty is applied. The state is set before the refresh so the decision screen shows the
        /// outcome.
        /// </summary>
        public void EndDuel(bool victory)
        {
            if (this.RoomData != null)
            {

                if (victory)
                {
                    this.Hub.audioLogic.PlaySoundOnUI(this.RoomData.roomSpec.info.successAudio);

                    this.MapData.state = ExpeditionMapState.ROOM_SUCCESS;

                    if (this.RoomData.rewardReceived.HasSomething())
                    {
                        this.MapData.resources.Add(this.RoomData.rewardReceived);
                    }
                }
                else
                {
                    this.MapData.state = ExpeditionMapState.ROOM_FAILED;
                    this.Hub.audioLogic.PlaySoundOnUI(this.RoomData.roomSpec.info.failAudio);
                    if (this.RoomData.penaltyReceived.HasSomething())
                    {
                        this.MapData.resources.Substract(this.RoomData.penaltyReceived);
                    }
                }

                this.expeditionPanel.UpdatePanel();

                this.RemoveDuel();
            }
        }


        /// <summary>
        /// Works when no duel exists, and always hides the duel container.
        /// </summary>
        public void RemoveDuel()
        {
            if (this.expeditionDuel != null)
            {
                Destroy(this.expeditionDuel.gameObject);
            }

            this.expeditionDuel = null;
            Hub.uiLogic.expeditionDuelContainer.SetActive(false);
        }

    }
}
