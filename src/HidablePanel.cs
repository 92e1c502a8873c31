/*
 * Slide-in panel base: Awake stores the anchored position, Start hides the panel, Show moves it to
 * the anchor origin and activates it, and Hide restores the stored position and deactivates it.
 */
using UnityEngine;

/// <summary>
/// 상점, 테마, 설정 패널 스크립트
/// </summary>
public class HidablePanel : MonoBehaviour
{
    protected RectTransform rect;

    protected Vector2 originPos;

    protected virtual void Awake()
    {
        rect = GetComponent<RectTransform>();
        originPos = rect.anchoredPosition;
    }

    protected virtual void Start()
    {
        gameObject.SetActive(false);
    }


	public virtual void Init()
	{

	}
    public virtual void Hide()
    {
        rect.anchoredPosition = originPos;
        gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        rect.anchoredPosition = Vector2.zero;
        gameObject.SetActive(true);
    }

	public virtual void OnGameQuit()
	{

	}
}
