// The scenes the code loads, built in code as the scene files and their prefabs would hold them.
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using static Host.Wiring;

namespace Host
{
    public static partial class Scenes
    {
        public static readonly string[] RegionNames = { "forest", "ice", "desert", "lava", "dark" };

        public static void Register()
        {
            SceneManager.RegisterScene("MainMenu", MainMenu);
            // No script of src/ belongs to these; they hold the GlobalHub that the persistent managers read every frame.
            foreach (var name in new[] { "Loading", "Intro", "Ending", "Credits" })
                SceneManager.RegisterScene(name, () => Global<InputLogic_MainMenu>(out _, out _));
            foreach (var region in RegionNames) SceneManager.RegisterScene("Level_" + region, Level);
        }

        // The assets every scene shares, made once as the project's asset files are.
        public static SaveSpecs SaveSpecs()
        {
            var specs = Asset<SaveSpecs>("saveSpecs");
            Set(specs.settings_musicVolume, "defaultValue", 0.5f);
            Set(specs.settings_soundVolume, "defaultValue", 0.5f);
            return specs;
        }

        // The input config: the cursors' textures and plain values for tooltips and the gamepad's cursor and snapping
        // (seconds; the move speeds in seconds to cross the screen's height; the limit distance in screen heights; the angle in degrees).
        public static ConfigInput ConfigInput()
        {
            var config = Asset<ConfigInput>("configInput");
            var cursors = Asset<MouseCursorSpecs>("configInput.mouseCursors");
            foreach (var spec in new[] { cursors.pointer, cursors.interact, cursors.build, cursors.demolish, cursors.potion })
                spec.cursor ??= new Texture2D { name = spec.name.Substring(spec.name.LastIndexOf('.') + 1) };
            config.mouseCursorSpecs = cursors;
            config.tooltipsPointerMoveMax = 10f;
            config.tooltipsHoverTime = config.gamepad_tooltipsHoverTime = 0.2f;
            config.gamepad_cursor_moveSpeed = 1.5f;
            config.gamepad_cursor_moveOverListenerSpeed = 3f;
            config.gamepad_cursor_autoSnapTime = 0.5f;
            config.gamepad_cursor_moveFirstWaitTime = config.gamepad_snapping_moveFirstWaitTime = 0.4f;
            config.gamepad_cursor_moveConsecutiveWaitTime = config.gamepad_snapping_moveConsecutiveWaitTime = 0.15f;
            config.gamepad_snapping_deadZone = 0.5f;
            config.gamepad_snapping_limitDistance = 1f;
            config.gamepad_snapping_allowedAngle = 60f;
            config.gamepad_snapping_perpendicularFactor = config.gamepad_snapping_paralelFactor = 1f;
            return config;
        }

        public static RegionSpecs RegionSpecs()
        {
            var specs = Asset<RegionSpecs>("regionSpecs");
            var save = SaveSpecs();
            RegionSpec previous = null;
            for (int i = 0; i < RegionNames.Length; i++)
            {
                var spec = (RegionSpec)typeof(RegionSpecs).GetField(RegionNames[i]).GetValue(specs);
                spec.sceneName = "Level_" + RegionNames[i];
                spec.requiredRegionSpec = previous;
                if (previous != null) previous.nextRegion = spec;
                spec.regionFlag = (RegionFlags)(1 << i);
                spec.completedSpec = (BaseSaveBoolSpec)typeof(SaveSpecs).GetField("levelCompleted_" + (i + 1)).GetValue(save);
                for (int p = 1; p <= 3; p++)
                    Set(spec, "postcardSpec_" + p, typeof(SaveSpecs).GetField($"postacard_{i + 1}_{p}").GetValue(save));
                previous = spec;
            }
            return specs;
        }

