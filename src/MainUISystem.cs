/*
 * Drives the main screen UI. It runs a bottom bar that swaps which BottomMenu panel in mainMenus
 * is visible, and a main panel that slides sideways while its Spine star button plays open and
 * close clips. It also runs a column of sub-menu buttons that move one after another, and four top
 * panels (quest, gift, option, skin). Other code reaches it through the static instance set in
 * Awake, and Init must run before any click handler so that the menus and the Spine callback
 * exist. Notice badges work on two levels: per-category objects and one aggregate icon, which is
 * hidden only once a click leaves every category badge off. It also hosts the store cooldown
 * countdowns, a fading cheer-up banner and a temporary hide/show of the menu buttons.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static LanguageManager;

public class MainUISystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Menu_Enhance reaches this component through it to play the button sound.
    /// </summary>
    public static MainUISystem instance;

    public AudioClip sfx_Button;

    /// <summary>
    /// Spine star button. OnClickExtendButton sets clips on its track 0, and the Complete handler
    /// from InitMainUI chains them into looping clips.
    /// </summary>
    public SkeletonGraphic mainButton;
    public RectTransform mainMenuPanel;
    /// <summary>
    /// Sub-menu buttons in drop order. Button i rests at y = -80i - 80, so button 2 sits at -240.
    /// </summary>
    public RectTransform[] subMenus;
    public Image mainMenuImage;
    /// <summary>
    /// Parallel arrays indexed by menu number: plain label, highlighted label, header sprite and
    /// panel. InitMainUI and OnClickBottomMenu index all of them with the same value, so each must
    /// be at least as long as mainMenus.
    /// </summary>
    public Text[] mainMenuTexts = new Text[5];
    public Text[] mainMenuHighlightTexts = new Text[5];
    public Sprite[] mainMenuImages = new Sprite[5];
    public BottomMenu[] mainMenus = new BottomMenu[5];

    /// <summary>
    /// Index of the visible bottom menu. It starts at 0, so menu 0 is the one shown after Init.
    /// </summary>
    private int currentSelectedMenu = 0;

    /// <summary>
    /// The main panel slides sideways at 1000 UI units per second between x = -310 and x = 300. A
    /// full 610-unit trip takes about 0.61 s.
    /// </summary>
    private const float mainMenuPanelSpeedFactor = 1000f;
    private const int mainMenuPanelMinX = -310;
    private const int mainMenuPanelMaxX = 300;
    /// <summary>
    /// OnClickExtendButton flips isMainHided and isMainRightSequence together, so the panel moves
    /// right exactly when it is being shown.
    /// </summary>
    private bool isMainHided = true;

    private bool isMainRightSequence = false;
    /// <summary>
    /// Guards against a second slide coroutine. A click during a slide only flips the direction
    /// that the running loop reads each frame.
    /// </summary>
    private bool isMainMenuPanelRoutineLive = false;

    /// <summary>
    /// Vertical speed of the sub-menu buttons, in UI units per second.
    /// </summary>
    private const float subMenuPanelSpeedFactor = 1000f;
    private const int subMenuPanelMinX = -42;
    private const int subMenuPanelMaxX = 42;
    private bool isSubHided = true;

    /// <summary>
    /// Starts true, so the first click of the list button flips it and runs the upward sequence
    /// from the last button.
    /// </summary>
    private bool isSubDownSequence = true;
    private bool isSubMenuPanelRoutineLive = false;

    /// <summary>
    /// The button currently moving in SubMenuPanelAnimation. OnClickListButton sets it only when no
    /// run is active.
    /// </summary>
    private int currentSubMenuIndex = 0;

    public HidablePanel quest;
    public HidablePanel gift;
    public HidablePanel option;
    public HidablePanel skin;

    public Image img_CheerUpBg;
    public Text txt_CheerUpMsg;

    /// <summary>
    /// Per-category badges. mainCategoryNotice is indexed by BottomMenuType. subCategoryNotice uses
    /// 0 = skin, 1 = gift and 2 = quest, matching the top-panel click handlers that clear them.
    /// </summary>
    public GameObject[] mainCategoryNotice = new GameObject[5];
    public GameObject[] subCategoryNotice = new GameObject[3];

    private bool isCheerRoutineAlive = false;

    /// <summary>
    /// Aggregate badges. They are switched on whenever a category badge is, and hidden once a click
    /// leaves none of their categories active.
    /// </summary>
    public GameObject mainMenuIconNotice;
    public GameObject subMenuIconNotice;

    public RectTransform mainButtonRect;
    public RectTransform subButtonRect;

    /// <summary>
    /// Positions saved by HideAllMenus and put back by ShowAllMenus. They hold zero vectors until
    /// HideAllMenus first runs.
    /// </summary>
    private Vector2 origin_Main;
    private Vector2 origin_Sub;
    private Vector3 origin_Spine;

    private MainUISystem() { }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Call once, after Awake. A second call would attach another Complete handler to the Spine
    /// animation state.
    /// </summary>
    public void Init()
    {
        InitMainUI();
        InitTopUI();
    }

    /// <summary>
    /// Forwards the quit notice to gift, quest, option and every bottom menu.
    /// </summary>
    public void OnGameQuit()
    {
        gift.OnGameQuit();
        quest.OnGameQuit();
        option.OnGameQuit();

        for (int i = 0; i < mainMenus.Length; i++)
            mainMenus[i].OnGameQuit();
    }

    public void Sfx_Button()
    {
        SoundManager.instance.PlayFx(sfx_Button);
    }

    #region --------------------------- Spine Management ---------------------------

    private void InitMainUI()
    {
        // The two one-shot clips chain into looping ones when they finish: main_star_02 (played on
        // open) into main_star_04, and main_star_03 (played on close) into main_star_01. Other
        // clips finishing are ignored.
        mainButton.AnimationState.Complete += delegate (TrackEntry trackEntry)
        {
            switch (trackEntry.Animation.Name)
            {
                case "main_star_02":
                    mainButton.AnimationState.SetAnimation(0, "main_star_04", true);
                    break;

                case "main_star_03":
                    mainButton.AnimationState.SetAnimation(0, "main_star_01", true);
                    break;
            }
        };

        // Every panel and highlight label is hidden first, and only the selected one is revealed,
        // so exactly one panel is active after Init.
        for (int i = 0; i < mainMenus.Length; i++)
        {
            mainMenus[i].Init();
            mainMenus[i].gameObject.SetActive(false);
            mainMenuHighlightTexts[i].gameObject.SetActive(false);
        }

        mainMenuTexts[currentSelectedMenu].gameObject.SetActive(false);
        mainMenuHighlightTexts[currentSelectedMenu].gameObject.SetActive(true);
        mainMenus[currentSelectedMenu].gameObject.SetActive(true);
    }

    /// <summary>
    /// index comes from the button and is also used for mainCategoryNotice, so it must be valid for
    /// both arrays.
    /// </summary>
    public void OnClickBottomMenu(int index)
    {
        SoundManager.instance.PlayButtonFx2();

        // The old selection returns to its plain state before the switch. When index equals the
        // current one, the same panel is hidden, shown again and still gets OnSelected.
        mainMenus[currentSelectedMenu].gameObject.SetActive(false);
        mainMenuTexts[currentSelectedMenu].gameObject.SetActive(true);
        mainMenuHighlightTexts[currentSelectedMenu].gameObject.SetActive(false);

        currentSelectedMenu = index;

        mainMenus[currentSelectedMenu].gameObject.SetActive(true);
        mainMenuTexts[currentSelectedMenu].gameObject.SetActive(false);
        mainMenuHighlightTexts[currentSelectedMenu].gameObject.SetActive(true);

        mainMenus[currentSelectedMenu].OnSelected();
        mainMenuImage.sprite = mainMenuImages[currentSelectedMenu];

        // Clears this category's badge, then hides the aggregate icon only if no badge is left.
        // Example: with badges 1 and 3 on, clicking 1 leaves 3 on and the icon stays; clicking 3
        // afterwards hides it.
        mainCategoryNotice[index].SetActive(false);

        bool isTotalOn = true;

        for (int i = 0; i < mainCategoryNotice.Length; i++)
            if (mainCategoryNotice[i].activeSelf)
            {
                isTotalOn = false;
                break;
            }

        if (isTotalOn)
            MainMenuIconNoticeSetActive(false);
    }

    /// <summary>
    /// Only the visible menu is redrawn. The others pick up the new language through OnSelected
    /// when they are next chosen.
    /// </summary>
    public void OnChangedLanguage()
    {
        mainMenus[currentSelectedMenu].OnSelected();
    }

    public void OnClickExtendButton()
    {
        SoundManager.instance.PlayButtonFx2();

        // isMainHided still holds the state from before this click. True means the panel is
        // opening, so the open clip plays and the current menu is refreshed before it slides in.
        if (isMainHided)
        {
            mainButton.AnimationState.SetAnimation(0, "main_star_02", false);
            mainMenus[currentSelectedMenu].OnSelected();
        }
        else
            mainButton.AnimationState.SetAnimation(0, "main_star_03", false);

        isMainHided = !isMainHided;
        isMainRightSequence = !isMainRightSequence;

        // A running slide reads isMainRightSequence each frame, so no second one starts; the
        // existing loop simply reverses.
        if (!isMainMenuPanelRoutineLive)
            StartCoroutine(MainMenuPanelAnimation());
    }

    private IEnumerator MainMenuPanelAnimation()
    {
        isMainMenuPanelRoutineLive = true;

        while (true)
        {
            if (isMainRightSequence)
            {
                // At 60 fps this moves about 16.7 units per frame. Any overshoot past the bound is
                // snapped back before the loop ends.
                mainMenuPanel.anchoredPosition += new Vector2(mainMenuPanelSpeedFactor * Time.deltaTime, 0f);

                if (mainMenuPanel.anchoredPosition.x > mainMenuPanelMaxX)
                {
                    mainMenuPanel.anchoredPosition = new Vector2(mainMenuPanelMaxX, mainMenuPanel.anchoredPosition.y);
                    break;
                }
            }
            else
            {
                mainMenuPanel.anchoredPosition -= new Vector2(mainMenuPanelSpeedFactor * Time.deltaTime, 0f);

                if (mainMenuPanel.anchoredPosition.x < mainMenuPanelMinX)
                {
                    mainMenuPanel.anchoredPosition = new Vector2(mainMenuPanelMinX, mainMenuPanel.anchoredPosition.y);
                    break;
                }
            }

            yield return null;
        }

        isMainMenuPanelRoutineLive = false;
    }

    public void OnClickListButton()
    {
        SoundManager.instance.PlayButtonFx2();

        isSubHided = !isSubHided;
        isSubDownSequence = !isSubDownSequence;

        // A start index is chosen only for a fresh run: downward starts at the first button,
        // upward at the last. A click mid-run just flips the direction, and the running loop
        // continues from the button it is on.
        if (!isSubMenuPanelRoutineLive)
        {
            if (isSubDownSequence)
                currentSubMenuIndex = 0;
            else
                currentSubMenuIndex = subMenus.Length - 1;

            StartCoroutine(SubMenuPanelAnimation());
        }
    }

    private IEnumerator SubMenuPanelAnimation()
    {
        isSubMenuPanelRoutineLive = true;

        // When a run starts on the first button, that button is reset to (0, 0) before it moves.
        if (currentSubMenuIndex == 0)
            subMenus[currentSubMenuIndex].anchoredPosition = new Vector2(0f, 0);

        while (true)
        {
            if (isSubDownSequence)
            {
                // Buttons drop one at a time. Button i falls until it is below its rest y = -80i -
                // 80 and snaps there. The next button is then placed at -80(i+1) - 10, 70 units
                // above its own rest. Example: button 0 goes from 0 to -80, button 1 from -90 to
                // -160, button 2 from -170 to -240.
                subMenus[currentSubMenuIndex].anchoredPosition -= new Vector2(0f, subMenuPanelSpeedFactor * Time.deltaTime);

                if (subMenus[currentSubMenuIndex].anchoredPosition.y < -currentSubMenuIndex * 80 - 80)
                {
                    subMenus[currentSubMenuIndex].anchoredPosition = new Vector2(0f, -currentSubMenuIndex * 80 - 80);

                    currentSubMenuIndex++;

                    // Ends after the last button lands, leaving currentSubMenuIndex equal to
                    // subMenus.Length.
                    if (currentSubMenuIndex >= subMenus.Length)
                        break;

                    subMenus[currentSubMenuIndex].anchoredPosition = new Vector2(0f, -currentSubMenuIndex * 80 - 10);
                }
            }
            else
            {
                // Upward, button i rises until it is above -80i - 10. It is then moved to x = 100
                // at its rest y before the previous button starts rising. The run ends after
                // button 0.
                subMenus[currentSubMenuIndex].anchoredPosition += new Vector2(0f, subMenuPanelSpeedFactor * Time.deltaTime);

                if (subMenus[currentSubMenuIndex].anchoredPosition.y > -currentSubMenuIndex * 80 - 10)
                {
                    subMenus[currentSubMenuIndex].anchoredPosition = new Vector2(100f, -currentSubMenuIndex * 80 - 80);

                    currentSubMenuIndex--;

                    if (currentSubMenuIndex < 0)
                        break;
                }
            }

            yield return null;
        }

        isSubMenuPanelRoutineLive = false;
    }

    /// <summary>
    /// Entry points for Element_Store. Each countdown runs on this component and reads and
    /// decrements a cooldown field on the store menu.
    /// </summary>
    public void StartStoreJewelRoutine(Element_Store element)
    {
        StartCoroutine(JewelRewardCoolTimeRoutine(element));
    }

    public void StartStoreHeartRoutine(Element_Store element)
    {
        StartCoroutine(HpRewardCoolTimeRoutine(element));
    }

    public void StartStoreChangeRoutine(Element_Store element)
    {
        StartCoroutine(ChangeCoolTimeRoutine(element));
    }

    private IEnumerator ChangeCoolTimeRoutine(Element_Store element)
    {
        // Expects bottom menu slot 4 to be the Menu_Store; the cast throws otherwise.
        var store = (Menu_Store)mainMenus[4];

        element.ConditionSetActive(true);

        int min = 0;
        int sec = 0;
        string timeStr = string.Empty;

        while (true)
        {
            // Formats the remaining seconds as zero-padded mm:ss. Example: 125 gives 2 and 5,
            // shown as "02:05". Minutes are not capped, so 6000 s shows "100:00".
            min = store.remainCoolTimeChange / 60;
            sec = store.remainCoolTimeChange % 60;

            timeStr = string.Empty;

            if (min < 10)
                timeStr += "0";

            timeStr += min + ":";

            if (sec < 10)
                timeStr += "0";

            timeStr += sec.ToString();

            element.txt_Time.text = timeStr;

            // The store field is the counter. It drops by one after each one-second wait, and the
            // loop stops when it reaches 0, so the last text shown is "00:01" before the overlay
            // is hidden.
            yield return new WaitForSeconds(1);

            store.remainCoolTimeChange--;

            if (store.remainCoolTimeChange == 0)
                break;
        }

        element.ConditionSetActive(false);
    }

    private IEnumerator JewelRewardCoolTimeRoutine(Element_Store element)
    {
        var store = (Menu_Store)mainMenus[4];

        element.ConditionSetActive(true);

        int min = 0;
        int sec = 0;
        string timeStr = string.Empty;

        while (true)
        {
            // Same countdown as ChangeCoolTimeRoutine, driven by remainCoolTimeJewel.
            min = store.remainCoolTimeJewel / 60;
            sec = store.remainCoolTimeJewel % 60;

            timeStr = string.Empty;

            if (min < 10)
                timeStr += "0";

            timeStr += min + ":";

            if (sec < 10)
                timeStr += "0";

            timeStr += sec.ToString();

            element.txt_Time.text = timeStr;

            yield return new WaitForSeconds(1);

            store.remainCoolTimeJewel--;

            if (store.remainCoolTimeJewel == 0)
                break;
        }

        element.ConditionSetActive(false);
    }

    private IEnumerator HpRewardCoolTimeRoutine(Element_Store element)
    {
        var store = (Menu_Store)mainMenus[4];

        element.ConditionSetActive(true);

        int min = 0;
        int sec = 0;
        string timeStr = string.Empty;

        while (true)
        {
            // Same countdown again, driven by remainCoolTimeHp.
            min = store.remainCoolTimeHp / 60;
            sec = store.remainCoolTimeHp % 60;

            timeStr = string.Empty;

            if (min < 10)
                timeStr += "0";

            timeStr += min + ":";

            if (sec < 10)
                timeStr += "0";

            timeStr += sec.ToString();

            element.txt_Time.text = timeStr;

            yield return new WaitForSeconds(1);

            store.remainCoolTimeHp--;

            if (store.remainCoolTimeHp == 0)
                break;
        }

        element.ConditionSetActive(false);
    }

    #endregion

    #region --------------------------- Top UI Management ---------------------------

    private void InitTopUI()
    {
        quest.Init();
        gift.Init();
        option.Init();
        skin.Init();
    }

    /// <summary>
    /// Each top-panel click clears its own sub badge (quest 2, gift 1, skin 0) and hides the
    /// aggregate sub icon once none remain. Option has no badge.
    /// </summary>
    public void OnClickQuest()
    {
        SoundManager.instance.PlayButtonFx2();

        quest.Show();

        subCategoryNotice[2].SetActive(false);

        bool isTotalOn = true;

        for (int i = 0; i < subCategoryNotice.Length; i++)
            if (subCategoryNotice[i].activeSelf)
            {
                isTotalOn = false;
                break;
            }

        if (isTotalOn)
            subMenuIconNotice.SetActive(false);
    }

    public void OnClickGift()
    {
        SoundManager.instance.PlayButtonFx2();

        gift.Show();

        subCategoryNotice[1].SetActive(false);

        bool isTotalOn = true;

        for (int i = 0; i < subCategoryNotice.Length; i++)
            if (subCategoryNotice[i].activeSelf)
            {
                isTotalOn = false;
                break;
            }

        if (isTotalOn)
            subMenuIconNotice.SetActive(false);
    }

    public void OnClickOption()
    {
        SoundManager.instance.PlayButtonFx2();

        option.Show();
    }

    public void OnClickSkin()
    {
        SoundManager.instance.PlayButtonFx2();

        skin.Show();

        subCategoryNotice[0].SetActive(false);

        bool isTotalOn = true;

        for (int i = 0; i < subCategoryNotice.Length; i++)
            if (subCategoryNotice[i].activeSelf)
            {
                isTotalOn = false;
                break;
            }

        if (isTotalOn)
            subMenuIconNotice.SetActive(false);
    }

    /// <summary>
    /// Picks one of rows 0 to 43 of cheerMsg, because Random.Range with ints excludes the upper
    /// bound, in the player's language column. The text changes at once, and a fade already running
    /// is not restarted, so a new message keeps that fade's timing.
    /// </summary>
    public void CheerUpMsgGen()
    {
        txt_CheerUpMsg.text = cheerMsg[UnityEngine.Random.Range(0, 44), (int)PlayerData.Language];

        if (!isCheerRoutineAlive)
            StartCoroutine(CheerUpRoutine());
    }

    private IEnumerator CheerUpRoutine()
    {
        // Fades the banner in over about 1 s, with alpha following the timer, holds it for 2 s,
        // then fades it out over about 1 s. The flag makes calls during this time only swap the
        // text.
        isCheerRoutineAlive = true;

        float timer = 0f;

        while (true)
        {
            timer += Time.deltaTime;
            img_CheerUpBg.color = new Color(1f, 1f, 1f, timer);
            txt_CheerUpMsg.color = new Color(1f, 1f, 1f, timer);

            if (timer > 1f)
                break;

            yield return null;
        }

        yield return new WaitForSeconds(2f);

        timer = 1f;

        while (true)
        {
            timer -= Time.deltaTime;
            img_CheerUpBg.color = new Color(1f, 1f, 1f, timer);
            txt_CheerUpMsg.color = new Color(1f, 1f, 1f, timer);

            if (timer < 0)
                break;

            yield return null;
        }

        isCheerRoutineAlive = false;
    }

    /// <summary>
    /// The badge index is the enum value cast to int, so the order of BottomMenuType must match
    /// mainCategoryNotice.
    /// </summary>
    public void MainNoticeOn(BottomMenuType type)
    {
        MainMenuIconNoticeSetActive(true);
        mainCategoryNotice[(int)type].SetActive(true);
    }

    private void MainMenuIconNoticeSetActive(bool isActive)
    {
        if (isActive)
            mainMenuIconNotice.SetActive(true);
        else
            mainMenuIconNotice.SetActive(false);
    }

    public void SubNoticeOn(int index)
    {
        subMenuIconNotice.SetActive(true);
        subCategoryNotice[index].SetActive(true);
    }

    /// <summary>
    /// Saves the current positions, then shifts both buttons 80 units up and the Spine star 1000
    /// units left. Calling it twice without ShowAllMenus saves the already shifted positions, so
    /// ShowAllMenus then undoes only the second shift.
    /// </summary>
    public void HideAllMenus()
    {
        origin_Main = mainButtonRect.anchoredPosition;
        origin_Sub = subButtonRect.anchoredPosition;
        origin_Spine = mainButton.transform.localPosition;

        mainButtonRect.anchoredPosition = origin_Main + new Vector2(0f, 80);
        subButtonRect.anchoredPosition = origin_Sub + new Vector2(0f, 80);
        mainButton.transform.localPosition = origin_Spine + new Vector3(-1000f, 0f, 0f);
    }

    /// <summary>
    /// Restores what HideAllMenus saved. Before any HideAllMenus call, the saved values are zero
    /// vectors.
    /// </summary>
    public void ShowAllMenus()
    {
        mainButtonRect.anchoredPosition = origin_Main;
        subButtonRect.anchoredPosition = origin_Sub;
        mainButton.transform.localPosition = origin_Spine;
    }

    #endregion
}
