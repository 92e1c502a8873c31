/*
 * Debug panel handlers wired to UI buttons, each editing PlayerData directly and then asking the
 * owning system to refresh or recompute so the screen matches. Awake uses testModeEnable to decide
 * whether the toggle is shown at all, and OnToggleChanged then mirrors that toggle onto the debug
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 디버그또는 테스트 용도로만 사용됩니다.
/// 배포버전에서는 Script와 함께 디버그 UI가 삭제되야 합니다.
/// </summary>
public class DebugGameManager : MonoBehaviour
{
    public GameObject debugCanvas;      // 테스트용 디버그모드 UI오브젝트

    public Toggle debugOnOffToggle;     // 테스트용 가장중요한버튼

    public bool testModeEnable = true;  // 테스트용 활성화 여부

    private void Awake()
    {
        if (testModeEnable)
        {
            debugOnOffToggle.gameObject.SetActive(true);
        }
        else 
        {
            debugOnOffToggle.gameObject.SetActive(false);
        }
    }

    public void OnToggleChanged()  // 토글변경시 호출되는 함수
    {
        if (debugOnOffToggle.isOn)
        {
            debugCanvas.SetActive(true);
        }
        else
        {
            debugCanvas.SetActive(false);
        }
    }

    public void OnClickJewelUp()   // 보석 +1000
    {
        PlayerData.Jewel += 1000;
    }
    public void OnClickHpUp()
    {
        PlayerData.HpTotal.Add(new SimpleHealingPoint(27, 1, 0));
        PlayerData.SaveTotal();
        WalkingSystem.instance.RefreshTotal();
    }
    public void OnClickHpUp2()
    {
        // Works on the value returned by Clone rather than on st_HpPerStepOriginal itself, which
        // OnClickTouchUp does multiply in place.
        SimpleHealingPoint hp = PlayerData.st_HpPerStepOriginal.Clone();
        hp.Mult(1000);
        PlayerData.HpTotal.Add(hp);
        PlayerData.SaveTotal();
        WalkingSystem.instance.RefreshTotal();
    }
    public void OnClickStepUp()     // 걸음 강화레벨 +100레벨
    {
        PlayerData.Lvl_Step += 100;
        // Re-selecting the first main menu makes it redraw with the raised step level.
        MainUISystem.instance.mainMenus[0].OnSelected();
    }
    public void OnClickReset() // 모든 데이터 리셋
    {
        // DeleteAll wipes every stored key, so LoadAll then reloads default values, and each
        // system is re-initialised from them before the app quits.
        PlayerPrefs.DeleteAll();            // 플레이어 데이터 초기화
        PlayerData.LoadAll();

        WalkingSystem.instance.Init();
        MainUISystem.instance.Init();
        SkillSystem.instance.Init();
        Application.Quit();
    }
    public void OnClickSecondUp()   // 초당 획득량 두배
    {
        PlayerData.st_HpPerSecond.Mult(2);
        WalkingSystem.instance.RefreshPerSecond();
    }
    public void OnClickTouchUp()   // 걸음당 획득량 두배
    {
        PlayerData.st_HpPerStepOriginal.Mult(2);
        FormulaDerivator.Calc_ProcessedStep();
    }
    #region Camera debug
    public void OnClickCameraRotUp()
    {
        // Rotate turns the main camera one degree about its local X axis, and the Translate calls
        // below move it 0.1 units along local axes.
        Camera.main.transform.Rotate(1f, 0f, 0f);
    }
    public void OnClickCameraRotDown()
    {
        Camera.main.transform.Rotate(-1f, 0f, 0f);
    }
    public void OnClickCameraYUp()
    {
        Camera.main.transform.Translate(0f, 0.1f, 0f);
    }
    public void OnClickCameraYDown()
    {
        Camera.main.transform.Translate(0f, -0.1f, 0f);
    }
    public void OnClickCameraZUp()
    {
        Camera.main.transform.Translate(0f, 0f, 0.1f);
    }
    public void OnClickCameraZDown()
    {
        Camera.main.transform.Translate(0f, 0f, -0.1f);
    }
    #endregion

    public void OnClickPlanetPlus()
    {
        // Caps the tier at 29: at 28 it becomes 29 and a new star is granted, while at 29 only
        // CheckNewTierStar runs.
        if (PlayerData.StarHighestTier < 29)
        {
            PlayerData.StarHighestTier++;
            EvolutionSystem.instance.GetBrandNewStar();
        }
        WalkingStarManager.instance.CheckNewTierStar();
    }

    public void OnClickSave()
    {
        PlayerData.SaveTotal();
    }
}
