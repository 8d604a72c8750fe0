/*
 * Persistent state manager that holds load, cleared-region and difficulty fields. Its first Init
 * call sets the initialized flag and then initialises seven other persistent managers in a fixed
 * order. Once the flag is set, later calls skip that work.
 */
namespace Game
{
	using UnityEngine;

	public class StateManager : BaseStateManager
    {
		[HideInInspector] public bool loadFromFile = false;
		[HideInInspector] public RegionSpec clearedRegionSpec = null;
		/// <summary>
		/// DifficultyValue and DifficultyValueInt read this to pick per-tier values; it defaults to
		/// NORMAL.
		/// </summary>
		[HideInInspector] public RegionDifficulty difficulty = RegionDifficulty.NORMAL;

		public override void Init()
        {
			if (!initialized)
            {
				initialized = true;

				BasePersistentSingleton<DeveloperManager>.Instance.Init();
				BasePersistentSingleton<DeviceManager>.Instance.Init();
				BasePersistentSingleton<InputManager>.Instance.Init();
				BasePersistentSingleton<LanguageManager>.Instance.Init();
				BasePersistentSingleton<SaveManager>.Instance.Init();
				BasePersistentSingleton<SocialManager>.Instance.Init();
				BasePersistentSingleton<SoundManager>.Instance.Init();
			}
        }
	}
}
