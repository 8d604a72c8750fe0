/*
 * Shows one area's marker in a cave and turns presses on it into task changes. Init stores the
 * area and must run before Update, UpdateMarker or Press, since they all read it. Update runs
 * every frame: the marker takes input only while its cave is the selected one, and the boost
 * effect follows the area's boost state. UpdateMarker places the marker and switches between the
 * empty look and the task look, colored by a production state. Press either toggles the task
 * through auto-build or opens the task panel, and the tooltip methods describe the current task.
 */
using TMPro;
using UnityEngine;

namespace Game
{
    public class AreaMarker : MonoBehaviour, IBaseTooltipFiller
    {
        [SerializeField] private SpriteRenderer borderRenderer = null;
        [SerializeField] private SpriteRenderer taskSpriteRenderer = null;
        [SerializeField] private SpriteRenderer selectableRenderer = null;
        [SerializeField] private InputListener inputListener = null;
        [SerializeField] private GameObject boostEffect = null;
        [SerializeField] private SpriteRenderer warningRenderer = null;

        private Area area = null;

        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        public void Init(Area area)
        {
            this.area = area;
            inputListener.SetInteractable(false);
            // The warning sign's tint is set once here; UpdateMarker only shows or hides it
            // afterwards.
            warningRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;
        }

        private void Update()
        {
            // This is checked again every frame, so the marker follows cave selection without any
            // other call.
            inputListener.SetInteractable(Hub.cavesLogic.selectedCave == area.cave);
            // The effect shows while the area has boost time left or while its task's resource is
            // boosted; with no task, null is passed as the resource.
            boostEffect.SetActive(area.boostedTime > 0f || Hub.resourceLogic.IsBoosted(area != null && area.task != null ? area.task.resourceSpec : null));
        }

        public void UpdateMarker()
        {
            transform.SetPosXY(area.centerPos);

            // A null task and the empty spec both count as having no task.
            if (area.task == null || area.task == Hub.areaTaskSpecs.empty)
            {
                selectableRenderer.gameObject.SetActive(true);
                taskSpriteRenderer.gameObject.SetActive(false);
                warningRenderer.gameObject.SetActive(false);
                borderRenderer.color = Hub.configUI.colorParams.borderProducingNotColor;
            }
            else
            {
                selectableRenderer.gameObject.SetActive(false);
                taskSpriteRenderer.gameObject.SetActive(true);
                taskSpriteRenderer.sprite = area.task.icon;

                // One production state drives both the warning sign and the border color, so the
                // two always match the same check.
                int state = Hub.resourceLogic.IsProducingAllMaterials(area.task.resourceSpec, area.cave);
                warningRenderer.gameObject.SetActive(Hub.configUI.colorParams.ShowWarningSign(state));
                borderRenderer.color = Hub.configUI.colorParams.GetMarkerColor(state, true, true);
            }
        }

        public void Press()
        {
            // Presses on markers outside the selected cave do nothing.
            if (Hub.cavesLogic.selectedCave == area.cave)
            {
                if (Hub.levelLogic.autoBuild)
                {
                    // Auto-build toggles the task: an empty area gets the next auto-build task,
                    // and any other task, null included, is reset to empty.
                    if (area.task == Hub.areaTaskSpecs.empty)
                        area.ChangeTask(NextAutoBuild());
                    else
                        area.ChangeTask(Hub.areaTaskSpecs.empty);

                    // These update flags are raised only after an auto-build change; the panel
                    // path raises none here.
                    Hub.UpdateQueue.caves = true;
                    Hub.UpdateQueue.idleWorkers = true;
                    Hub.UpdateQueue.resources = true;
                }
                else
                {
                    Hub.uiLogic.ShowAreaTaskPanel(area);
                }
            }
        }

        /// <summary>
        /// Walks a fixed priority list and returns the first task whose upgrade is unlocked at
        /// level 1 and that no area in the same cave already has. For example, if crystal and stone
        /// are in use and iron is unlocked and unused, iron is returned. If every unlocked task is
        /// taken, it falls back to crystal, even when crystal is already in use.
        /// </summary>
        private AreaTaskSpec NextAutoBuild()
        {
            // Order here is important
            foreach (var spec in new[]
            {
                Hub.areaTaskSpecs.crystal,
                Hub.areaTaskSpecs.stone,
                Hub.areaTaskSpecs.iron,
                Hub.areaTaskSpecs.wood,
                Hub.areaTaskSpecs.ammo,
                Hub.areaTaskSpecs.energy,
                Hub.areaTaskSpecs.research,
                Hub.areaTaskSpecs.part,
                Hub.areaTaskSpecs.bomb,
                Hub.areaTaskSpecs.supply,
                Hub.areaTaskSpecs.coal,
                Hub.areaTaskSpecs.tools,
                Hub.areaTaskSpecs.fertilizer,
                Hub.areaTaskSpecs.bullet,
                Hub.areaTaskSpecs.iceBomb,
                Hub.areaTaskSpecs.cannonBall,
                Hub.areaTaskSpecs.flamethrower,
                Hub.areaTaskSpecs.advancedResearch,
                Hub.areaTaskSpecs.laser
            })
            {
                if (Hub.upgradesLogic.IsUpgradeUnlocked(spec.upgradeSpec, 1))
                {
                    bool found = false;
                    foreach (var otherArea in area.cave.data.areas)
                    {
                        if (otherArea.task == spec)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        return spec;
                }
            }
            return Hub.areaTaskSpecs.crystal;
        }

        public void SetGamepadImmediate()
        {
            inputListener.SetGamepadImmediate();
        }

        public bool ShouldShowTooltip()
        {
            return area != null && area.active;
        }

        public void FillTooltip(BaseTooltipVisual tooltipVisual)
        {
            BaseTooltipVisualLabel tooltip = (BaseTooltipVisualLabel)tooltipVisual;

            string text = "";

            // The bold first line shows the resource label and the filled count out of the tile
            // count, such as "label 3/5". States other than 0 or 1 add no second line.
            if (area != null && area.task != null && area.task.resourceSpec != null && area.task != Hub.areaTaskSpecs.empty)
            {
                text = "<b>" + area.task.resourceSpec.GetLabel() + " " + area.GetFilledCount() + "/" + area.tiles.Count + "</b>";

                int state = Hub.resourceLogic.IsProducingAllMaterials(area.task.resourceSpec, area.cave);
                if (state == 0)
                    text += "\n" + Hub.configText.resource_materialsMissingTran.GetText();
                else if (state == 1)
                    text += "\n" + Hub.configText.resource_materialsOtherTran.GetText();
            }
            else
            {
                text = Hub.configText.marker_selectProductionTran.GetText();
            }

            tooltip.FillTooltip(text);
        }
    }
}
