/*
 * Game-level subclass of BaseSaveManager that adds no members of its own.
 */
namespace Game
{
	using UnityEngine;

	public class SaveManager : BaseSaveManager
    {
    }
}
