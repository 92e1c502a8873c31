/*
 * A tappable message pickup that hides itself in Awake. Once enabled, it idles for 60 seconds
 * before hiding. A tap asks MainUISystem for a cheer message, plays a sound and hides it.
 */
using System.Collections;
using UnityEngine;

public class MessageObject : MonoBehaviour
{
    public AudioClip sfx_Open;
    Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        gameObject.SetActive(false);
    }

    public void EnableObject()
    {
        StartCoroutine(TimerRoutine());
    }

    IEnumerator TimerRoutine()
    {
        animator.Play("Message_Idle", 0, 0);

        yield return new WaitForSeconds(60f);

        gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        MainUISystem.instance.CheerUpMsgGen();
        SoundManager.instance.PlayLowFrequencyFx(sfx_Open);
        gameObject.SetActive(false);
    }
}
