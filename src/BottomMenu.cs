using UnityEngine;

/// <summary>
/// 하단바 탭들에 부착되는 스크립트
/// </summary>
public abstract class BottomMenu : MonoBehaviour
{
	#region Core Helper Functions

	/// <summary>
	/// 초기화
	/// </summary>
	public abstract void Init();

	/// <summary>
	/// Called when this tab is selected; the default does nothing.
	/// </summary>
	public virtual void OnSelected()
	{
		
	}

	/// <summary>
	/// Gives each tab a place for work at game quit; the default does nothing.
	/// </summary>
	public virtual void OnGameQuit()
	{

	}
	#endregion
}
