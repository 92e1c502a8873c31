using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

/// <summary>
/// Owns scene switching, startup order and quit-time saving. Views are switched by sliding their
/// roots off screen, not by deactivating them.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static Camera perspectiveCamera;

    // 100 jewel complete panel
    public HidablePanel tutorialEndPanel;

    // back button or start button
    bool isGameStarted = false;

    // device touch process block
    bool touchBlockTimeOver = false;

    // quit panel
    public HidablePanel exitPanel;

    // Sound Effect
    public AudioClip sfx_SceneChange;

    Animator masterAnimator;

    public CurrentSceneView currentSceneView;

    // UI space
    public RectTransform WalkingUIs;
    public RectTransform WalkingCameraSpaces;
    public Transform WalkingWorlds;
    public RectTransform EvolutionUIs;
    public Transform EvolutionWorlds;
    public RectTransform RunningUIs;
    public Transform RunningWorlds;

    /// <summary>
    /// Hidden views sit 1000 units to the left. Running uses twice this (-2000) so it never
    /// overlaps a hidden walking or evolution view.
    /// </summary>
    const int shiftAmount = -1000;

    private GameManager()
    {
    }

    void Awake()
    {
        instance = this;
        // The child must be named "PerspectiveCamera" or startup fails here.
        perspectiveCamera = transform.Find("PerspectiveCamera").GetComponent<Camera>();

        // Runs in Awake so formulas are ready before any Start or Init uses them.
        FormulaDerivator.AwakeInit();
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        masterAnimator = GetComponent<Animator>();

        // 0. Data initialize
        PlayerData.LoadAll();
        // Player data is loaded first so later systems read saved values.
        AdSystem.Init();

        // 3. Next, start animation
        SetActiveEvolution(false);
        SetActiveRunningStep(false);

        currentSceneView = CurrentSceneView.WalkingView;

        SoundManager.instance.PlayBgm();

        // Blocks the start tap until the opening animation has run.
        StartCoroutine(TouchBlockRoutine());
    }

    IEnumerator TouchBlockRoutine()
    {
        touchBlockTimeOver = false;

        // enough running time for smooth game start animation
        yield return new WaitForSeconds(1.8f);

        touchBlockTimeOver = true;
    }

    void OnApplicationQuit()
    {
        // ** Game End State
        // Write all of save routine at Component's OnApplicationQuit() function
        WalkingSystem.instance.OnGameQuit();
        MainUISystem.instance.OnGameQuit();
        WalkingStarManager.instance.OnGameQuit();
        SkillSystem.instance.OnGameQuit();
        AttendanceSystem.OnGameQuit();
        PlayerData.SaveTotal();
    }

    // start button
    public void OnClickIntroBg()
    {
        // double entrance protection
        if (isGameStarted == false && touchBlockTimeOver == true)
        {
            // Set before anything else so a second tap during init cannot start the game twice.
            isGameStarted = true;

            // 1. First, plays intro animation
            masterAnimator.Play("Intro");

            // 2. Second, Initialize each systems used in game
            LanguageManager.instance.Init();
            AttendanceSystem.OnGameStart();
            WalkingSystem.instance.Init();
            WalkingStarManager.instance.Init();
            WalkingBgManager.instance.SetPetBg();
            MainUISystem.instance.Init();
            SkillSystem.instance.Init();
            ItemManager.instance.Init();
            EvolutionSystem.instance.Init();
            TutorialManager.instance.Init();

            // give free 100 jewels
            if (TutorialManager.Get100Jewels == true)
            {
                tutorialEndPanel.Show();
                // Stored as 0 so the reward is not granted again on the next launch.
                PlayerPrefs.SetInt("100jewel", 0);
                TutorialManager.Get100Jewels = false;
            }

            // only android platform activates
            if (Application.platform == RuntimePlatform.Android)
                StartCoroutine(AndroidBackButton());
        }
    }

    // Android device only
    IEnumerator AndroidBackButton()
    {
        // Polls Escape every frame for the rest of the session; the coroutine never ends.
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                switch (currentSceneView)
                {
                    case CurrentSceneView.WalkingView:
                        exitPanel.Show();
                        break;
                    case CurrentSceneView.EvolutionView:
                        OnClickReturnToMain();
                        break;
                    case CurrentSceneView.RealView:
                        RealStepManager.instance.OnClickEndRealStep();
                        break;
                    // Back does nothing in the running view.
                    case CurrentSceneView.RunningView:
                        break;
                }
            }

            yield return null;
        }
    }

    public void OnClickExitYes()
    {
        Application.Quit();
    }

    // star image on top - left
    public void OnClickMainStar()
    {
        // The "GoToEvolution" animation is expected to call GotoEvolutionScene; the view state
        // changes there, not here.
        masterAnimator.Play("GoToEvolution", 0, 0);

        SoundManager.instance.PlayLowFrequencyFx(sfx_SceneChange);
    }

    public void OnClickReturnToMain()
    {
        masterAnimator.Play("GoToWalking", 0, 0);

        SoundManager.instance.PlayLowFrequencyFx(sfx_SceneChange);

        // Set at once, before the "GoToWalking" animation finishes.
        currentSceneView = CurrentSceneView.WalkingView;
    }

    public void GotoEvolutionScene()
    {
        SetActiveWalking(false);
        SetActiveEvolution(true);

        currentSceneView = CurrentSceneView.EvolutionView;

        // When come to this scene, current planet is faded in.
        EvolutionSystem.instance.OnChangeToEvolutionScene();

        SoundManager.instance.PlayBgm();
    }

    // come from evolution scene
    public void GotoWalkingScene()
    {
        SetActiveWalking(true);
        SetActiveEvolution(false);

        // if player's tier of star is higher than before, pet festival is activated and pool count is initialized
        WalkingStarManager.instance.CheckNewTierStar();

        // if pool count of maybe available waiting seed is waiting excess, force to make seed.
        WalkingSystem.instance.FragmentFullCheck();

        SoundManager.instance.PlayBgm();

        // give free 100 jewels
        if (TutorialManager.Get100Jewels == true)
        {
            tutorialEndPanel.Show();
            PlayerPrefs.SetInt("100jewel", 0);
            TutorialManager.Get100Jewels = false;
        }
    }

    public void StartRunningStep()
    {
        currentSceneView = CurrentSceneView.RunningView;

        SetActiveWalking(false);
        SetActiveRunningStep(true);

        RunningSystem.instance.Init();

        SoundManager.instance.PlayBgm();
    }

    public void EndRunningStep()
    {
        currentSceneView = CurrentSceneView.WalkingView;

        SetActiveWalking(true);
        SetActiveRunningStep(false);

        SoundManager.instance.PlayBgm();
    }

    /*
     * This project use 2d, 3d shader at same time. So two camera's aspect ratio are different,
     * 2d ui and sprite shifts slightly.
     * So, real viewing area manage to set same space and put all content in that space.
     * and content space can uses original {0, 0} coordination without direct pixel coordination writing.
     * this prevents using magic numbers, makes codes more reusable.
     * but it uses workaround style programming unlike generic perspective camera's practices.
    */
    void SetActiveWalking(bool active)
    {
        if (active == true)
        {
            WalkingUIs.anchoredPosition = Vector2.zero;
            WalkingCameraSpaces.anchoredPosition = Vector2.zero;
            WalkingWorlds.localPosition = Vector3.zero;
        }
        else
        {
            // Moving left by shiftAmount takes the view out of the shared camera space while
            // keeping its layout.
            WalkingUIs.anchoredPosition = new Vector2(shiftAmount, 0);
            WalkingCameraSpaces.anchoredPosition = new Vector2(shiftAmount, 0);
            WalkingWorlds.localPosition = new Vector3(shiftAmount, 0, 0);
        }
    }

    void SetActiveEvolution(bool active)
    {
        if (active == true)
        {
            EvolutionUIs.anchoredPosition = Vector2.zero;
            EvolutionWorlds.localPosition = Vector3.zero;
        }
        else
        {
            EvolutionUIs.anchoredPosition = new Vector2(shiftAmount, 0);
            EvolutionWorlds.localPosition = new Vector3(shiftAmount, 0, 0);
        }
    }

    void SetActiveRunningStep(bool active)
    {
        if (active == true)
        {
            RunningUIs.anchoredPosition = Vector2.zero;
            RunningWorlds.localPosition = Vector3.zero;
        }
        else
        {
            // -2000, so it stays apart from the other hidden views at -1000.
            RunningUIs.anchoredPosition = new Vector2(shiftAmount * 2, 0);
            RunningWorlds.localPosition = new Vector3(shiftAmount * 2, 0, 0);
        }
    }

}
