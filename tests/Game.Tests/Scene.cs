using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts the program afresh, as a player would, with its own save folder.
    public abstract class Scene : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected Scene()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
            // A fresh player: no achievements left by an earlier test.
            Steamworks.SteamUserStats.ResetAllStats(true);
            Restart();
        }

        protected void Restart()
        {
            EngineLoop.Reset();
            Host.Program.Start();
        }

        protected static LevelHub Hub => LevelHub.Instance;

        protected static void Press(string name) => Assert.True(Host.Program.Press(name), name);

        protected static void Wait(float seconds) => Host.Program.Wait(seconds);

        protected static Cave Cave(string name) => Hub.cavesLogic.caves.Single(c => c.name == name);

        // Back on the world map, then into the given cave.
        protected static void EnterFromTheMap(string cave)
        {
            Press("Map");
            Wait(3f);
            Press(cave);
            Wait(2f);
        }

        // The notifications before the given one are done, so that it shows.
        protected static void CompleteNotificationsUpTo(NotificationSpec spec)
        {
            foreach (var done in Hub.notificationSpecs.GetList().TakeWhile(s => s != spec)) Hub.State.CompleteNotification(done);
            Wait(2f);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }
    }
}
