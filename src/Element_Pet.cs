/*
 * Holds inspector-assigned UI references for one pet entry, and ConditionSetActive shows or hides
 * its condition object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Element_Pet : MonoBehaviour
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
    #pragma warning restore
    #endregion

    #region Core Helper Functions
    public void ConditionSetActive(bool active)
    {
        go_Condition.SetActive(active);
    }
    #endregion
}
