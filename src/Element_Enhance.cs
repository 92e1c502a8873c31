using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 컬렉션 테마 개별 오브젝트 스크립트
/// </summary>
public class Element_Enhance : MonoBehaviour
{
	#pragma warning disable
	public Image img_Icon;
	public Text txt_Name;
	public Text txt_Explain;
	public Text txt_Level;
	public Text txt_Condition;
	public Text txt_Cost;
	public Text txt_LevelUp;
    public Text txt_Amount;
	public GameObject go_Condition;
	public GameObject go_Locker;
	#pragma warning restore

	// 조건 오브젝트 활성화 메소드
	public void ConditionSetActive (bool active)
	{
		go_Condition.SetActive (active);
	}
}
