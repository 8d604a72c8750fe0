/*
 * Runs the pause menu. Opening it hides the restart confirmation, turns the camera off on animated
 * transitions, and refreshes play time, the settings buttons and a cave description shown only in
 * developer mode or the editor. Each volume or toggle button reads its value from the save data,
 * changes it, writes it back, pushes it to the sound manager or UI logic, and redraws every button
 * from the saved values. Restart goes through a confirm panel and wipes the saved game before
 * reloading the scene, while Exit saves first and then loads the main menu.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Game {
public class PausePanel : MonoBehaviour {
    [SerializeField] private TextMeshProUGUI gameTimeText;
    [SerializeField] private TextMeshProUGUI caveNameText;
  [SerializeField] private TextMeshProUGUI musicVolumeText;
   [SerializeField] private TextMeshProUGUI soundVolumeText;
   [SerializeField] private Translation musicTran;
   [SerializeField] private Translation soundTran;
    [SerializeField] private Image confineCursorImage;
    [SerializeField] private Sprite confineCursorOnSprite;
    [SerializeField] private Sprite confineCursorOffSprite;
    [SerializeField] private Image sideScrollingImage;
    [SerializeField] private Sprite sideScrollingOnSprite;
    [SerializeField] private Sprite sideScrollingOffSprite;
    [SerializeField] private Image attackAlertImage;
    [SerializeField] private Sprite attackAlertOnSprite;
    [SerializeField] private Sprite attackAlertOffSprite;
    [SerializeField] private GameObject miniPanel;
    [SerializeField] private ConfirmPanel confirmPanel;

    private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
    private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;

    public void Show(bool show, bool immediate = false) {
        if(show) {
            // The confirm dialog is hidden on every show, so a restart prompt left open never
            // reappears with the menu.
            confirmPanel.gameObject.SetActive(false);
            if(immediate) gameObject.SetActive(true);
            else {
                gameObject.TransitionIn();
                if(Hub.uiLogic.cameraLogic.cam.enabled) Hub.uiLogic.cameraLogic.cam.enabled = false;
            }

            miniPanel.SetActive(GHub.IsMouseKeyboard);
            UpdateButtonTexts();
            gameTimeText.text = BaseUtility.SecondsToTimeString(Hub.State.gameTime, false, false, true, true, false);
            // With no selected cave the text reads World; otherwise it lists the cave spec, layout
            // spec and layout prefab names. The string is built even when the text object stays
            // hidden.
            caveNameText.text = Hub.cavesLogic.selectedCave != null 
            ? "CaveSpec: " + Hub.cavesLogic.selectedCave.caveSpec.name + "\n LayoutSpec: " + 
            Hub.cavesLogic.selectedCave.caveSpec.caveLayoutSpec.name + "\n LayoutPrefab: " + 
            Hub.cavesLogic.selectedCave.caveSpec.caveLayoutSpec.layoutPrefab.name
            : "World" ;
            caveNameText.gameObject.SetActive(GHub.configGlobal.developerMode || Application.isEditor);
        } else {
            if(immediate) gameObject.SetActive(false);
            else {
                if(!Hub.uiLogic.cameraLogic.cam.enabled) Hub.uiLogic.cameraLogic.cam.enabled = true;
                gameObject.TransitionOut();
            }
        }
    }

    public void Continue() {
        Show(false, false);
    }

    public void PressSound(int dir) {
        float v = SaveManager.Instance.GetSaveData().GetFloat(GHub.saveSpecs.settings_soundVolume);
        // Each unit of dir moves the volume by a tenth, clamped to 0 to 1. For example, 0.95 with
        // dir 1 gives 1.05, clamped to 1, and 0.05 with dir -1 gives 0.
        v = Mathf.Clamp01(v + dir * 0.1f);
        SaveManager.Instance.GetSaveData().SetFloat(GHub.saveSpecs.settings_soundVolume, v);
        // The saved value and the live volume are set together, then the labels are redrawn from
        // the save data.
        SoundManager.Instance.SetSoundVolume(v);
        UpdateButtonTexts();
    }

    public void PressMusic(int dir) {
        float v = SaveManager.Instance.GetSaveData().GetFloat(GHub.saveSpecs.settings_musicVolume);
        v = Mathf.Clamp01(v + dir * 0.1f);
        SaveManager.Instance.GetSaveData().SetFloat(GHub.saveSpecs.settings_musicVolume, v);
        SoundManager.Instance.SetMusicVolume(v);
        UpdateButtonTexts();
    }

    public void PressConfineCursor() {
        // Each toggle flips the saved flag, mirrors it onto the UI logic field and redraws the
        // sprites, so the save data and the live setting stay equal.
        bool v = !SaveManager.Instance.GetSaveData().GetBool(GHub.saveSpecs.settings_confineCursor);
        SaveManager.Instance.GetSaveData().SetBool(GHub.saveSpecs.settings_confineCursor, v);
        Hub.uiLogic.confineCursor = v;
        UpdateButtonTexts();
    }

    public void PressSideScrolling() {
        bool v = !SaveManager.Instance.GetSaveData().GetBool(GHub.SaveSpecs.settings_sideScrolling);
        SaveManager.Instance.GetSaveData().SetBool(GHub.SaveSpecs.settings_sideScrolling, v);
        Hub.uiLogic.sideScrolling = v;
        UpdateButtonTexts();
    }

    public void PressAttackAudioAlerts() {
        bool v = !SaveManager.Instance.GetSaveData().GetBool(GHub.SaveSpecs.settings_attackAudioAlerts);
        SaveManager.Instance.GetSaveData().SetBool(GHub.SaveSpecs.settings_attackAudioAlerts, v);
        Hub.uiLogic.attackAudioAlerts = v;
        UpdateButtonTexts();
    }

    private void UpdateButtonTexts() {
        // Labels and sprites are read back from the save data rather than from the UI logic
        // fields; a stored 0.6, for example, shows as 6.
        float sV = SaveManager.Instance.GetSaveData().GetFloat(GHub.SaveSpecs.settings_soundVolume);
        // Shown as 0 to 10, the nearest step.
        soundVolumeText.text = soundTran.GetText() + ": " + Mathf.RoundToInt(sV * 10);

        float mV = SaveManager.Instance.GetSaveData().GetFloat(GHub.SaveSpecs.settings_musicVolume);
        musicVolumeText.text = musicTran.GetText() + ": " + Mathf.RoundToInt(mV * 10);

        bool confineCursor = SaveManager.Instance.GetSaveData().GetBool(GHub.SaveSpecs.settings_confineCursor);
        confineCursorImage.sprite = confineCursor ? confineCursorOnSprite : confineCursorOffSprite;
    
        bool sideScrolling = SaveManager.Instance.GetSaveData().GetBool(GHub.SaveSpecs.settings_sideScrolling);
        sideScrollingImage.sprite = sideScrolling ? sideScrollingOnSprite : sideScrollingOffSprite;

        bool attackAudioAlerts = SaveManager.Instance.GetSaveData().GetBool(GHub.SaveSpecs.settings_attackAudioAlerts);
        attackAlertImage.sprite = attackAudioAlerts ? attackAlertOnSprite : attackAlertOffSprite;
    }

    public void HidePanel() {
        Show(false, false);
    }

    public void ReactToCancel() {
        // Cancel closes the restart prompt first if it is open, and only a second cancel closes
        // the menu.
        if(confirmPanel.gameObject.activeSelf) confirmPanel.Show(false);
        else Show(false, false);
    }

    public void Restart() {
        confirmPanel.Show(true);
    }

    public void RestartConfirm() {
        // The saved game is cleared before the active scene is reloaded by name, the reverse of
        // Exit, which saves before leaving.
        Hub.levelLogic.ClearGameFromDisk();
        StateManager.Instance.LoadWithLoadingScreen(SceneManager.GetActiveScene().name);
    }

    public void RestartCancel() {
        confirmPanel.Show(false);
    }

    public void Exit() {
        Hub.levelLogic.SaveGameOnDisk();
        StateManager.Instance.LoadWithLoadingScreen("MainMenu");
    }
}
}
