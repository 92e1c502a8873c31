/*
 * Holds inspector-assigned UI references for one skin entry, such as its bonus, cost, jewel and
 * purchase-button elements, and ConditionSetActive shows or hides its condition object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 스킨테마 오브젝트 개별 스크립트
/// </summary>
public class Element_Skin : MonoBehaviour
{
    #region Member Variables

    #pragma warning disable
    public Image img_Icon;
    public Text txt_Name;
    public GameObject go_Bonus;
    public Text txt_Bonus;
    public Text txt_Condition;
    public Text txt_Purchase;
    public Text txt_Cost;
    public GameObject go_Jewel;
    public GameObject go_Condition;
    public Image img_Button;
    #pragma warning restore
    #endregion

    #region Core Helper Functions
    public void ConditionSetActive(bool active)
    {
        go_Condition.SetActive(active);
    }
    #endregion
}
