/*
 * Holds two-column localized text tables and applies the chosen language to menu and dialog
 * labels. Other classes read the static tables by a row index and (int)PlayerData.Language. Init
 * decides the language once. On the first run, when the PlayerPrefs key "first" is missing or 1,
 * it picks Korean for a Korean system and English otherwise, stores that in PlayerData.Language
 * and clears the flag. On later runs it calls SetLanguage with the stored value.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance;

    /// <summary>
    /// Each row holds Korean then English text, and that column order must match LanguageType's
    /// integer values. NewAction reads rows by pet index, so each pet index needs a row here.
    /// </summary>
    public static readonly string[,] petName = new string[,] {
        { "물병자리", "Aquarius" },
        { "물고기자리", "Pisces" },
        { "양자리", "Aries" },
        { "황소자리", "Taurus" },
        { "쌍둥이자리", "Gemini" },
        { "게자리", "Crab" },
        { "사자자리", "Leo" },
        { "처녀자리", "Virgo" },
        { "천칭자리", "Libra" },
        { "전갈자리", "Scorpio" },
        { "사수자리", "Sagittarius" },
        { "염소자리", "Capricorn" }
    };

    /// <summary>
    /// Row 0 is the none entry, so NewPlanetAction's planet indexes reach real names from 1 upward.
    /// Each planet index needs a row.
    /// </summary>
    public static readonly string[,] planetName = new string[,]
    {
        { "없음", "None" },
        { "노력의 행성", "Effort Planet" },
        { "열정의 행성", "Passion Planet" },
        { "인내의 행성", "Patience Planet" },
        { "도전의 행성", "Challenge Planet" },
        { "용기의 행성", "Courage Planet" },
        { "믿음의 행성", "Belief Planet" },
        { "희망의 행성", "Hope Planet" },
        { "즐거움의 행성", "Fun Planet" },
        { "자신감의 행성", "Confidence Planet" },
        { "감사의 행성", "Thanks Planet" },
        { "화합의 행성", "Together Planet" },
        { "사랑의 행성", "Love Planet" },
        { "용서의 행성", "Forgiveness Planet" },
        { "장미 행성", "Rose Planet" },
        { "튤립 행성", "Tulip Planet" },
        { "수선화 행성", "Daffodil Planet" },
        { "샤프란 행성", "Saffron Planet" },
        { "아도니스 행성", "Adonis Planet" },
        { "양귀비 행성", "Poppy Planet" },
        { "칼라 행성", "Callar Planet" },
        { "백일홍 행성", "Zinnia Planet" },
        { "아몬드 행성", "Almond Planet" },
        { "매화 행성", "Plum Planet" },
        { "해바라기 행성", "Sunflower Planet" },
        { "가넷 행성", "Garnet Planet" },
        { "자수정 행성", "Amethyst Planet" },
        { "아쿠아마린 행성", "Aquamarine Planet" },
        { "다이아몬드 행성", "Diamond Planet" },
        { "에메랄드 행성", "Emerald Planet" }
    };

    /// <summary>
    /// Same layout: Korean text in the first column, English in the second.
    /// </summary>
    public static readonly string[,] skinNames = new string[,]
    {
        { "드림이", "Dreamy Boy" },
        { "어린 왕자", "Little Prince" },
        { "힙합 소년", "Hiphop Boy" },
        { "긴머리 소녀", "Pretty Woman" },
        { "뽀글머리 아저씨", "Afro Gentleman" },
        { "꼬마 소녀", "Cute Girl" },
        { "어린 공주", "Little Princess" },
        { "똘똘이", "Smart Boy" },
        { "고3", "School Boy" },
        { "캣걸", "Catgirl" },
        { "카우걸", "Cowgirl" }
    };

    /// <summary>
    /// Same two-column layout, with Korean first and English second, for the cheer messages.
    /// </summary>
    public static readonly string[,] cheerMsg = new string[,]
    {
        { "난 꿈이 있어요", "I have a Dream" },
        { "할 수 있다 할 수 있다", "I can do it, I can do it!" },
        { "절대 포기하지 마세요", "Never give up" },
        { "넘어져도 괜찮아", "It's ok if you fail" },
        { "힘내! 잘하고 있어", "Cheer up! You are doing great" },
        { "어깨쭉펴! 넌 소중한 사람이야", "You are precious" },
        { "스텝은 치유력을 창조해요", "Steps create healing power" },
        { "주인공의 이름은 드림이", "Main character's name is Dreamy" },
        { "걷는 것은 최고의 약입니다", "Walking is the best Mecidine" },
        { "오늘도 힘들었지?", "Tough day huh?" },
        { "언제나 너의 곁에 있을거야", "I will always be with you" },
        { "오늘도 화이팅!", "You can do it!" },
        { "걱정말아요 그대", "Don't worry, My dear" },
        { "넌 혼자가 아니야", "You are not alone" },
        { "가끔은 화내도 괜찮아", "Sometimes, it's OK to be angry" },
        { "불평을 멈추면 행복이 찾아옵니다", "Happiness comes when we stop complaining" },
        { "두려움은 극복하지 말고 받아들이세요", "You don't overcome fear, you accept it" },
        { "한걸음이 꿈을 이룹니다", "One step makes dreams come true" },
        { "매 순간 최선을 다해야지", "We have to do our best every moment" },
        { "내 인생의 주인공은 나야", "The main character of my life is me" },
        { "어릴적 당신의 꿈은 무엇이었습니까?", "What was your dream in childhood?" },
        { "꿈의 조력자를 찾으세요", "Find your dream assistant" },
        { "힘을 내 거의 다 왔어", "Cheer up! You're almost there" },
        { "힘들땐 잠시 쉬었다 가요", "When you have a hard time, take a break" },
        { "당신의 꿈은 무엇입니까?", "What is your dream?" },
        { "꿈을 향해 한걸음씩 걷는 게임", "A game walking to your dreams" },
        { "시작이 반이다", "The beginning is half of the whole" },
        { "난 내 꿈을 믿어요", "I believe in my dream" },
        { "모든것은 내 자신에 달려있다", "Everything depends on myself" },
        { "넌 남들과 달라", "You're different from others" },
        { "넌 특별해", "You're special" },
        { "한걸음 더", "One more step" },
        { "꿈은 이루어진다", "Dreams come true" },
        { "버킷리스트를 작성해 보세요", "Make up your bucket list" },
        { "시작하지 않으면 아무일도 일어나지 않아", "Nothing happens unless you start" },
        { "가장 소중한 것은 무엇인가요?", "What is the most precious thing to you" },
        { "가장 소중한 꿈은 눈에 보이지 않아", "The most precious dream is invisible" },
        { "언제나 널 응원할거야", "I will always cheer you up" },
        { "도전은 언제나 아름답다", "The challenge is always beautiful" },
        { "실패를 두려워하지 마세요", "Do notbe afraid of failure" },
        { "자신을 의심하지 마세요", "Don't doubt yourself" },
        { "꿈은 노력으로 이루어진다", "Dreams are made with effort" },
        { "다시한번 도전해봅시다", "Let's try again" },
        { "꿈은 작은 실천에서 시작됩니다.", "Dreams start with samll practice" }
    };

    /// <summary>
    /// GlobalMessageSystem reads row (int)GlobalMessageType, so the row order must follow that
    /// enum's values. Entries may contain \n line breaks that show on screen.
    /// </summary>
    public static readonly string[,] globalNotice = new string[,]
    {
        { "보석이 부족합니다", "You need more gems" },
        { "치유력이 부족합니다", "You need more healing power" },
        { "이미 최대 레벨에 도달하였습니다", "level is already max" },
        { "행성이 한개 이상 필요합니다", "You need at least one planet" },
        { "광고가 정상적으로 종료되지 않았습니다", "Video does not ended completely" },
        { "광고 요청에 실패하였습니다\n(통신 연결 오류 또는 하루 시청횟수 초과)", "Failed to load video\n(Network connection error or max of ads per day exceeded" },
        { "'행성 최대치'를 늘려주세요", "Upgrade the 'Max number of Planets'" }
    };

    /// <summary>
    /// Null entries are skipped in SetLanguage, so slots may be left empty.
    /// </summary>
    public Text[] btn_Ok;
    public Text txt_exit;
    public Text txt_TutorialReward;
    public Text txt_VatExcluded;

    /// <summary>
    /// SetLanguage writes indexes 0 to 2 of each mainMenu array without null checks, so every slot
    /// must hold a Text.
    /// </summary>
    public Text[] mainMenu_Step = new Text[3];
    public Text[] mainMenu_Planet = new Text[3];
    public Text[] mainMenu_Pet = new Text[3];
    public Text[] mainMenu_Upgrade = new Text[3];
    public Text[] mainMenu_Shop = new Text[3];

    private LanguageManager()
    {
    }
    
    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        // Language Settings Check
        bool isFirst = PlayerPrefs.GetInt("first", 1) == 1 ? true : false;

        if (isFirst == true)
        {
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                PlayerData.Language = LanguageType.Korean;
                // Clearing the flag sends every later launch to the else branch.
                PlayerPrefs.SetInt("first", 0);
            }
            else
            {
                PlayerData.Language = LanguageType.English;
                PlayerPrefs.SetInt("first", 0);
            }
        }
        else
        {
            // If not first, only check current language type and sets language
            SetLanguage(PlayerData.Language);
        }
    }

    public void SetLanguage(LanguageType lType)
    {
        // A LanguageType matching neither case leaves every label unchanged.
        switch (lType)
        {
            case LanguageType.Korean:
                for (int i = 0; i < 3; i++)
                {
                    mainMenu_Step[i].text = "스텝";
                    mainMenu_Planet[i].text = "행성";
                    mainMenu_Pet[i].text = "별자리";
                    mainMenu_Upgrade[i].text = "강화";
                    mainMenu_Shop[i].text = "상점";
                }

                for (int i = 0; i < btn_Ok.Length; i++)
                    if (btn_Ok[i] != null)
                        btn_Ok[i].text = "확인";

                // txt_exit and txt_VatExcluded have no null check and must be assigned;
                // txt_TutorialReward may be left empty.
                txt_exit.text = "게임을 종료하고\n잠시 쉴까요?";
                txt_VatExcluded.text = "부가세 별도";
                if (txt_TutorialReward != null) txt_TutorialReward.text = "보석 100개 선물을 받고\n꿈의 별을 향한 여행을\n시작해 보세요";

                break;

            case LanguageType.English:
                for (int i = 0; i < 3; i++)
                {
                    mainMenu_Step[i].text = "Step";
                    mainMenu_Planet[i].text = "Planet";
                    mainMenu_Pet[i].text = "Starsign";
                    mainMenu_Upgrade[i].text = "Upgrade";
                    mainMenu_Shop[i].text = "Shop";
                }

                for (int i = 0; i < btn_Ok.Length; i++)
                    if (btn_Ok[i] != null)
                        btn_Ok[i].text = "Ok";

                txt_exit.text = "Exit the game\nand take a break?";
                txt_VatExcluded.text = "VAT Excluded";
                if (txt_TutorialReward != null) txt_TutorialReward.text = "Start your journey\nto dreamstar\nwith 100 free gems";

                break;
        }
    }
}
