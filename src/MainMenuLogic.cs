/*
 * Runs the main menu scene. At start it loads the saved level state, then opens one panel
 * depending on which region was just cleared. Panel switches go through HideAll so only one of the
 * four panels shows, while frontPanel is transitioned in or out for each panel. Actions that leave
 * the menu fade everything out and run the real step one second later through Invoke. Developer
 * mode adds the F10 to F12 toggles.
 */
using Game;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;


public class MainMenuLogic : MonoBehaviour
{
    /// <summary>
    /// Filled from the saved match in Start. With nothing on disk it keeps its default, and the
    /// difficulty stays NORMAL.
    /// </summary>
    [HideInInspector] public RegionSpec savedRegionSpec;
    [HideInInspector] public RegionDifficulty savedDifficulty = RegionDifficulty.NORMAL;

    [SerializeField] Canvas canvas;

    [SerializeField] StartPanel startPanel;
    [SerializeField] GalleryPanel galleryPanel;
    [SerializeField] OptionsPanel optionsPanel;
    [SerializeField] RegionsPanel regionsPanel;
    [SerializeField] TextMeshProUGUI versionText;
    public BaseTooltipsPanel tooltipsPanel;

    [SerializeField] GameObject frontPanel;
    [SerializeField] GameObject fadePanel;
    [SerializeField] GameObject logoImage;
    [SerializeField] GameObject logoParitlcles;

    /// <summary>
    /// Carries the chosen region across the one second delay to PlayLevelInvoked.
    /// </summary>
    RegionSpec selectedRegionSpec;


    MainMenuHub Hub { get => MainMenuHub.Instance; }
    GlobalHub GHub { get => GlobalHub.Instance; }


    /// <summary>
    /// StateManager is initialised in Awake so it is ready before Start and Init read
    /// clearedRegionSpec and load scenes.
    /// </summary>
    void Awake()
    {
        StateManager.Instance.Init();
    }

    void Start()
    {
        Cursor.lockState = CursorLockMode.None;

        versionText.text = Application.version + GHub.GetDeveloperInfo();
        SoundManager.Instance.PlayMusic(Hub.configMainMenu.audio_music, false);

        // A null result means there is no saved level, so both saved fields keep their defaults.
        MatchData_Level trueState = new BaseMatchData<MatchData_Level>().LoadFromDisk();
        if (trueState != null)
        {
            savedRegionSpec = Hub.regionSpec.Get(trueState.values.regionSpecId);
            savedDifficulty = trueState.values.difficulty;
        }
        SocialManager.Instance.StartSocials();

        Init();
    }

    void Init()
    {
        // Every menu object is first switched off or reset, so only the branch below decides what
        // becomes visible. The fade panel starts active and transitions out.
        canvas.gameObject.SetActive(true);

        logoImage.SetActive(false);
        logoParitlcles.SetActive(false);
        fadePanel.SetActive(true);
        fadePanel.TransitionOut();
        frontPanel.SetActive(false);
        startPanel.gameObject.SetActive(false);
        galleryPanel.gameObject.SetActive(false);
        optionsPanel.gameObject.SetActive(false);
        regionsPanel.gameObject.SetActive(false);

        // Returning after clearing the dark region opens the gallery, any other cleared region
        // opens the regions panel, and with no cleared region the start panel shows.
        if (StateManager.Instance.clearedRegionSpec == Hub.regionSpec.dark)
        {
            ShowGalleryPanel();
        }
        else if (StateManager.Instance.clearedRegionSpec != null)
        {
            ShowRegionsPanel();
        }
        else
        {
            ShowMainMenuPanel();
        }

        // Reset after use, so a later Init with no new clear opens the start panel.
        StateManager.Instance.clearedRegionSpec = null;

        SaveManager.Instance.GetSaveData().SetBool(GHub.SaveSpecs.progress_welcome, true);

        SocialManager.Instance.CheckAchievements();
    }

    void Update()
    {
        // Developer-only toggles: F10 and F11 flip the unlock flags, and F12 hides or shows the
        // whole menu canvas.
        if (GHub.configGlobal.developerMode)
        {
            if (BaseInputWrapper.GetKeyDown(Key.F10))
            {
                GHub.ConfigGlobal.unlockAllWorlds = !GHub.ConfigGlobal.unlockAllWorlds;
            }
            if (BaseInputWrapper.GetKeyDown(Key.F11))
            {
                GHub.ConfigGlobal.unlockAllPostcards = !GHub.ConfigGlobal.unlockAllPostcards;
            }
            if (BaseInputWrapper.GetKeyDown(Key.F12))
            {
                canvas.gameObject.SetActive(!canvas.gameObject.activeSelf);
            }
        }
    }

    /// <summary>
    /// Hides only the four panels, and each caller then decides how frontPanel transitions.
    /// </summary>
    void HideAll()
    {
        startPanel.Show(false);
        galleryPanel.Show(false);
        optionsPanel.Show(false);
        regionsPanel.Show(false);
    }

    public void ShowMainMenuPanel()
    {
        HideAll();
        versionText.text = Application.version + GHub.GetDeveloperInfo();
        Hub.cameraLogic.ZoomFar();
        frontPanel.TransitionIn();
        startPanel.Show(true);
    }
    public void ShowRegionsPanel()
    {
        HideAll();
        frontPanel.TransitionOut();
        regionsPanel.Show(true);
    }
    public void ShowGalleryPanel()
    {
        HideAll();
        frontPanel.TransitionIn();
        galleryPanel.Show(true);
    }
    public void ShowOptionsPanel()
    {
        HideAll();
        frontPanel.TransitionIn();
        optionsPanel.Show(true);
    }

    public void PlayLevel(RegionSpec regionSpec)
    {
        FadeAllOut();
        selectedRegionSpec = regionSpec;
        // CancelInvoke drops any pending delayed action on this component, so if two leaving
        // actions are picked within a second, only the later one runs.
        CancelInvoke();
        // The one second delay lets FadeAllOut play before the scene load starts. ShowIntro,
        // ShowEnding, ShowCredits and ExitGame follow the same pattern.
        Invoke(nameof(PlayLevelInvoked), 1f);
    }
    void PlayLevelInvoked()
    {
        StateManager.Instance.LoadWithLoadingScreen(selectedRegionSpec.sceneName);
    }

    public void ShowIntro()
    {
        FadeAllOut();
        CancelInvoke();
        Invoke(nameof(ShowIntroInvoked), 1f);
    }
    void ShowIntroInvoked()
    {
        StateManager.Instance.LoadWithLoadingScreen("Intro");
    }
    public void ShowEnding()
    {
        FadeAllOut();
        CancelInvoke();
        Invoke(nameof(ShowEndingInvoked), 1f);
    }
    void ShowEndingInvoked()
    {
        StateManager.Instance.LoadWithLoadingScreen("Ending");
    }
    public void ShowCredits()
    {
        FadeAllOut();
        CancelInvoke();
        Invoke(nameof(ShowCreditsInvoked), 1f);
    }
    void ShowCreditsInvoked()
    {
        StateManager.Instance.LoadWithLoadingScreen("Credits");
    }

    public void ExitGame()
    {
        FadeAllOut();
        CancelInvoke();
        Invoke(nameof(ExitGameInvoked), 1f);
    }
    void ExitGameInvoked()
    {
        Application.Quit();
    }


    /// <summary>
    /// Shared by every leaving action: it hides the panels and brings in both the front panel and
    /// the fade panel.
    /// </summary>
    void FadeAllOut()
    {
        HideAll();
        frontPanel.TransitionIn();
        fadePanel.TransitionIn();
    }
}
