// The level scene (one serves every region, each with its own region pack): the GlobalHub and level input, the LevelHub with its configs, specs and logics, the camera, the world map with its caves and expedition, the render views of expeditions and the canvas.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Game;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using static Host.Wiring;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the level scene in a fixed order: global canvas, input and camera, then the
        /// LevelHub and its logics, region assets, camera logic, map, expedition views and last the
        /// canvas. Fill(hub) runs only after every hub field set here, uiLogic and mapLogic
        /// included, has been assigned.
        /// </summary>
        static void Level()
        {
            // The region is the scene name minus its first six characters, the length of "Level_":
            // Level_North gives North. The prefix itself is not checked, and a name shorter than
            // six characters makes Substring throw.
            string region = SceneManager.GetActiveScene().name.Substring("Level_".Length);
            var levelPrefabs = Prefabs();
            // Global returns the canvas and hands back the level input logic and the main camera.
            // The margins, the camera logic and the parallax below all use them.
            var canvas = Global<InputLogic_Level>(out var input, out var cam);
            // Both gamepad cursor margins are children of the canvas. Each is placed at a fixed
            // position before it is handed to the input logic under its field name.
            var topRight = Child(canvas, "GamepadMarginTopRight", true).transform;
            topRight.position = new Vector3(1820f, 980f, 0f);
            Set(input, "gamepadCursorMarginTopRight", topRight);
            var bottomLeft = Child(canvas, "GamepadMarginBottomLeft", true).transform;
            bottomLeft.position = new Vector3(100f, 100f, 0f);
            Set(input, "gamepadCursorMarginBottomLeft", bottomLeft);

            // All logics are components on the hub's own GameObject, each stored in the hub field
            // of its type. SideScrollLogic is added there too but is kept in no hub field.
            var hub = new GameObject("LevelHub").AddComponent<LevelHub>();
            var logics = hub.gameObject;
            hub.levelLogic = Add<LevelLogic>(logics, "LevelLogic");
            hub.textLogic = Add<TextLogic>(logics, "TextLogic");
            hub.particlesLogic = Add<ParticlesLogic>(logics, "ParticlesLogic");
            hub.alertsLogic = Add<AlertsLogic>(logics, "AlertsLogic");
            hub.audioLogic = Add<AudioLogic>(logics, "AudioLogic");
            hub.resourceLogic = Add<ResourceLogic>(logics, "ResourceLogic");
            hub.upgradesLogic = Add<UpgradesLogic>(logics, "UpgradesLogic");
            hub.cavesLogic = Add<CavesLogic>(logics, "CavesLogic");
            hub.unitsLogic = Add<UnitsLogic>(logics, "UnitsLogic");
            hub.expeditionsLogic = Add<ExpeditionsLogic>(logics, "ExpeditionsLogic");
            hub.situationsLogic = Add<SituationsLogic>(logics, "SituationsLogic");
            hub.workersLogic = Add<WorkersLogic>(logics, "WorkersLogic");
            hub.workerJobsLogic = Add<WorkerJobsLogic>(logics, "WorkerJobsLogic");
            Add<SideScrollLogic>(logics, "SideScrollLogic");
            // Region assets are set up once every logic is on the hub, using the prefabs from
            // Prefabs() and the region from the scene name.
            LevelAssets(hub, levelPrefabs, region);

            // The camera starts over the world map; its post-process volume takes the region pack's profiles.
            var cameraLogic = cam.gameObject.AddComponent<LevelCameraLogic>();
            cameraLogic.cam = cam;
            // Every kind of camera input is switched on, and the camera is bounded on both axes
            // and in zoom.
            cameraLogic.canMove = cameraLogic.canDrag = cameraLogic.canZoom = cameraLogic.canWheel = cameraLogic.canPinch = cameraLogic.canPress = cameraLogic.canDoublePress = true;
            cameraLogic.boundX = cameraLogic.boundY = cameraLogic.boundZoom = true;
            cameraLogic.doublePressTime = 0.3f;
            // The volume sits on the camera's own GameObject; ShowLevel later finds it from the
            // camera logic with GetComponentInChildren.
            Set(cameraLogic, "postProcessVolume", Add<PostProcessVolume>(cam.gameObject, "PostProcessVolume"));

            // The world map: the outer map hidden inside caves, the fog shown in transitions, the caves and the expedition.
            var mapLogic = new GameObject("Map").AddComponent<MapLogic>();
            hub.mapLogic = mapLogic;
            mapLogic.outerMap = Child(mapLogic.gameObject, "OuterMap");
            mapLogic.innerMap = Child(mapLogic.gameObject, "InnerMap");
            mapLogic.mapFog = Child(mapLogic.gameObject, "MapFog");
            mapLogic.shake = Add<MapShake>(mapLogic.gameObject, "MapShake");
            // Map fills only the inner map; the outer map and the fog are just created here.
            Map(hub, mapLogic.innerMap);
            var parallax = new GameObject("ParallaxManager").AddComponent<ParallaxManager>();
            Set(parallax, "parallaxCamera", cam);
            Fill(parallax);

            // The expeditions' map and battle are drawn by their own cameras into the panels' images.
            var ui = new GameObject("UILogic").AddComponent<UILogic>();
            hub.uiLogic = ui;
            ui.cameraLogic = cameraLogic;
            // Each expedition view gets a container and a render camera, stored in UILogic through
            // reflection; for Battle the fields are expeditionBattleContainer and
            // expeditionBattleRenderCamera. A missing field makes GetField return null and
            // SetValue throw, so UILogic must keep these names.
            foreach (var view in new[] { "Map", "Battle", "Duel" })
            {
                var container = new GameObject("Expedition" + view + "Container");
                // Map sits at x 200, Battle at 300 and Duel at 400, so no two containers share a
                // place.
                container.transform.position = new Vector3(view == "Map" ? 200f : view == "Battle" ? 300f : 400f, 0f, 0f);
                var renderCamera = Add<RenderTextureCamera>(container, "RenderCamera");
                Set(renderCamera, "cam", renderCamera.gameObject.AddComponent<Camera>());
                renderCamera.canDrag = view == "Map";
                typeof(UILogic).GetField($"expedition{view}Container").SetValue(ui, container);
                typeof(UILogic).GetField($"expedition{view}RenderCamera").SetValue(ui, renderCamera);
            }
            // The canvas becomes the UI logic's active canvas, which ShowLevel reads back to list
            // the open panels.
            ui.activeCanvas = LevelCanvas(canvas, hub, ui, region);
            Fill(hub);
            Tooltips(levelPrefabs);
        }

        // Tile_X_Y: the listener of the tile at X, Y of the selected cave (the tiles' clones share one name), shown or not: the click lands where the tile is and the game decides.
        public static BaseInputListenerAdvanced TileListener(string name)
        {
            // The name is split on underscores: Tile_3_5 gives x 3 and y 5. Null comes back for
            // any other shape, when there is no LevelHub or no selected cave, and for non-numbers
            // or coordinates outside the cave's tile grid.
            var parts = name.Split('_');
            if (parts.Length != 3 || parts[0] != "Tile" || !LevelHub.HasInstace() || LevelHub.Instance.cavesLogic.selectedCave == null) return null;
            var tiles = LevelHub.Instance.cavesLogic.selectedCave.data.caveTiles;
            if (!int.TryParse(parts[1], out int x) || !int.TryParse(parts[2], out int y) || x < 0 || y < 0 || x >= tiles.GetLength(0) || y >= tiles.GetLength(1)) return null;
            // An empty tile slot gives null through ?. Otherwise the listener comes from the
            // tile's LayerGuide, which is searched among inactive children too.
            return tiles[x, y]?.GetComponentInChildren<LayerGuide>(true).GetComponent<BaseInputListenerAdvanced>();
        }

        // The level's state: game time and speed, the main camera, resources, workers with their job and action, caves with their status, open panels.
        public static void ShowLevel(StringBuilder sb)
        {
            // With no LevelHub, nothing is appended at all.
            if (!LevelHub.HasInstace()) return;
            var hub = LevelHub.Instance;
            var state = hub.State;
            sb.AppendLine($"level: time {state.gameTime:0.0}s, speed {state.speedFactor}, started {state.gameStarted}, paused {StateManager.Instance.IsPaused()}");
            var volume = hub.uiLogic.cameraLogic.GetComponentInChildren<PostProcessVolume>(true);
            // The profile name is shown only while the volume's GameObject is active; otherwise
            // the line says none.
            sb.AppendLine($"post-process: {(volume.gameObject.activeSelf ? volume.profile.name : "none")}");
            var cam = Camera.main;
            sb.AppendLine($"camera: position ({cam.transform.position.x:0.0}, {cam.transform.position.y:0.0}), size {cam.orthographicSize:0.0}");
            // The expedition's views shown, each by its own camera.
            foreach (var view in Object.FindObjectsByType<RenderTextureImage>(FindObjectsSortMode.None))
                sb.AppendLine($"view {view.name}: camera position ({view.renderTextureCamera.transform.position.x:0.0}, {view.renderTextureCamera.transform.position.y:0.0})");
            // Only resources with a positive quantity are listed; with none, the line ends after
            // the colon.
            sb.AppendLine("resources: " + string.Join(", ", state.resourceSet.GetAll().Where(e => e.Quantity > 0).Select(e => $"{Short(e.ResourceSpec)} {e.Quantity}")));
            // Field workers come first, then expedition workers. A missing job prints -, and a
            // missing cave prints nothing.
            foreach (var worker in hub.workersLogic.fieldWorkers.Concat(hub.workersLogic.expeditionWorkers))
                sb.AppendLine($"worker {worker.name}: job {(worker.data.job != null ? Short(worker.data.job) : "-")}, action {worker.data.action}, cave {worker.data.cave?.name}");
            foreach (var cave in hub.cavesLogic.caves)
                sb.AppendLine($"cave {cave.name}: {cave.data.status}{(cave.data.hasBeaconFilled ? ", beacon lit" : "")}{(hub.cavesLogic.selectedCave == cave ? ", selected" : "")}");
            // Reactor and unit lines are written only for explored caves.
            foreach (var cave in hub.cavesLogic.caves.Where(c => c.data.status == CaveStatus.EXPLORED))
            {
                // The reactor and the dark reactor are handled alike: null or unbuilt ones are
                // skipped, and the label follows the friendly flag.
                foreach (var reactor in new[] { cave.data.reactor, cave.data.darkReactor }.Where(r => r != null && r.built))
                    sb.AppendLine($"{cave.name} {(reactor.friendly ? "reactor" : "dark reactor")}: health {reactor.health:0}/{reactor.GetMaxHealth():0}");
                if (cave.data.units.Count > 0)
                    sb.AppendLine($"{cave.name} units: " + string.Join(", ", cave.data.units.Select(u => $"{Short(u.data.unitSpec)} (health {u.data.health:0})")));
            }
            foreach (var situation in hub.situationsLogic.currentSituations)
                sb.AppendLine($"situation {Short(situation.situationSpec)}{(situation.cave != null ? " in " + situation.cave.name : "")}");
            var canvas = hub.uiLogic.activeCanvas;
            // Panels come from CanvasLogic's public fields whose type is a MonoBehaviour with a
            // name ending in Panel. Unset panels and panels inactive in the hierarchy drop out,
            // and Distinct keeps one entry per name when two fields hold the same panel.
            var open = typeof(CanvasLogic).GetFields().Where(f => typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType.Name.EndsWith("Panel"))
                .Select(f => (MonoBehaviour)f.GetValue(canvas)).Where(p => p != null && p.gameObject.activeInHierarchy).Select(p => p.name).Distinct();
            sb.AppendLine("open panels: " + string.Join(", ", open));
        }
    }
}
