/*
 * Wins the dark region by having a strong golem finish its almost destroyed dark reactor. The test
 * then checks the victory panel, the saved completion and ending postcard flags, and the switch to
 * the Ending scene, which must raise no exceptions.
 */
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class VictoryTests : Scene
    {
        [Fact]
        public void DestroyingTheDarkReactorWinsTheRegionSavesItAndGoesToTheEnding()
        {
            SceneManager.LoadNow("Level_dark");
            Wait(5f);
            var hub = LevelHub.Instance;
            hub.cavesLogic.UnlockCaves(true, true);
            Press("Cave_Boss");
            Wait(3f);

            // A sturdy golem at the door of a dark reactor on its last hit points.
            var boss = hub.cavesLogic.selectedCave;
            var reactor = boss.data.darkReactor;
            // The golem spawns 0.5 to the right of the reactor, and its 1000 health keeps it alive
            // for the whole fight.
            var golem = hub.unitsLogic.SpawnUnit(boss, hub.unitSpecs.golem0, hub.elementalTypeSpecs.forest, (Vector2)reactor.transform.position + new Vector2(0.5f, 0f));
            golem.data.health = 1000f;
            reactor.health = 1f;
            Wait(1f);
            // One second in, gameStarted is already false while the victory panel is still hidden;
            // it appears within the next 10 s.
            Assert.False(hub.State.gameStarted);
            Assert.False(hub.uiLogic.activeCanvas.victoryPanel.gameObject.activeSelf);

            Wait(10f);
            Assert.True(hub.uiLogic.activeCanvas.victoryPanel.gameObject.activeSelf);
            var save = SaveManager.Instance.GetSaveData();
            Assert.True(save.GetBool(Scenes.RegionSpecs().dark.completedSpec));
            Assert.True(save.GetBool(GlobalHub.Instance.SaveSpecs.postcard_ending));

            var errors = new List<Exception>();
            // Exceptions raised during the scene change are collected in a list, and the hook is
            // cleared again before asserting.
            EngineLoop.onException = errors.Add;
            Press("VictoryContinue");
            Wait(5f);
            EngineLoop.onException = null;
            Assert.Equal("Ending", SceneManager.GetActiveScene().name);
            Assert.Empty(errors);
            Assert.Equal(Scenes.RegionSpecs().dark, StateManager.Instance.clearedRegionSpec);
        }
    }
}
