/*
 * Drives the room decision screen of an expedition map from the current room's spec and the map
 * state. UpdatePanel picks the slider or the plain yes button, fills images and texts for the
 * state, sets which buttons are shown and pressable, and fills the resource board. The option
 * handlers check the same rules through CanSelectYes, CanUseTool and CanBuyItem. They then buy a
 * store item, resolve the room by slider, dice roll or tool, or leave it, writing the outcome into
 * the map state and room data. Each handler ends by refreshing the parent ExpeditionPanel, which
 * re-renders this panel from the new state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ExpeditionDecisionGroupPanel : MonoBehaviour
    {
        [SerializeField] private ExpeditionPanel expeditionPanel;


        [Header("Images")]
        [SerializeField] private Image backImage1;
        [SerializeField] private Image backImage2;
        [SerializeField] private Image contextImage;

        [Header("Context")]
        [SerializeField] private TextMeshProUGUI contextText;
        [SerializeField] private ResourceBoardPanel boardPanel;

        [Header("Slider")]
        [SerializeField] private ExpeditionDesicionSlider slider;
        [SerializeField] private InputListener sliderButton;
        [SerializeField] private TextMeshProUGUI sliderButtonText;

        [Header("Option Yes")]
        [SerializeField] private InputListener originalYesButton;
        [SerializeField] private TextMeshProUGUI originalYesButtonText;
        /// <summary>
        /// Points at either the slider's button or the original yes button. UpdatePanel sets it
        /// before anything uses it, and it stays null until UpdatePanel first runs with room data.
        /// </summary>
        private InputListener optionYesButton;
        private TextMeshProUGUI optionYesButtonText;

        [Header("Option Extra")]
        [SerializeField] private InputListener optionExtraButton;
        [SerializeField] private TextMeshProUGUI optionoExtraButtonText;

        [Header("Option Extra 2")]
        [SerializeField] private InputListener optionExtra2Button;
        [SerializeField] private TextMeshProUGUI optionoExtra2ButtonText;

        [Header("Option Extra 3")]
        [SerializeField] private InputListener optionExtra3Button;
        [SerializeField] private TextMeshProUGUI optionoExtra3ButtonText;

        [Header("Option No")]
        [SerializeField] private InputListener optionNoButton;
        [SerializeField] private TextMeshProUGUI optionNoButtonText;

        [Header("Option Tool")]
        [SerializeField] private InputListener toolButton;
        [SerializeField] private TextMeshProUGUI toolButtonText;

        LevelHub Hub => LevelHub.Instance;

        /// <summary>
        /// Both accessors return null instead of throwing when no map or no current room exists,
        /// and every public entry point checks RoomData first.
        /// </summary>
        ExpeditionMapData MapData => this.expeditionPanel.map != null ? this.expeditionPanel.map.data : null;

        ExpeditionRoomData RoomData => (this.MapData != null && this.MapData.currentRoom != null) ? this.expeditionPanel.map.data.currentRoom.data : null;

        public void UpdatePanel()
        {
            if (this.RoomData != null)
            {
                var expeditionSpec = this.expeditionPanel.expedition.expeditionSpec;
                var roomSpec = this.RoomData.roomSpec;

                string contextBoardText;

                // The slider is used only while the room still waits for a decision; result and
                // end screens always use the plain button. This choice must come before the switch
                // below, because the switch writes into optionYesButtonText.
                if (this.MapData.state == ExpeditionMapState.ROOM_DECISION && roomSpec.info.hasSlider)
                {
                    this.slider.gameObject.SetActive(true);
                    this.slider.Init(roomSpec);
                    this.optionYesButton = this.sliderButton;
                    this.optionYesButtonText = this.sliderButtonText;
                    this.sliderButton.GetParent().SetActive(true);
                    this.originalYesButton.GetParent().SetActive(false);
                }
                else
                {
                    this.slider.gameObject.SetActive(false);
                    this.optionYesButton = this.originalYesButton;
                    this.optionYesButtonText = this.originalYesButtonText;
                    this.originalYesButton.GetParent().SetActive(true);
                    this.sliderButton.GetParent().SetActive(false);
                }

                this.backImage1.sprite = this.RoomData.roomSpec.values.backImage1;
                this.backImage2.sprite = this.RoomData.roomSpec.values.backImage2;

                // Set images and text
                ExpeditionBoardType contextBoardType = roomSpec.info.contextBoardType;
                // The room's context board is the default; the success and failure cases below
                // replace the board type and text with their own.
                contextBoardText = roomSpec.info.contextBoardTextTran.GetText();

                switch (this.MapData.state)
                {
                    case ExpeditionMapState.ROOM_SUCCESS:
                        this.contextImage.sprite = roomSpec.info.successImage;
                        this.contextText.text = roomSpec.info.successTextTran.GetText();
                        this.optionYesButtonText.text = roomSpec.info.continueTextTran.GetText();
                        contextBoardType = roomSpec.info.successBoardType;
                        contextBoardText = roomSpec.info.successBoardTextTran.GetText();
                        break;

                    case ExpeditionMapState.ROOM_FAILED:
                        this.contextImage.sprite = roomSpec.info.failedImage;
                        this.contextText.text = roomSpec.info.failedTextTran.GetText();
                        this.optionYesButtonText.text = roomSpec.info.continueTextTran.GetText();
                        contextBoardType = roomSpec.info.failedBoardType;
                        contextBoardText = roomSpec.info.failedBoardTextTran.GetText();
                        break;

                    case ExpeditionMapState.EXPEDITION_COMPLETED:
                        this.contextImage.sprite = roomSpec.info.contextImage;
                        this.contextText.text = roomSpec.info.contextTextTran.GetText();
                        this.optionYesButtonText.text = roomSpec.info.continueTextTran.GetText();
                        break;

                    case ExpeditionMapState.EXPEDITION_DEFEAT:
                        // A defeat with no living workers gets the no-workers image and text; any
                        // other defeat is shown as running out of supply.
                        if (this.MapData.GetAliveWorkerCount() <= 0)
                        {
                            this.contextImage.sprite = expeditionSpec.defeatNoWorkersContextImage;
                            this.contextText.text = expeditionSpec.defeatNoWorkersContextTextTran.GetText();
                        }
                        else
                        {
                            this.contextImage.sprite = expeditionSpec.defeatNoSupplyContextImage;
                            this.contextText.text = expeditionSpec.defeatNoSupplyContextTextTran.GetText();
                        }
                        this.optionYesButtonText.text = expeditionSpec.defeatButtonTextTran.GetText();
                        break;

                    default:
                        this.contextImage.sprite = roomSpec.info.contextImage;
                        this.contextText.text = roomSpec.info.contextTextTran.GetText();
                        // The default branch covers ROOM_DECISION and any other state. In a store
                        // room the yes text describes store slot 0.
                        this.optionYesButtonText.text = this.FillStoreText(roomSpec.info.optionYesTextTran.GetText(), 0);
                        break;
                }

                // Set in every state. Outside ROOM_DECISION, CanSelectYes returns true, so
                // continue and defeat buttons stay pressable.
                this.optionYesButton.SetInteractable(this.CanSelectYes(0));
                this.optionExtraButton.SetInteractable(this.CanSelectYes(1));
                this.optionExtra2Button.SetInteractable(this.CanSelectYes(2));
                this.optionExtra3Button.SetInteractable(this.CanSelectYes(3));

                if (this.MapData.state == ExpeditionMapState.ROOM_DECISION)
                {
                    if (roomSpec.info.canUseTool)
                    {
                        this.toolButton.GetParent().SetActive(true);
                        this.toolButton.SetInteractable(this.CanUseTool());

                        // Builds a one-entry cost set of toolsNeeded tools, so the label shows the
                        // tool cost formatted against the current resources.
                        ResourceSet cost = new ResourceSet();
                        cost.Set(this.Hub.resourceSpecs.tool, roomSpec.values.toolsNeeded);
                        this.toolButtonText.text = roomSpec.info.toolTextTran.GetText() + " (" + cost.GetResourceString(false, this.MapData.resources) + ")";
                    }
                    else
                    {
                        this.toolButton.GetParent().SetActive(false);
                    }

                    if (roomSpec.info.hasOptionExtra)
                    {
                        this.optionExtraButton.GetParent().SetActive(true);
                        this.optionoExtraButtonText.text = this.FillStoreText(roomSpec.info.optionExtraTextTran.GetText(), 1);
                    }
                    else
                    {
                        this.optionExtraButton.GetParent().SetActive(false);
                    }

                    if (roomSpec.info.hasOptionExtra2)
                    {
                        this.optionExtra2Button.GetParent().SetActive(true);
                        this.optionoExtra2ButtonText.text = this.FillStoreText(roomSpec.info.optionExtra2TextTran.GetText(), 2);
                    }
                    else
                    {
                        this.optionExtra2Button.GetParent().SetActive(false);
                    }

                    if (roomSpec.info.hasOptionExtra3)
                    {
                        this.optionExtra3Button.GetParent().SetActive(true);
                        this.optionoExtra3ButtonText.text = this.FillStoreText(roomSpec.info.optionExtra3TextTran.GetText(), 3);
                    }
                    else
                    {
                        this.optionExtra3Button.GetParent().SetActive(false);
                    }

                    if (roomSpec.info.hasOptionNo)
                    {
                        this.optionNoButton.GetParent().SetActive(true);
                        this.optionNoButtonText.text = roomSpec.info.optionNoTextTran.GetText();
                    }
                    else
                    {
                        this.optionNoButton.GetParent().SetActive(false);
                    }
                }
                else
                {
                    this.optionExtraButton.GetParent().SetActive(false);
                    this.optionExtra2Button.GetParent().SetActive(false);
                    this.optionExtra3Button.GetParent().SetActive(false);
                    this.optionNoButton.GetParent().SetActive(false);
                    this.toolButton.GetParent().SetActive(false);
                }

                switch (contextBoardType)
                {
                    case ExpeditionBoardType.PRICE: this.SetBoardPanel(contextBoardText, this.RoomData.priceReceived); break;
                    case ExpeditionBoardType.REWARD: this.SetBoardPanel(contextBoardText, this.RoomData.rewardReceived); break;
                    case ExpeditionBoardType.PENALTY: this.SetBoardPanel(contextBoardText, this.RoomData.penaltyReceived); break;

                    // The end board lists every resource whose spec is not kept after the
                    // expedition, with the quantity the map holds now.
                    case ExpeditionBoardType.END:
                        ResourceSet endSet = new ResourceSet();
                        foreach (ResourceSetElement resourceSet in this.MapData.resources.GetAll())
                        {
                            if (!resourceSet.ResourceSpec.keepAfterExpedition)
                            {
                                endSet.Add(resourceSet.ResourceSpec, resourceSet.Quantity);
                            }
                        }
                        this.SetBoardPanel(contextBoardText, endSet); break;

                    default: this.boardPanel.gameObject.SetActive(false); break;
                }
            }
        }

        /// <summary>
        /// Hides the board when the set is empty, so rooms without a price, reward or penalty show
        /// no empty board.
        /// </summary>
        private void SetBoardPanel(string boardText, ResourceSet boardSet)
        {
            if (boardSet.HasSomething())
            {
                this.boardPanel.gameObject.SetActive(true);
                this.boardPanel.SetResources(boardText, boardSet);
            }
            else
            {
                this.boardPanel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// In store rooms, fills {v0} with item n and {v1} with its price. A missing or bought slot
        /// gives the sold-out text instead. With one store item, n = 1 fails the Count &gt; 1 check
        /// and returns sold out. Other room types get the text back unchanged.
        /// </summary>
        private string FillStoreText(string s, int n)
        {
            if (this.RoomData.roomSpec.info.roomType == ExpeditionRoomType.store)
            {
                if (this.RoomData.storeItems.Count > n && this.RoomData.storeItems[n] != null)
                {
                    s = s.Replace("{v0}", this.RoomData.storeItems[n].item.GetString(false));
                    return s.Replace("{v1}", this.RoomData.storeItems[n].price.GetResourceString(false, this.MapData.resources));
                }
                else
                {
                    return Hub.configText.expedition_soldOutTran.GetText();
                }
            }
            else
            {
                return s;
            }
        }

        /// <summary>
        /// n picks the store slot. In non-store rooms and on result screens, every option index
        /// resolves the room the same way through MakeDecision.
        /// </summary>
        public void SelectOptionYes(int n)
        {
            if (this.RoomData == null || !this.CanSelectYes(n))
                return;

            if (this.MapData.state == ExpeditionMapState.ROOM_DECISION && this.MapData.currentRoom.data.roomSpec.info.roomType == ExpeditionRoomType.store)
            {
                this.BuyItem(n);
            }
            else
            {
                this.MakeDecision(false);
            }
        }

        /// <summary>
        /// Leaves the room without resolving it: no price, reward or penalty is applied before a
        /// new destination is chosen.
        /// </summary>
        public void SelectOptionNo()
        {
            if (this.RoomData == null)
                return;

            this.Hub.audioLogic.PlaySoundOnUI(this.RoomData.roomSpec.info.decideNoAudio);

            this.expeditionPanel.ChooseNewDestination();
            this.expeditionPanel.UpdatePanel();
        }

        /// <summary>
        /// The tools are removed before MakeDecision(true), which then counts as a success without
        /// rolling.
        /// </summary>
        public void SelectOptionTool()
        {
            if (!this.CanUseTool() || this.RoomData == null)
                return;

            this.Hub.audioLogic.PlaySoundOnUI(this.Hub.configAudio.expedition_useTool);
            this.MapData.resources.Substract(this.Hub.resourceSpecs.tool, this.RoomData.roomSpec.values.toolsNeeded);
            this.MakeDecision(true);
        }

        #region deep
        /// <summary>
        /// Returns false only without room data. In a decision, a store room needs slot n to be
        /// buyable, and a room with a price needs resources that cover it. Every other case returns
        /// true.
        /// </summary>
        private bool CanSelectYes(int n)
        {
            if (this.RoomData != null)
            {
                if (this.MapData.state == ExpeditionMapState.ROOM_DECISION)
                {
                    if (this.MapData.currentRoom.data.roomSpec.info.roomType == ExpeditionRoomType.store)
                    {
                        return this.CanBuyItem(n);
                    }
                    else if (this.RoomData.priceReceived.HasSomething())
                    {
                        return this.MapData.resources.HasAvailable(this.RoomData.priceReceived);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool CanUseTool()
        {
            // Allowed when the room accepts tools and the map holds at least toolsNeeded tools;
            // holding exactly toolsNeeded passes.
            return this.RoomData != null && this.RoomData.roomSpec.info.canUseTool && !(this.MapData.resources.GetQuantity(this.Hub.resourceSpecs.tool) < this.RoomData.roomSpec.values.toolsNeeded);
        }

        private bool CanBuyItem(int n)
        {
            return this.RoomData.storeItems.Count > n && this.RoomData.storeItems[n] != null && this.MapData.resources.HasAvailable(this.RoomData.storeItems[n].price);
        }

        /// <summary>
        /// Dispatches on map state. Completed or defeated expeditions open the summary, and a
        /// pending decision is resolved. Any other state, such as a shown success or failure, moves
        /// on to choosing the next destination.
        /// </summary>
        private void MakeDecision(bool withTool)
        {
            if (this.RoomData == null)
                return;

            this.Hub.audioLogic.PlaySoundOnUI(this.RoomData.roomSpec.info.decideYesAudio);

            if (this.MapData.state == ExpeditionMapState.EXPEDITION_COMPLETED)
            {
                this.expeditionPanel.ShowSummaryPanel(true);
            }
            else if (this.MapData.state == ExpeditionMapState.EXPEDITION_DEFEAT)
            {
                this.expeditionPanel.ShowSummaryPanel(false);
            }
            else if (this.MapData.state == ExpeditionMapState.ROOM_DECISION)
            {
                // A tool always wins. Otherwise a slider room uses the slider position, and other
                // rooms roll Random.value against WinPercent: WinPercent 0.3 wins when the roll is
                // at most 0.3.
                if (withTool || (this.RoomData.roomSpec.info.hasSlider ? this.slider.GetResult() : Random.value <= this.RoomData.roomSpec.values.WinPercent))
                {
                    this.Hub.audioLogic.PlaySoundOnUI(this.RoomData.roomSpec.info.successAudio);

                    // On success the staked price is added to the reward as a copy, and the whole
                    // reward goes to the map resources. A price of 2 with a reward of 3 yields 5
                    // of that resource.
                    if (this.RoomData.priceReceived.HasSomething())
                    {
                        this.RoomData.rewardReceived.Add(this.RoomData.priceReceived.Copy());
                    }

                    if (this.RoomData.rewardReceived.HasSomething())
                    {
                        this.MapData.resources.Add(this.RoomData.rewardReceived);
                    }

                    // The state change is what makes the following UpdatePanel show the success
                    // screen instead of the decision.
                    this.MapData.state = ExpeditionMapState.ROOM_SUCCESS;
                }
                else
                {
                    this.Hub.audioLogic.PlaySoundOnUI(this.RoomData.roomSpec.info.failAudio);

                    // On failure the price is paid. The penalty is rebuilt from a copy of the spec
                    // penalty clamped to the resources left, then passed through GetRandom. A room
                    // without a price keeps whatever penaltyReceived already holds.
                    if (this.RoomData.priceReceived.HasSomething())
                    {
                        this.MapData.resources.Substract(this.RoomData.priceReceived);
                        this.RoomData.penaltyReceived = this.RoomData.roomSpec.values.penalty.Copy().Clamp(this.MapData.resources).GetRandom();
                    }

                    if (this.RoomData.penaltyReceived.HasSomething())
                    {
                        this.MapData.resources.Substract(this.RoomData.penaltyReceived);
                    }

                    this.MapData.state = ExpeditionMapState.ROOM_FAILED;
                }
            }
            else
            {
                this.expeditionPanel.ChooseNewDestination();
            }

            // Runs for every state that passed the null check, so the parent panel re-renders from
            // the new state.
            this.expeditionPanel.UpdatePanel();
        }

        /// <summary>
        /// Re-checks affordability, pays the price and adds the item. It then nulls the slot, so
        /// FillStoreText shows it as sold out and CanBuyItem rejects it from then on.
        /// </summary>
        private void BuyItem(int n)
        {
            if (this.CanBuyItem(n))
            {
                this.MapData.resources.Substract(this.RoomData.storeItems[n].price);
                this.MapData.resources.Add(this.RoomData.storeItems[n].item.ResourceSpec, this.RoomData.storeItems[n].item.Quantity);
                this.RoomData.storeItems[n] = null;
                this.UpdatePanel();
                this.expeditionPanel.UpdatePanel();
            }
        }
        #endregion deep
    }
}
