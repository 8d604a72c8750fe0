/*
 * Holds one canvas's HUD widgets and panels as Inspector-assigned references and runs no logic of
 * its own; the Header attributes only group the fields in the Inspector.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Game {
public class CanvasLogic : MonoBehaviour {
    [Header("Misc")]
    public RectTransform wrapper;

    /// <summary>
    /// fadePanel, hudGroup, speedButtons and thirdsGuide are plain GameObject references, unlike
    /// the typed panel and button fields around them.
    /// </summary>
    [Header("HUD")]
    public ResourcePanel resourcePanel;
    public ShortcutsPanel shortcutsPanel;
    public BuildWallPanel buildWallPanel;
    public BuildStructurePanel buildStructurePanel;
    public BuildDoorPanel buildDoorPanel;
    public DemolishPanel demolishPanel;
    public RectTransform safeZoneRect;
    public GameObject fadePanel;
    public GameObject hudGroup;
    public NotificationsPanel notificationsPanel;
    public PauseButton pauseButton;
    public MapButton mapButton;
    public GameObject speedButtons;
    public OpenUpgradeButton openUpgradeButton;
    public OpenExpeditionButton openExpeditionButton;
    public OpenInventoryButton openInventoryButton;
    public BuyNewWorkerButton buyNewWorkerButton;
    public OpenHelpButton openHelpButton;
    public OpenMaterialSheetButton openMaterialButton;
    public AreaTaskPanel areaTasksPanel;
    public TurretPanel turretPanel;
    public ForgePanel forgePanel;
    public ReactorPanel reactorPanel;
    public BuildForgePanel buildForgePanel;
    public GameObject thirdsGuide;
    public GolemPotionsPanel golemPotionsPanel;

    [Header("Panels")]
    public InstructionsPanel instructionsPanel;
    public MaterialSheetPanel materialSheetPanel;
    public HelpPanel helpPanel;
    public VictoryPanel victoryPanel;
    public DemoEndPanel demoEndPanel;
    public PausePanel pausePanel;
    public UpgradePanel upgradePanel;
    public ExpeditionPanel expeditionPanel;
    public AssaultPanel assaultPanel;
    public AlertsPanel alertPanel;
    public BaseTooltipsPanel tooltipsPanel;
    public InventoryPanel inventoryPanel;

    /// <summary>
    /// Each region name has its own notification panel, separate from the general
    /// notificationsPanel under HUD; all six share the NotificationsPanel type.
    /// </summary>
    [Header("NotificationPanels")]
    public NotificationsPanel notificationsPanel_forest;
    public NotificationsPanel notificationsPanel_ice;
    public NotificationsPanel notificationsPanel_desert;
    public NotificationsPanel notificationsPanel_lava;
    public NotificationsPanel notificationsPanel_dark;
}
}
