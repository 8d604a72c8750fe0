using System.Linq;
using Host;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The first cave of the forest level (host/LevelCaves.cs), x to the right and y up from the
    // bottom row: portal at (4,2), beacon at (7,6), a metal wall at (6,3), stone at (7,2) and (8,2),
    // crystal along (2..5,4), rock all round.
    public class TileTests : Scene
    {
        static Cave Cave => Hub.cavesLogic.firstCave;
        static Tile At(int x, int y) => Cave.data.caveTiles[x, y];

        static void StartLevel()
        {
            SceneManager.LoadNow("Level_forest");
            for (int i = 0; i < 20 && !Hub.State.gameStarted; i++) Wait(0.5f);
        }

        // A tap on the tile as the camera passes it on: a double tap confirms the panel at once.
        static void PressTile(int x, int y, bool doublePress = false)
        {
            var guide = At(x, y).GetComponentInChildren<LayerGuide>();
            Assert.True(guide != null, $"({x},{y}) shows no guide");
            guide.Press(doublePress);
            Wait(0.2f);
        }

        [Fact]
        public void ConfirmingTheBuildWallPanelQueuesThePathForTheWorkers()
        {
            StartLevel();
            // Below the tile beside the beacon, two free tiles reach down to the metal wall.
            PressTile(6, 6);
            Assert.True(Hub.uiLogic.activeCanvas.buildWallPanel.gameObject.activeInHierarchy);
            Press("WallConfirm");

            var path = new[] { At(6, 6), At(6, 5), At(6, 4) };
            Assert.All(path, t => Assert.True(t.data.type == TileType.wall && t.data.buildWall));
            Assert.Equal(path.OrderBy(t => t.data.pos.y), Hub.cavesLogic.tilesWithConstruction.OrderBy(t => t.data.pos.y));
            Assert.Equal(TileType.empty, At(5, 6).data.type);
            Assert.False(Hub.uiLogic.activeCanvas.buildWallPanel.gameObject.activeInHierarchy);
        }

        [Fact]
        public void WallsFromThePortalToTheBeaconLightItOnlyOnceBuilt()
        {
            StartLevel();
            // (6,2) runs left to the portal, (6,6) down to the metal wall: one line of walls.
            PressTile(6, 2);
            Press("WallConfirm");
            PressTile(6, 6);
            Press("WallConfirm");
            Wait(0.5f);
            Assert.True(At(5, 2).data.buildWall);
            Assert.False(At(5, 2).data.isConnectedToLight);
            Assert.False(Cave.data.beaconTile.data.isConnectedToLight);

            // The workers of the first entry build the line.
            Press("Cave_1");
            for (int i = 0; i < 60 && Hub.cavesLogic.tilesWithConstruction.Count > 0; i++) Wait(1f);
            Wait(0.5f);
            Assert.All(new[] { At(5, 2), At(6, 2), At(6, 4), At(6, 5), At(6, 6) }, t => Assert.True(t.data.isConnectedToLight));
            Assert.True(Cave.data.hasBeaconFilled);
        }

        [Fact]
        public void ARingOfWallsClosesAnAreaThatWaitsForItsWalls()
        {
            StartLevel();
            // Round (7,4), with the metal wall at (6,3) as one corner; each double tap builds one tile.
            foreach (var (x, y) in new[] { (6, 4), (6, 5), (7, 5), (7, 3), (8, 3), (8, 4), (8, 5) })
                PressTile(x, y, true);
            Wait(0.2f);

            var area = Assert.Single(Cave.data.areas);
            Assert.Equal(new[] { At(7, 4) }, area.tiles);
            Assert.Same(area, At(7, 4).data.belongsToArea);
            Assert.False(area.producing);
        }

        [Fact]
        public void ALineOfWallsUnderTheMetalWalledRoomClosesItsThreeTiles()
        {
            StartLevel();
            // (5,7) runs left to the metal wall at (0,7), under the room's metal walls.
            PressTile(5, 7);
            Press("WallConfirm");

            var area = Assert.Single(Cave.data.areas);
            Assert.Equal(new[] { At(2, 8), At(3, 8), At(4, 8) }, area.tiles.OrderBy(t => t.data.pos.x));
        }
    }
}
