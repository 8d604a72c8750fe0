/*
 * Offers the end-of-demo choices: replay the current scene, open the Steam page, or save the game
 * and load the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

namespace Game {
public class DemoEndPanel : MonoBehaviour {
    private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

    public void Show(bool show) {
        if(show) gameObject.TransitionIn();
        else gameObject.TransitionOut();
    }

    public void PlayAgain() {
        StateManager.Instance.LoadWithLoadingScreen(SceneManager.GetActiveScene().name);
    }

    public void Wishlist() {
        BaseUtilityAdvanced.OpenSteamURL(true);
    }

    public void Exit() {
        // Saving runs before the main menu load is requested.
        Hub.levelLogic.SaveGameOnDisk();
        StateManager.Instance.LoadWithLoadingScreen("MainMenu");
    }
}
}
