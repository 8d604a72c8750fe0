/*
 * Drives the expedition setup screen. Init reads limits from the level config and the player's
 * stock, then fills the worker slots, the supply and tool counters and the potion slots.
 * UpdatePanel then runs every frame to refresh the size buttons, the start button state and the
 * error line. The first size choice reveals the right-hand group. SelectStart creates a map for
 * the chosen size, moves the counted supply and tools into it, charges them from the player's
 * resources and hands over workers and potions. It then clears the slots without returning their
 * items to stock.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ExpeditionStartGroupPanel : MonoBehaviour
    {

        #region Private

        /// <summary>
        /// Shortcut to the shared level singleton, which provides config, specs, state and logic
        /// services to every method here.
        /// </summary>
        private LevelHub Hub => LevelHub.Instance;

        /// <summary>
        /// Only meaningful once sizeSelected is true; Init resets it to SHORT and sets sizeSelected
        /// to false.
        /// </summary>
        private ExpeditionSize expeditionSize;
        private bool sizeSelected;

        #endregion

        #region Serialized

        [SerializeField]
        private ExpeditionPanel expeditionPanel = default;
        [SerializeField]
        private Image backImage1 = default;
        [SerializeField]
        private Image backImage2 = default;

        [Header("Sides")]
        [SerializeField]
        private GameObject rightGroup = default;

        [Header("Size")]
        [SerializeField]
        private TextMeshProUGUI contextText = default;
        [SerializeField]
        private ExpeditionStartSizeButton shortButton = default;
        [SerializeField]
        private ExpeditionStartSizeButton mediumButton = default;
        [SerializeField]
        private ExpeditionStartSizeButton longButton = default;
        [SerializeField]
        private TextMeshProUGUI completedText = default;

        [Header("Counters")]
        [SerializeField]
        private ExpeditionStartInventoryCounter supplyCounter = default;
        [SerializeField]
        private ExpeditionStartInventoryCounter toolsCounter = default;

        [Header("Potions")]
        public ExpeditionStartPotionSlots potionSlots;

        [Header("Workers")]
        public ExpeditionStartWorkerSlots workerSlots;

        [Header("Start Button")]
        [SerializeField] 
        private TextMeshProUGUI errorText = default;
        [SerializeField]
        private InputListener startButtonListener = default;
        #endregion

        #region Public

        public void Init()
        {
            // Does nothing unless the panel has an expedition with a spec, so slots and counters
            // keep their previous state.
            Expedition expeditionPointData = expeditionPanel.expedition;
            if (expeditionPointData != null && expeditionPointData.expeditionSpec != null)
            {
                ExpeditionSpec expeditionSpec = expeditionPointData.expeditionSpec;

                sizeSelected = false;
                rightGroup.SetActive(false);
                expeditionSize = ExpeditionSize.SHORT;

                // Worker slot count and minimum come from config, and availability comes from the
                // current number of field workers; tools are given a minimum of zero.
                workerSlots.Init(Hub.configLevel.expeditionParams.workers.Get(), Hub.workersLogic.fieldWorkers.Count, Hub.configLevel.expeditionParams.minimunWorkers);
                supplyCounter.Init(Hub.configLevel.expeditionParams.supply.Get(), GetAvailable(Hub.resourceSpecs.supply), Hub.configLevel.expeditionParams.minimunSupply);
                toolsCounter.Init(Hub.configLevel.expeditionParams.tools.Get(), GetAvailable(Hub.resourceSpecs.tool), 0);
                potionSlots.Init(Hub.configLevel.expeditionParams.potions.Get());
                
                backImage1.sprite = expeditionSpec.backImage1;
                backImage2.sprite = expeditionSpec.backImage2;
                contextText.text = expeditionSpec.contextTextTran.GetText();
                completedText.text = Hub.textLogic.FillHelpText(Hub.configText.expedition_alreayReceivedPriceTran.GetText());

                UpdatePanel();
            
                // Gamepad focus lands on the first size not yet completed, falling back to long
                // when short and medium are both done.
                if (!expeditionPanel.expedition.shortCompleted)
                    shortButton.SetGamepadImmediate();
                
                else if (!expeditionPanel.expedition.mediumCompleted)
                    mediumButton.SetGamepadImmediate();
                
                else
                    longButton.SetGamepadImmediate();
            }
        }

        #endregion

        #region Unity

        private void Update()
        {
            UpdatePanel();
        }

        #endregion

        #region Selected Panel

        public void UpdatePanel()
        {
            Expedition expeditionPointData = expeditionPanel.expedition;
            if (expeditionPointData != null && expeditionPointData.expeditionSpec != null)
            {
                // Start stays interactable only while both workers and supply meet their minimums.
                startButtonListener.SetInteractable(CanSelectStart());

                shortButton.Show(sizeSelected && expeditionSize == ExpeditionSize.SHORT, expeditionPanel.expedition.shortCompleted, false);
                // Each size stays locked until the previous size is completed; short is never
                // locked.
                mediumButton.Show(sizeSelected && expeditionSize == ExpeditionSize.MEDIUM, expeditionPanel.expedition.mediumCompleted, !expeditionPanel.expedition.shortCompleted);
                longButton.Show(sizeSelected && expeditionSize == ExpeditionSize.LONG, expeditionPanel.expedition.longCompleted, !expeditionPanel.expedition.mediumCompleted);
                // The already-received note shows only when the selected size was completed
                // before.
                completedText.gameObject.SetActive(sizeSelected && 
                    ((expeditionSize == ExpeditionSize.SHORT && expeditionPanel.expedition.shortCompleted) ||
                     (expeditionSize == ExpeditionSize.MEDIUM && expeditionPanel.expedition.mediumCompleted) ||
                     (expeditionSize == ExpeditionSize.LONG && expeditionPanel.expedition.longCompleted)));


                // A supply shortfall is reported ahead of a worker shortfall; the empty string
                // clears the message when both are met.
                errorText.text = !supplyCounter.HasRequired() ? Hub.configText.expedition_needMoreSupplyTran.GetText() :
                    !workerSlots.HasRequired() ? Hub.configText.expedition_needMoreWorkersTran.GetText() : "";
            }
        }

        private int GetAvailable(ResourceSpec resourceSpec)
        {
            // Returns the quantity currently held in the level state's resource set.
            return Hub.State.resourceSet.GetQuantity(resourceSpec);
        }

        #endregion

        #region Size

        /// <summary>
        /// Called by the size buttons. The right group transitions in only on the first selection;
        /// later calls just switch the size.
        /// </summary>
        public void SelectSize(ExpeditionSize size)
        {
            expeditionSize = size;
            if (!sizeSelected)
            {
                sizeSelected = true;
                rightGroup.TransitionIn(false, true);
            }

            // Moves gamepad focus to the start button once a size is chosen.
            startButtonListener.SetGamepadImmediate();

            UpdatePanel();
        }
        #endregion

        #region Start

        private bool CanSelectStart()
        {
            return workerSlots.HasRequired() && supplyCounter.HasRequired();
        }

        public void SelectStart()
        {
            if (CanSelectStart())
            {
                // After this call, the checks below skip charging and handing over items when the
                // panel's map or its data is null.
                expeditionPanel.CreateMap(expeditionSize);

                if (expeditionPanel.map != null && expeditionPanel.map.data != null)
                {
                    ExpeditionMapData map = expeditionPanel.map.data;
                    map.resources = new ResourceSet();
                    // The counter values become the map's starting resources and are then
                    // subtracted from the player's stock in one call.
                    map.resources.Add(Hub.resourceSpecs.supply, supplyCounter.current);
                    map.resources.Add(Hub.resourceSpecs.tool, toolsCounter.current);

                    Hub.resourceLogic.SubstractCostResources(map.resources);

                    map.AddWorkers(workerSlots.GetWorkers());
                    map.AddPotions(potionSlots.GetPotions());

                    expeditionPanel.ChooseNewDestination();

                    expeditionPanel.UpdatePanel();
                    // false keeps the slotted potions, armor and weapons out of stock, because
                    // they were subtracted when the slots filled and now travel with the map.
                    ClearInventory(false);
                }
            }
        }
        #endregion

        #region Clear
        /// <summary>
        /// true puts slotted items back into the player's resources; false just empties the slots.
        /// </summary>
        public void ClearInventory(bool returnBack)
        {
            potionSlots.ClearPotionSlots(returnBack);
            workerSlots.ClearWorkerSlots(returnBack);
        }
        #endregion
    }
}
