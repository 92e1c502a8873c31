using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 걸음테마 오브젝트 개별 스크립트
/// </summary>
public class Element_StepAndSkill : MonoBehaviour
{
    #region Member Variables

    #pragma warning disable
    public Image img_Icon;
    public Text txt_Name;
    public Text txt_Explain;
    public Text txt_Level;
    public Text txt_Condition;
    public Text txt_Cost;
    public Text txt_LevelUp;
    public GameObject heart;
    public GameObject go_Condition;
    public GameObject locker;
    #pragma warning restore
    #endregion

    #region Core Helper Functions

    /// <summary>
    /// 조건 텍스트 오브젝트 활성화 비활성화
    /// </summary>
    /// <param name="active">할당할 값</param>
    public void ConditionSetActive(bool active)
    {
        go_Condition.SetActive(active);
    }
    #endregion
}
