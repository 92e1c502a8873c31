using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 등급테마 개별 오브젝트 스크립트
/// </summary>
public class Element_Star : MonoBehaviour
{
    #region Member Variables

    #pragma warning disable
    public Image img_Icon;
    public Image img_ProgressBar;
    public Text txt_Name;
    public Text txt_Level;
    public Text txt_Value;
    public Text txt_Progress;
    public Text txt_Cost;
    public Text txt_Increase;
    public GameObject go_Condition;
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
