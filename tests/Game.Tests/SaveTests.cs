/*
 * Writes the music volume and language through the live save data, then has a newly constructed
 * BaseSaveData read both back, so the values must come through the stored file.
 */
using Xunit;

namespace Game.Tests
{
    public class SaveTests : Scene
    {
        [Fact]
        public void SettingsAreWrittenToDiskAndReadBackByAFreshLoad()
        {
            var specs = GlobalHub.Instance.SaveSpecs;
            var data = SaveManager.Instance.GetSaveData();
            data.SetFloat(specs.settings_musicVolume, 0.25f);
            data.SetString(specs.settings_language, "DE");
            data.SaveToDisk();

            var fresh = new BaseSaveData();
            Assert.Equal(0.25f, fresh.GetFloat(specs.settings_musicVolume));
            Assert.Equal("DE", fresh.GetString(specs.settings_language));
        }
    }
}
