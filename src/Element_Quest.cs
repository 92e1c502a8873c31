/*
 * Holds inspector-assigned UI references for one quest entry, including a progress bar image and a
 * blocking overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class Element_Quest : MonoBehaviour
{
    #region Member Variables

    #pragma warning disable
    public Image img_Icon;
    public Image img_ProgressBar;
    public Text txt_Explain;
    public Text txt_Progress;
    public Text txt_Reward;
    public Text txt_Block;
    public GameObject go_Block;
    #pragma warning restore
    #endregion
}
