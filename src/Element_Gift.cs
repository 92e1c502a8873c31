using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 선물 테마 개별 오브젝트 스크립트
/// </summary>
public class Element_Gift : MonoBehaviour
{    
	#pragma warning disable
	public Image img_Icon;
	public Text txt_Name;
	public Text txt_Time;
	public Text txt_Reward;
	public GameObject go_Condition;
	public GameObject go_Lock;
	#pragma warning restore

	// 조건 오브젝트 활성화 메소드
	public void ConditionSetActive(bool active)
    {
		go_Condition.SetActive(active);
    }
}
