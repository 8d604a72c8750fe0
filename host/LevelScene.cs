// The level scene: not built yet.
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        static void Level() => Debug.LogError($"Scene '{SceneManager.GetActiveScene().name}' is not built yet");

        public static void ShowLevel(StringBuilder sb) { }
    }
}
