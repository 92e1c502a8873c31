/*
 * Shows one on-screen text message for a little over three seconds and then clears it. Both
 * ShowMessage overloads set the text and then either restart the running countdown or start
 * MessageShowRoutine, so at most one routine clears the text. The enum overload also looks up
 * localized text and moves the label to one of two positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GlobalMessageSystem : MonoBehaviour
{
    public static GlobalMessageSystem instance;

    RectTransform msgRect;

    // show or hide messages on three positions of main top, main bottom, evolution top.
    Vector2 walkingViewMsgPos = new Vector2(0, -500);
    Vector2 evolutionViewMsgPos = new Vector2(0, 540);

    public Text txt_Message;

    /// <summary>
    /// Set at the start of MessageShowRoutine and cleared at its end, so a second call only resets
    /// the timer.
    /// </summary>
    bool isMessageRoutineAlive = false;
    float timer;

    private GlobalMessageSystem()
    {
    }

    void Awake()
    {
        instance = this;

        msgRect = txt_Message.GetComponent<RectTransform>();
    }

    public void ShowMessage(string msg)
    {
        txt_Message.text = msg;

        // Resetting the shared timer gives the new text a full three seconds from now.
        if (isMessageRoutineAlive == true)
            timer = 0;
        else
            StartCoroutine(MessageShowRoutine());
    }

    // this is a version with enumerated predefined messages
    public void ShowMessage(GlobalMessageType type)
    {
        // Row is the message type's integer value and column the language's; a value beyond the
        // table throws.
        txt_Message.text = LanguageManager.globalNotice[(int)type, (int)PlayerData.Language];
        switch (type)
        {
            case GlobalMessageType.NotEnoughJewel:
            case GlobalMessageType.NotEnoughHp:
            case GlobalMessageType.AlreadyMaxLevel:
            case GlobalMessageType.NeedPlanet:
            case GlobalMessageType.AdNotFinished:
            case GlobalMessageType.AdFailed:
                msgRect.anchoredPosition = walkingViewMsgPos;
                break;
            // Types not listed keep whatever position was set last.
            case GlobalMessageType.NeedStorage:
                msgRect.anchoredPosition = evolutionViewMsgPos;
                break;
        }

        if (isMessageRoutineAlive == true)
            timer = 0;
        else
            StartCoroutine(MessageShowRoutine());
    }

    IEnumerator MessageShowRoutine()
    {
        isMessageRoutineAlive = true;

        timer = 0;

        while (true)
        {
            timer += Time.deltaTime;

            // Strict comparison: the text clears on the first frame after more than three seconds
            // have accumulated.
            if (timer > 3)
                break;

            yield return null;
        }

        isMessageRoutineAlive = false;

        txt_Message.text = string.Empty;
    }

}
