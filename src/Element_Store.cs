/*
 * Holds UI references for one store entry and toggles its condition object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Element_Store : MonoBehaviour
{
	public Image img_Icon;
	public Text txt_Name;
	public Text txt_Cost;
	public Text txt_Time;
	public GameObject go_Condition;

	public void ConditionSetActive(bool active)
    {
		go_Condition.SetActive(active);
    }
}