        public static AchievementSpecs AchievementSpecs()
        {
            var specs = Asset<AchievementSpecs>("achievementSpecs");
            var save = SaveSpecs();
            var progress = new Dictionary<string, BaseSaveBoolSpec> {
                { "welcome", save.progress_welcome }, { "light_beacon", save.progress_lightBeacon }, { "open_door", save.progress_openDoor },
                { "shoot_cannon", save.progress_shootCannon }, { "equip_rune", save.progress_equipRune },
                { "complete_expedition", save.progress_completeExpedition }, { "send_golem", save.progress_sendGolem } };
            // A region's achievements take its enter and completed flags and its caves and expeditions flags of any difficulty (easy is saved with each);
            // a difficulty's take that flag of every region.
            var regions = RegionSpecs();
            foreach (var spec in specs.GetList())
            {
                string name = spec.Id.Substring(spec.Id.IndexOf('.') + 1);
                spec.steamId = name;
                if (spec.required.Count > 0) continue;
                var parts = name.Split('_');
                var region = Named<RegionSpec>(regions, parts[0]);
                if (progress.TryGetValue(name, out var flag)) spec.required.Add(flag);
                else if (region != null) spec.required.Add(parts[1] == "enter" ? region.progress_enterRegion : parts[1] == "clear" ? region.completedSpec : Named<BaseSaveBoolSpec>(region, $"progress_{parts[1]}_easy"));
                else spec.required.AddRange(regions.GetList().Select(r => Named<BaseSaveBoolSpec>(r, $"progress_{parts[1]}_{parts[0]}")));
            }
            return specs;
        }

        // The GlobalHub and the input logic of a scene, with its camera, event system, canvas and cursor.
        static GameObject Global<TInput>(out TInput input, out Camera cam) where TInput : BaseInputLogic
        {
            NewScene();
            var camObj = new GameObject("Main Camera") { tag = "MainCamera" };
            cam = camObj.AddComponent<Camera>();
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            var hub = new GameObject("GlobalHub").AddComponent<GlobalHub>();
            hub.configGlobal = Asset<ConfigGlobal>("configGlobal");
            hub.configInput = ConfigInput();
            // The device manager comes before the input logic, so that each frame the logic reads the device just used.
            _ = DeviceManager.Instance;
            hub.saveSpecs = SaveSpecs();
            hub.achievementSpecs = AchievementSpecs();
            Set(hub, "canvas", canvas);
            input = new GameObject("InputLogic").AddComponent<TInput>();
            Set(input, "cam", cam);
            Set(input, "eventSystem", new GameObject("EventSystem").AddComponent<EventSystem>());
            Set(input, "tooltipsPanel", Add<BaseTooltipsPanel>(canvas, "TooltipsPanel", true));
            // The gamepad's cursor starts in the middle of the screen.
            var cursor = Add<BaseGamepadCursorVisual>(canvas, "GamepadCursor", true);
            cursor.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            cursor.gameObject.AddComponent<BaseTransitionUI>();
            Fill(cursor);
            Set(input, "gamepadCursorVisual", cursor);
            foreach (var flag in new[] { "allowUIGamepadCursor", "allowUIGamepadSnapping", "allowWorldGamepadCursor", "allowWorldGamepadSnapping" }) Set(input, flag, true);
            hub.inputLogic = input;
            Fill(hub);
            return canvas;
        }

        static void MainMenu()
        {
            var canvas = Global<InputLogic_MainMenu>(out var input, out var cam);
            var hub = new GameObject("MainMenuHub").AddComponent<MainMenuHub>();
            hub.configMainMenu = Asset<ConfigMainMenu>("configMainMenu");
            hub.postcardSpecs = PostcardSpecs();
            hub.regionSpec = RegionSpecs();
            hub.cam = cam;
            hub.cameraLogic = cam.gameObject.AddComponent<MainMenuCameraLogic>();
            Set(hub.cameraLogic, "cam", cam);
            var logic = new GameObject("MainMenuLogic").AddComponent<MainMenuLogic>();
            hub.mainMenuLogic = logic;
            Set(logic, "canvas", canvas.GetComponent<Canvas>());
            logic.tooltipsPanel = GlobalHub.FindFirstObjectByType<BaseTooltipsPanel>();

            MenuPanels(canvas, logic, hub);
            Fill(logic);
            Fill(hub.cameraLogic);
        }
    }
}
