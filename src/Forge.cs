/*
 * Runs a production building inside a cave. The ForgeSpec chosen for it sets what it makes. On
 * each UpdateStructure tick, Produce either tries to start a batch or counts down productionTime.
 * Starting a batch takes materials from input containers and one required item from the shared
 * inventory. When the countdown ends, results go to the inventory for item forges or to output
 * containers for other types. Yellow, orange and blue runes from the rune pack speed the
 * countdown, may lighten the next batch's materials and may double the output. Update redraws
 * visuals every frame from the fields Produce changes, and ChangeForge resets that state and
 * rewires containers whenever the recipe changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class Forge : Structure, IBaseTooltipFiller
    {
        [HideInInspector]
        public ForgeSpec forgeSpec;
        /// <summary>
        /// Item forges deliver straight into the shared inventory and ignore output containers; any
        /// other type needs a usable output container to start a batch and places its results
        /// there.
        /// </summary>
        public ForgeType forgeType;

        [SerializeField]
        private SpriteRenderer borderRenderer;
        [SerializeField]
        private SpriteRenderer selectableImage;
        [SerializeField]
        private SpriteRenderer produceIcon;
        [SerializeField]
        private SpriteRenderer progressImage;

        /// <summary>
        /// Visual groups indexed by level; UpdateSprite shows every entry whose index is at most
        /// the forge's level and hides the rest, skipping null entries.
        /// </summary>
        [SerializeField]
        private List<ForgeGroup> forgeLevel;
        [SerializeField]
        private GameObject workingEffect;
        [SerializeField]
        private Animator workingAnimator;
        [SerializeField]
        private GameObject boostEffect;
        [SerializeField]
        private SpriteRenderer warningRenderer;

        [HideInInspector]
        public ForgeMarker forgeMarker;
        /// <summary>
        /// True from a successful start until productionTime reaches zero; Produce uses it to
        /// choose between trying to start and counting down.
        /// </summary>
        [HideInInspector]
        public bool producing;
        /// <summary>
        /// Seconds left in the current batch, set from the first result resource's produceTime and
        /// lowered each tick by Hub.DeltaTime times the yellow-rune factor.
        /// </summary>
        [HideInInspector]
        public float productionTime;
        /// <summary>
        /// Required item taken from the inventory for the running batch, kept so ChangeForge can
        /// give it back if the recipe is switched mid-batch; cleared on delivery, so a finished
        /// batch is never refunded.
        /// </summary>
        [HideInInspector]
        public ResourceSpec holding;

        /// <summary>
        /// Outcome of the orange-rune roll made when a batch finishes; it is read by the next
        /// Consume, so the discount applies to the batch after the roll, and ChangeForge clears it.
        /// </summary>
        private bool useLess;
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        
        /// <summary>
        /// The forge starts out built and holding the empty recipe, so nothing is produced until
        /// ChangeForge assigns a real one; input stays off until Update sees its cave selected.
        /// </summary>
        public void Init(ForgeMarker forgeMarker)
        {
            base.Init(forgeMarker.cave);

            inputListener.SetInteractable(false);

            built = true;
            this.forgeMarker = forgeMarker;
            forgeSpec = Hub.forgeSpecs.empty;

            warningRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;

            UpdateSprite();
        }

        /// <summary>
        /// Production advances on this structure tick through Produce, not in the per-frame Update.
        /// </summary>
        public override void UpdateStructure()
        {
            base.UpdateStructure();

            Produce();
        }

        /// <summary>
        /// Every frame the forge accepts input only while its cave is the selected one, and all
        /// visuals are redrawn from current state.
        /// </summary>
        private void Update()
        {
            inputListener.SetInteractable(Hub.cavesLogic.selectedCave == cave);

            UpdateSprite();
        }

        /// <summary>
        /// Redraws from current state: recipe icon or the selectable placeholder, warning sign and
        /// border color from the cave's material check, level groups, working effect and boost
        /// effect.
        /// </summary>
        public override void UpdateSprite()
        {
            ShowContainers(built);

            // No recipe chosen: show the placeholder for picking one, hide the warning and use the
            // neutral border color.
            if (forgeSpec == null || forgeSpec == Hub.forgeSpecs.empty)
            {
                produceIcon.gameObject.SetActive(false);
                selectableImage.gameObject.SetActive(true);
                warningRenderer.gameObject.SetActive(false);

                borderRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;
            }
            else if (forgeSpec != Hub.forgeSpecs.empty && forgeSpec.resourceSpecs.Count > 0)
            {
                produceIcon.gameObject.SetActive(true);
                produceIcon.sprite = forgeSpec.icon;
                selectableImage.gameObject.SetActive(false);

                // Check if cave is producing all needed materials to produce.
                int numLevel = Hub.resourceLogic.IsProducingAllMaterials(forgeSpec.resourceSpecs[0], cave);

                // Show - Hide warning sign.
                warningRenderer.gameObject.SetActive(Hub.configUI.colorParams.ShowWarningSign(numLevel));

                // Set border color.
                borderRenderer.color = Hub.configUI.colorParams.GetMarkerColor(numLevel, true, true);
            }
            // Show forge by level.
            for (var i = 0; i < forgeLevel.Count; i++)
            {
                if (forgeLevel[i] != null)
                {
                    // With level 1, groups 0 and 1 are shown and group 2 onward is hidden.
                    if (i <= level)
                    {
                        forgeLevel[i].ShowForge();
                    }
                    else
                    {
                        forgeLevel[i].gameObject.SetActive(false);
                    }
                }
            }
            // Show - Hide working effect.
            if (producing)
            {
                // Checked first so an effect that is already running is left alone.
                if (!workingEffect.activeSelf)
                {
                    workingEffect.SetActive(true);
                }
                // The animator is driven only when it is assigned and its object is active in the
                // hierarchy.
                if (workingAnimator != null && workingAnimator.gameObject.activeInHierarchy)
                {
                    workingAnimator.SetBool("Active", true);
                }
            }
            else
            {
                workingEffect.SetActive(false);
                if (workingAnimator != null && workingAnimator.gameObject.activeInHierarchy)
                {
                    workingAnimator.SetBool("Active", false);
                }
            }
            // Show - Hide boosted effect.
            bool boosted = false;
            // Boosted either by this structure's own remaining boostedTime or, failing that, when
            // resourceLogic reports the recipe's result resources as boosted.
            if (boostedTime > 0)
            {
                boosted = true;
            }
            else
            {
                if (forgeSpec != null && forgeSpec.resourceSpecs.Count > 0 && Hub.resourceLogic.IsBoosted(forgeSpec.resourceSpecs))
                {
                    boosted = true;
                }
            }
            boostEffect.SetActive(boosted);
        }

        /// <summary>
        /// A forge is already marked built in Init, so this override does nothing.
        /// </summary>
        public override void Build()
        {
        }
        
        // PRODUCE

        private void Produce()
        {
            // Without a real recipe, or while unbuilt, nothing runs and producing is forced off,
            // which also stops the working effect on the next redraw.
            if (!built || forgeSpec == null || forgeSpec == Hub.forgeSpecs.empty)
            {
                producing = false;
                return;
            }

            // The countdown advances only while cave.CanBuild() holds, but the finish check below
            // runs regardless, so a batch already at zero is still delivered.
            if (producing)
            {
                // Still Producing.
                if (cave.CanBuild())
                {
                    float factor = 1.0f;

                    // Check Rune Factor.
                    RuneSpec rune = GetRunePack().GetRune(RuneType.yellow);
                    if (rune != null)
                    {
                        // Yellow rune speeds production by forge_value percent: forge_value 50
                        // gives factor 1.5, so a 10 second produceTime finishes after about 6.7
                        // seconds of Hub.DeltaTime.
                        factor = 1.0f + (rune.forge_value / 100.0f);
                    }
                    // Substract time from production.
                    productionTime -= Hub.DeltaTime * factor;

                    // Rotate progress image.
                    progressImage.transform.SetLocalRotationZ(-Hub.DeltaTime * 60f, true);
                }
                // Check if finish production.
                if (productionTime <= 0)
                {
                    // Production finish and delivered to output.
                    producing = false;

                    // Check Rune Probability.
                    useLess = false;
                    {
                        // Orange rune: with forge_value 25 there is a 25% chance that the next
                        // Consume starts its count at one, needing one fewer container per
                        // material.
                        RuneSpec rune = GetRunePack().GetRune(RuneType.orange);
                        if (rune != null)
                        {
                            if (Random.value < (rune.forge_value / 100.0f))
                            {
                                useLess = true;
                            }
                        }
                    }
                    // Check Rune Quantity.
                    int quantity = 1;
                    {
                        // Blue rune: a forge_value percent chance to deliver two of each result
                        // instead of one.
                        RuneSpec rune = GetRunePack().GetRune(RuneType.blue);
                        if (rune != null)
                        {
                            if (Random.value < (rune.forge_value / 100.0f))
                            {
                                quantity = 2;
                            }
                        }
                    }
                    // Deliver Produce.
                    if (forgeType == ForgeType.item)
                    {
                        // Add item to inventory.
                        Hub.State.resourceSet.Add(forgeSpec.resourceSpecs[0], quantity);

                        // Cleared before the possible ChangeForge below, so the consumed required
                        // item is not returned to the inventory.
                        holding = null;

                        CompleteNotification(forgeSpec.resourceSpecs[0]);

                        // Check if produce to ended.
                        if (!CanProduce(forgeSpec) || IsMaxReached(forgeSpec))
                        {
                            // Once the required item runs out or the inventory cap is met, the
                            // forge switches itself to the empty recipe, which resets state and
                            // rewires containers.
                            ChangeForge(Hub.forgeSpecs.empty);
                        }
                    }
                    else
                    {
                        // The required item stays consumed once production finishes.
                        holding = null;

                        // Deliver to output.
                        for (int q = 0; q < quantity; q++)
                        {
                            // Each repeat places one unit of every result resource; a resource
                            // with no usable output container is skipped for that repeat.
                            foreach (ResourceSpec resourceSpec in forgeSpec.resourceSpecs)
                            {
                                ResourceContainer container = GetEmptyOutput(resourceSpec);
                                if (container != null)
                                {
                                    container.PlaceResource(resourceSpec);

                                    CompleteNotification(resourceSpec);
                                }
                            }
                        }
                    }
                    // First structure.
                    cave.data.hasBuilt = true;

                    // Update queue.
                    Hub.UpdateQueue.resources = true;

                    // Play Sound.
                    Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.forge_produce, cave, transform.position);

                    // Update resource importance.
                    UpdateImportance();
                }
            }
            else
            { 
                // Check start production.
                if (CanProduce(forgeSpec) && !IsMaxReached(forgeSpec) && (forgeType == ForgeType.item || IsAnyEmptyOutput()) && Consume())
                {
                    // Reached only when the required item is in stock, the cap is not met, a
                    // usable output exists for non-item forges, and Consume has taken the
                    // materials; && evaluates Consume last, so input containers are cleared only
                    // after every other check has passed.
                    Hub.UpdateQueue.idleWorkers = true;
                    producing = true;
                    productionTime = forgeSpec.resourceSpecs[0].produceTime;

                    // The required item leaves the inventory at start and is tracked in holding
                    // until delivery or a refund from ChangeForge.
                    if (forgeSpec.required != null)
                    {
                        holding = forgeSpec.required;

                        Hub.State.resourceSet.Substract(forgeSpec.required);
                    }
                    // Update resource importance.
                    UpdateImportance();
                }
            }
        }

        /// <summary>
        /// Takes one batch of materials from the input containers, using the first result
        /// resource's material list and counting one unit per matching container. If any material
        /// falls short it returns false before anything is cleared, so a failed attempt leaves all
        /// inputs untouched; only when every material is covered are the selected containers
        /// emptied and the consume sound played.
        /// </summary>
        private bool Consume()
        {
            if (forgeSpec.resourceSpecs.Count > 0)
            {
                List<ResourceSetElement> materials = forgeSpec.resourceSpecs[0].materials.GetAll();
    
                List<ResourceContainer> selectedList = new List<ResourceContainer>();
    
                foreach (ResourceSetElement rse in materials)
                {
                    // If rune for less materials, then start with 1 required resource.
                    int quantity = useLess ? 1 : 0;

                    // With useLess, a material needing 3 is covered after 2 containers. The count
                    // is compared only after a match, so a material needing 1 still takes a
                    // container when one holds it, but no longer fails when none does.
                    foreach (ResourceContainer container in GetAllInputContainers())
                    {
                        if (container.HasResource(rse.ResourceSpec))
                        {
                            selectedList.Add(container);
    
                            quantity++;

                            if (quantity >= rse.Quantity)
                            {
                                break;
                            }
                        }
                    }
    
                    if (quantity < rse.Quantity)
                    {
                        return false;
                    }
                }

                foreach (ResourceContainer container in selectedList)
                {
                    container.ClearResource();
                }

                // Play Sound.
                Hub.audioLogic.PlaySoundOnCave(Hub.configAudio.forge_consume, cave, transform.position);

                return true;
            }
            // A recipe with no result resources never consumes, so it can never start a batch.
            return false;
        }

        /// <summary>
        /// True when at least one result resource has an output container that GetEmptyOutput would
        /// accept.
        /// </summary>
        private bool IsAnyEmptyOutput()
        {
            foreach (ResourceSpec resourceSpec in forgeSpec.resourceSpecs)
            {
                if (GetEmptyOutput(resourceSpec) != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prefers a container holding nothing; otherwise returns one holding a different resource;
        /// returns null only when every output container for this resource already holds it.
        /// </summary>
        private ResourceContainer GetEmptyOutput(ResourceSpec resourceSpec)
        {
            // Check first empty container.
            foreach (ResourceContainer container in GetOutputContainers(resourceSpec))
            {
                if (!container.HasAnyResource())
                {
                    return container;
                }
            }
            // Check containers that don't hold the same resource.
            foreach (ResourceContainer container in GetOutputContainers(resourceSpec))
            {
                if (!container.HasResource(resourceSpec))
                {
                    return container;
                }
            }
            return null;
        }

        // SET

        public void ChangeForge(ForgeSpec forgeSpec)
        {
            // Assigning the same recipe again is ignored, so a running batch is neither reset nor
            // refunded.
            if (this.forgeSpec != forgeSpec)
            {
                this.forgeSpec = forgeSpec;

                // Return holding to inventory if it was.
                if (holding != null)
                {
                    // A batch in progress is abandoned: its required item goes back to the
                    // inventory, and producing, boost time and the orange-rune roll are reset
                    // below.
                    Hub.State.resourceSet.Add(holding);
                    holding = null;
                }
                // Reset
                producing = false;
                boostedTime = 0;
                useLess = false;

                // Redraw first, then point input and output groups at the new recipe's resources,
                // then flag all workers for an update.
                UpdateSprite();
                SetMaterials();

                Hub.UpdateQueue.allWorkers = true;
            }
        }

        /// <summary>
        /// True when the recipe needs no item, or when at least one of that item is in the shared
        /// inventory.
        /// </summary>
        public bool CanProduce(ForgeSpec forgeSpec)
        {
            return forgeSpec.required == null || Hub.State.resourceSet.GetQuantity(forgeSpec.required) > 0;
        }

        /// <summary>
        /// Only item forges have a cap; a maxInInventory of 0 means no limit, and with a cap of 5
        /// an inventory already holding 5 counts as reached.
        /// </summary>
        public bool IsMaxReached(ForgeSpec forgeSpec)
        {
            if (forgeType == ForgeType.item)
            {
                foreach (ResourceSpec resourceSpec in forgeSpec.resourceSpecs)
                {
                    if (resourceSpec.maxInInventory > 0 && Hub.State.resourceSet.GetQuantity(resourceSpec) >= resourceSpec.maxInInventory)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Marks notifications complete for the produced resource; the else-if chain stops at the
        /// first branch that matches, so a call completes two notifications for golemForest and at
        /// most one otherwise.
        /// </summary>
        private void CompleteNotification(ResourceSpec resourceSpec)
        {
            var state = Hub.State;

            if (resourceSpec == Hub.resourceSpecs.golemForest)
            {
                state.CompleteNotification(Hub.notificationSpecs.forest_forgeGolems);
                state.CompleteNotification(Hub.notificationSpecs.forest_rememberExpeditions);
            }
            else if (resourceSpec == Hub.resourceSpecs.steel)
            {
                state.CompleteNotification(Hub.notificationSpecs.forest_forgeSteel);
            }

            else if (resourceSpec == Hub.resourceSpecs.water)
            {
                state.CompleteNotification(Hub.notificationSpecs.ice_forgeWater);
            }
            else if (structureSpec == Hub.structureSpecs.farmFlower)
            {
                state.CompleteNotification(Hub.notificationSpecs.ice_forgeFlowers);
            }
            else if (resourceSpec.upgradeSpec == Hub.upgradeSpecs.structurePotions_1)
            {
                state.CompleteNotification(Hub.notificationSpecs.ice_forgePotions_1);
            }
            else if (resourceSpec == Hub.resourceSpecs.golemIce)
            {
                state.CompleteNotification(Hub.notificationSpecs.ice_golemIce);
            }

            else if (resourceSpec == Hub.resourceSpecs.oil)
            {
                state.CompleteNotification(Hub.notificationSpecs.desert_forgeOil);
            }
            else if (structureSpec == Hub.structureSpecs.farmFruit)
            {
                state.CompleteNotification(Hub.notificationSpecs.desert_forgeFruits);
            }
            else if (structureSpec == Hub.structureSpecs.farmMagicDust)
            {
                state.CompleteNotification(Hub.notificationSpecs.desert_forgeMagicDust);
            }
            else if (resourceSpec.upgradeSpec == Hub.upgradeSpecs.structureSmith_1)
            {
                state.CompleteNotification(Hub.notificationSpecs.desert_forgeSmith_1);
            }
            else if (resourceSpec == Hub.resourceSpecs.golemDesert)
            {
                state.CompleteNotification(Hub.notificationSpecs.desert_golemDesert);
            }

            else if (resourceSpec == Hub.resourceSpecs.uranium)
            {
                state.CompleteNotification(Hub.notificationSpecs.lava_forgeUranium);
            }
            else if (resourceSpec == Hub.resourceSpecs.golemFire)
            {
                state.CompleteNotification(Hub.notificationSpecs.lava_golemLava);
            }
            
            else if (resourceSpec == Hub.resourceSpecs.darkCrystal)
            {
                state.CompleteNotification(Hub.notificationSpecs.dark_forgeDarkCrystal);
            }
            else if (resourceSpec == Hub.resourceSpecs.golemDark)
            {
                state.CompleteNotification(Hub.notificationSpecs.dark_golemDark);
            }
        }

        /// <summary>
        /// Points input groups at the first result's materials by index, ignoring materials beyond
        /// the number of input groups. For non-item forges, output group q gets result q and extra
        /// groups are set to null; with two results and three groups, the third is cleared. Nothing
        /// changes for the empty recipe.
        /// </summary>
        private void SetMaterials()
        {
            if (forgeSpec != null && forgeSpec != Hub.forgeSpecs.empty && forgeSpec.resourceSpecs.Count > 0)
            {
                List<ResourceSetElement> materials = forgeSpec.resourceSpecs[0].materials.GetAll();

                // Set inputs.
                for (var q = 0; q < materials.Count; q++)
                {
                    if (q < inputGroups.Count)
                    {
                        inputGroups[q].ChangeResourceSpec(materials[q].ResourceSpec);
                    }
                }
                // Set outputs.
                if (forgeType != ForgeType.item)
                {
                    for (var q = 0; q < outputGroups.Count; q++)
                    {
                        if (q < forgeSpec.resourceSpecs.Count)
                        {
                            outputGroups[q].ChangeResourceSpec(forgeSpec.resourceSpecs[q]);
                        }
                        else
                        {
                            outputGroups[q].ChangeResourceSpec(null);
                        }
                    }
                }
            }
        }

        // USE

        public override void Press()
        {
            // An unbuilt forge opens the build panel; a built one opens the forge panel for
            // choosing a recipe.
            if (!built)
            {
                Hub.uiLogic.ShowBuildStructurePanel(this);
            }
            else
            {
                Hub.uiLogic.ShowForgePanel(this);
            }
        }

        /// <summary>
        /// Containers are assigned through SetMaterials instead, and this override does nothing.
        /// </summary>
        public override void UpdateContainers()
        {
        }

        /// <summary>
        /// Clears containers, group resources and runes, resets built and level, and frees the
        /// marker so it shows again. It then removes the forge from the cave's structures and
        /// raises the HUD, worker, resource and cave queue flags before destroying the object.
        /// </summary>
        public void DemolishForge()
        {
            ClearContainerResources();
            ClearGroupResourceSpecs();
            
            runePack.ClearRunes();

            built = false;
            level = 0;

            forgeMarker.DemolishForge();

            cave.data.structures.Remove(this);

            // Set Queue.
            Hub.UpdateQueue.HUD = true;
            Hub.UpdateQueue.allWorkers = true;
            Hub.UpdateQueue.resources = true;
            Hub.UpdateQueue.caves = true;

            Destroy(gameObject);
        }
        
        // TOOLTIP
        
        public bool ShouldShowTooltip()
        {
            // The tooltip is always allowed; FillTooltip leaves the text empty for an unbuilt
            // forge.
            return true;
        }
        
        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            // The cast assumes a label visual; any other visual type throws InvalidCastException.
            BaseTooltipVisualLabel visual = (BaseTooltipVisualLabel)tooltipVisual;

            string text = "";

            if (built)
            {
                if (forgeSpec != null && forgeSpec.resourceSpecs.Count > 0 && forgeSpec != Hub.forgeSpecs.empty)
                {
                    text = "<b>" + forgeSpec.GetLabel() + "</b>";
    
                    // Appends the filled and total counts of the first output group, for example
                    // 2/3 when two of three containers hold a result.
                    if (outputGroups.Count > 0)
                    {
                        text +=
                            " <b>" +
                            outputGroups[0].GetFilledCount() + "/" + outputGroups[0].containers.Count +
                            "</b>";
                    }
                    // Check if cave is producing all needed materials to produce.
                    int result = Hub.resourceLogic.IsProducingAllMaterials(forgeSpec.resourceSpecs[0], cave);

                    // Results 0 and 1 add a line about missing or other materials; any other value
                    // adds nothing.
                    switch (result)
                    {
                        case 0:
                            text += "\n" + Hub.configText.resource_materialsMissingTran.GetText();
                            break;
                        case 1:
                            text += "\n" + Hub.configText.resource_materialsOtherTran.GetText();
                            break;
                    }
                }
                else
                {
                    // Built, but no recipe chosen: prompt the player to pick one.
                    text = Hub.configText.marker_selectProductionTran.GetText();
                }
            }

            visual.FillTooltip(text);
        }

        // OVERRIDE

        public override bool NeedsInput()
        {
            // Reports a need for inputs only for a built, friendly forge with a real recipe.
            if (!built || !friendly || forgeSpec == null || forgeSpec == Hub.forgeSpecs.empty)
            {
                return false;
            }
            return true;
        }
    }
}
