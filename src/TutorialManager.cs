/*
 * Runs the first-play tutorial as a small state machine whose step is persisted in PlayerPrefs
 * under "tuto". Step 0 counts background taps, step 1 waits for two seeds, and step 2 walks the
 * player through opening the main star, creating two planets and combining them, after which
 * CombineSuccess stores 3, pays the reward and destroys this object. Init must be called to pick
 * up the saved step, and it hides the skill bar and menus until the tutorial ends. A single
 * fingerRoutine slot holds the pointing-hand coroutine, so every step stops the old one before
 * starting another.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialManager : MonoBehaviour
{
    #region Member Variables
    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last, and it is set before Init can be
    /// reached through it.
    /// </summary>
    public static TutorialManager instance = null;

    public Image overlayBlocker;            // 튜토리얼 배경 블로커
    public Image cameraBlocker;             // 튜토리얼 카메라 블로커

    public GameObject bgClickListener;      // 배경 클릭
    public Text txt_tutorial;               // 튜토리얼 텍스트
    public RectTransform finger;            // 손가락

    public GameObject object_MainStar;      // 튜토리얼 메인스타 오브젝트
    public GameObject object_createButton;  // 튜토리얼 생성버튼 오브젝트

    public GameObject starBlock;            // 시드획득버튼블락
    public GameObject returnBlock;          // 메인스타 복귀버튼 블락

    /// <summary>
    /// Step values: -1 means nothing saved yet, 0 means tapping, 1 means collecting seeds, 2 means
    /// the main-star and combine step, and 3 means finished.
    /// </summary>
    private int tutorialProgress = -1;     // 튜토리얼 진행정도

    /// <summary>
    /// Set by the first background tap; Routine0 keeps its hint text up until this is true and at
    /// least four seconds have passed.
    /// </summary>
    private bool isFirstClicked;            // 튜탈시작 확인용
    /// <summary>
    /// Count of background taps; reaching 150 ends step 0, and each tap also drives the background
    /// gradation.
    /// </summary>
    private int accumulation;               // 누적수
    /// <summary>
    /// Seeds collected during step 1; two are enough to move on to step 2.
    /// </summary>
    private int tutorialSeed;               // 씨앗개수
    /// <summary>
    /// Presses of the tutorial create button: the first press spawns the first planet, and later
    /// presses spawn another planet and start the swipe hint.
    /// </summary>
    private int touchCount;                 // 터치개수
    private Transform firstPlanetPos;       // 첫번째 행성위치 저장용
    private Transform secondPlanetPos;      // 두번째 행성위치 저장용
    /// <summary>
    /// Static so the reward flag stays readable through Get100Jewels after this object is
    /// destroyed.
    /// </summary>
    private static bool get100Jewels;       // 튜토리얼 보석100개 획득 확인용
    /// <summary>
    /// Only one hint coroutine runs at a time, and each new hint stops the one stored here before
    /// replacing it.
    /// </summary>
    private Coroutine fingerRoutine;        // 손가락 끊어주는 코루틴

    public static bool Get100Jewels
    {
        get
        {
            return get100Jewels;
        }
        set
        {
            get100Jewels = value;
        }
    }

    private TutorialManager()
    {
    }
    #endregion

    #region Unity Callback Functions
    private void Awake()
    {
        instance = this;
    }
    #endregion

    #region Core Helper Functions
    /// <summary>
    /// 튜토리얼매니저 초기화
    /// </summary>
    public void Init()
    {
        // Stored as 1 or 0 because PlayerPrefs has no boolean type.
        get100Jewels = PlayerPrefs.GetInt("100jewel", 0) == 1;
        

        // A missing key yields -1, which is how a brand-new game is told apart from a saved step
        // 0.
        tutorialProgress = PlayerPrefs.GetInt("tuto", -1);
        // For a new game, step 0 is saved at once so a restart resumes tapping rather than
        // replaying this branch.
        if (tutorialProgress == -1)
        {
            tutorialProgress = 0;
            PlayerPrefs.SetInt("tuto", tutorialProgress);
            PlayerPrefs.Save();

            // 새로운 게임 시작시 
            Tutorial0();
            WalkingBgManager.instance.DarknessOn();
            WalkingBgManager.instance.SetBgGradation(accumulation);
            SkillSystem.instance.HideSkillBar();
            MainUISystem.instance.HideAllMenus();
        }
        else if (tutorialProgress == 0)
        {
            // 튜토리얼0 : 화면을 톡톡쳐서 꿈의 씨앗 모으기
            // 게임종료하고 튜토리얼이 넘어간 상태에서 다시들어온 경우
            bgClickListener.SetActive(true);
            // Restores the saved tap count so the background gradation resumes where it stopped
            // instead of starting from zero.
            accumulation = PlayerPrefs.GetInt("scfsc", 0);
            WalkingBgManager.instance.DarknessOn();
            WalkingBgManager.instance.SetBgGradation(accumulation);
            SkillSystem.instance.HideSkillBar();
            MainUISystem.instance.HideAllMenus();
        }
        else if (tutorialProgress == 1)
        {
            // 튜토리얼2 : 꿈의씨앗 2개 채우면 튜토리얼용 메인스타 클릭
            // 게임종료하고 튜토리얼이 넘어간 상태에서 다시들어온 경우
            starBlock.SetActive(true);
            // Seeds made before quitting count toward the two needed; with two already made, the
            // game jumps straight to step 2.
            tutorialSeed = PlayerData.CreatedStarsInWalking;
            if (tutorialSeed >= 2)
            {
                tutorialProgress = 2;
                PlayerPrefs.SetInt("tuto", tutorialProgress);
                PlayerPrefs.Save();
                Tutorial2();
            }
            SkillSystem.instance.HideSkillBar();
            MainUISystem.instance.HideAllMenus();
        }
        else if (tutorialProgress == 2)
        {
            // Resuming step 2 resets the stars and clears the pool, then marks two seeds as made,
            // so the main-star sequence restarts from a known state.
            PlayerData.CreatedStarsInWalking = 2;
            PlayerData.ResetStarForTutorial();
            EvolutionSystem.instance.StarPoolClear();

            PlayerPrefs.SetInt("tuto", tutorialProgress);
            PlayerPrefs.Save();

            Tutorial2();
            SkillSystem.instance.HideSkillBar();
            MainUISystem.instance.HideAllMenus();
        }
        else
        {
            // -1 , 0 , 1 , 2 이외의 규저벗어나는 값이 들어올경우 튜토리얼 제거
            Destroy(this.gameObject);
        }
        // Called after every branch, including the one that destroys this object, because Destroy
        // only takes effect at the end of the frame.
        WalkingStarManager.instance.TutorialInit();
    }

    /// <summary>
    /// 튜토리얼0 : 화면을 톡톡쳐서 꿈의 씨앗 모으기
    /// </summary>
    public void Tutorial0()
    {
        bgClickListener.SetActive(true);
        finger.gameObject.SetActive(true);
        // Passing -1 makes the finger bob forever; it is stopped later through fingerRoutine.
        fingerRoutine=StartCoroutine(FingerRoutine(new Vector2(90, -240), -1));
        StartCoroutine(Routine0());
    }

    /// <summary>
    /// 텍스트 생성 코루틴
    /// </summary>
    /// <returns>텍스트 생성 반환</returns>
    private IEnumerator Routine0()
    {
        txt_tutorial.gameObject.SetActive(true);
        if (PlayerData.Language == LanguageType.Korean)
        {
            txt_tutorial.text = "탭해서 걸으세요";
        }
        else
        {
            txt_tutorial.text = "Tap to walk";
        }
        float timer = 0;
        // Keeps looping until both conditions hold: with a tap after one second, the text stays up
        // until the four-second mark, and with no tap it stays up indefinitely.
        while (!isFirstClicked || timer < 4)
        {
            yield return new WaitForSeconds(0.1f);
            timer += 0.1f;
        }

        finger.gameObject.SetActive(false);
        if (fingerRoutine != null)
        {
            StopCoroutine(fingerRoutine);
        }

        timer = 0;
        // Fades the text out over about one second, with alpha equal to 1 minus the elapsed time,
        // so at 0.5 s the alpha is 0.5; the loop ends once the timer passes 1.
        while (true)
        {
            timer += Time.deltaTime;
            txt_tutorial.color = new Color(1, 1, 1, 1 - timer);

            if (timer > 1)
            {
                break;
            }
            yield return null;
        }
        txt_tutorial.gameObject.SetActive(false);
    }

    /// <summary>
    /// 배경 클릭 함수
    /// </summary>
    public void OnClickBg()
    {
        isFirstClicked = true;
        WalkingSystem.instance.OnClickBg();

        accumulation++;
        WalkingBgManager.instance.SetBgGradation(accumulation);

        // The 150th tap ends step 0, and the step is saved before the tap listener is turned off
        // so a quit right after this still resumes at step 1.
        if (accumulation >= 150)
        {
            tutorialProgress = 1;
            PlayerPrefs.SetInt("tuto", tutorialProgress);
            PlayerPrefs.Save();
            bgClickListener.SetActive(false);

            starBlock.SetActive(true);

            StartCoroutine(MessageRoutine());
        }
    }

    /// <summary>
    /// 튜토리얼 텍스트 메시지 코루틴
    /// </summary>
    /// <returns>코루틴</returns>
    private IEnumerator MessageRoutine()
    {
        txt_tutorial.gameObject.SetActive(true);
        if (PlayerData.Language == LanguageType.Korean)
        {
            txt_tutorial.text = "꿈의씨앗 2개를 모아서\n새로운 행성을 만들어보세요";
        }
        else
        {
            txt_tutorial.text = "Create 2 dream seed\nand make a new planet";
        }

        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            // Fades in over about one second, holds for two seconds, then fades out over about one
            // second.
            txt_tutorial.color = new Color(1, 1, 1, timer);

            if (timer > 1)
            {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(2);

        timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            txt_tutorial.color = new Color(1, 1, 1, 1- timer);

            if (timer > 1)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// 튜토리얼 씨앗획득시 호출함수
    /// </summary>
    public void TutorialGetSeed()
    {
        // Counts on top of any seeds restored in Init, and saves step 2 before showing the main
        // star.
        tutorialSeed++;
        if (tutorialSeed >= 2)
        {
            tutorialProgress = 2;
            PlayerPrefs.SetInt("tuto", tutorialProgress);
            PlayerPrefs.Save();
            Tutorial2();
        }
    }

    /// <summary>
    /// 튜토리얼2 : 꿈의씨앗 2개 채우면 튜토리얼용 메인스타 클릭
    /// </summary>
    public void Tutorial2()
    {
        // Removes the seed-button block and puts up the overlay and the main star, then moves the
        // finger hint to point at the star.
        starBlock.SetActive(false);
        overlayBlocker.gameObject.SetActive(true);
        object_MainStar.SetActive(true);
        if (fingerRoutine != null)
        {
            StopCoroutine(fingerRoutine);
        }

        finger.gameObject.SetActive(true);
        fingerRoutine=StartCoroutine(FingerRoutine(new Vector2(40f, 310f), -1));
    }

    /// <summary>
    /// 메인스타 클릭함수
    /// </summary>
    public void OnClickMainStar()
    {
        // Stops the looping hint before GameManager handles the star click, so the finger does not
        // keep bobbing over a hidden star.
        if (fingerRoutine != null)
        {
            StopCoroutine(fingerRoutine);
        }
        finger.gameObject.SetActive(false);
        object_MainStar.SetActive(false);
        GameManager.instance.OnClickMainStar();

        StartCoroutine(Routine2());
    }

    private IEnumerator Routine2()
    {
        // Waits one second before swapping the overlay for the camera blocker and showing the
        // create button with its own finger hint.
        yield return new WaitForSeconds(1);
        returnBlock.SetActive(true);
        object_createButton.SetActive(true);
        overlayBlocker.gameObject.SetActive(false);
        cameraBlocker.gameObject.SetActive(true);
        finger.gameObject.SetActive(true);
        fingerRoutine=StartCoroutine(FingerRoutine(new Vector2(10f, -520f), -1));
    }

    /// <summary>
    /// 튜토리얼용 행성생성버튼 클릭함수
    /// </summary>
    public void OnClickCreatePlanet()
    {
        touchCount++;
        // The first press only stores the first planet; pressing again stores the second, hides
        // the button and starts the swipe from the first planet to the second.
        if (touchCount == 1)
        {
            firstPlanetPos = EvolutionSystem.instance.StarCreateTutorial();
        }
        else if (touchCount >= 2)
        {
            secondPlanetPos = EvolutionSystem.instance.StarCreateTutorial();

            object_createButton.SetActive(false);
            if (fingerRoutine != null)
            {
                StopCoroutine(fingerRoutine);
            }
            fingerRoutine=StartCoroutine(FingerSwipeRoutine(firstPlanetPos, secondPlanetPos));
        }
    }

    /// <summary>
    /// 튜토리얼 : 행성합체 성공
    /// </summary>
    public void CombineSuccess()
    {
        if (fingerRoutine != null)
        {
            StopCoroutine(fingerRoutine);
        }
        finger.gameObject.SetActive(false);
        cameraBlocker.gameObject.SetActive(false);
        returnBlock.SetActive(false);
        // Step 3 lies outside the values Init handles, so on later launches Init takes its last
        // branch and destroys the tutorial object.
        tutorialProgress = 3;
        PlayerPrefs.SetInt("tuto", tutorialProgress);
        PlayerPrefs.Save();
        SkillSystem.instance.ShowSkillBar();
        MainUISystem.instance.ShowAllMenus();

        // The flag is set before the 100 jewels are added, and this object is destroyed last,
        // after the reward is granted.
        get100Jewels = true;
        PlayerPrefs.SetInt("100jewel", 1);
        PlayerData.Jewel += 100;

        Destroy(this.gameObject);
    }

    /// <summary>
    /// 손가락 조종하는 코루틴
    /// </summary>
    /// <param name="targetPos">손가락 가야할 곳</param>
    /// <param name="time">-1 : 무한반복 ,    0 이상 : 횟수</param>
    /// <returns>코루틴 반환</returns>
    private IEnumerator FingerRoutine(Vector2 targetPos, int time)
    {
        // 무한 반복
        if (time < 0)
        {
            // Each pass snaps the finger 10 units below the target, then for about one second
            // moves it 10% of the remaining gap per frame, so the gap shrinks from 10 to 9 to 8.1
            // and so on.
            while (true)
            {
                float timer = 0;
                finger.anchoredPosition = targetPos - new Vector2(0, 10);
                while (true)
                {
                    timer += Time.deltaTime;
                    if (timer > 1)
                    {
                        break;
                    }
                    finger.anchoredPosition = Vector2.Lerp(finger.anchoredPosition, targetPos, 0.1f);
                    yield return null;
                }
            }
        }
        else // time 횟수만큼 반복
        {
            // A non-negative count runs that many bobs and then hides the finger; with a count of
            // 0 the finger is hidden at once.
            for (int i = 0; i < time; i++)
            {
                float timer = 0;
                finger.anchoredPosition = targetPos - new Vector2(0, 10);
                while (true)
                {
                    timer += Time.deltaTime;
                    if (timer > 1)
                    {
                        break;
                    }
                    finger.anchoredPosition = Vector2.Lerp(finger.anchoredPosition, targetPos, 0.1f);
                    yield return null;
                }
            }
        }
        finger.gameObject.SetActive(false);
    }

    /// <summary>
    /// 좌표에서 좌표로 계속 스와이프 하는 코루틴
    /// </summary>
    /// <param name="posFrom">Transform posFrom</param>
    /// <param name="posTo">Transform posTo</param>
    /// <returns>코루틴 반환</returns>
    private IEnumerator FingerSwipeRoutine(Transform posFrom, Transform posTo)
    {
        while (true)
        {
            float timer = 0;
            // Planet positions are in world space, so both ends are converted to screen points
            // every frame, and the swipe follows the planets if they move.
            finger.transform.position = Camera.main.WorldToScreenPoint(posFrom.position);
            while (true)
            {
                timer += Time.deltaTime;
                if (timer > 1)
                {
                    break;
                }
                // Repeats the one-second swipe until another step stops fingerRoutine, which
                // CombineSuccess does.
                finger.transform.position = Vector2.Lerp(finger.transform.position, Camera.main.WorldToScreenPoint(posTo.position), 0.1f);
                yield return null;
            }
        }
    }
    #endregion
}
