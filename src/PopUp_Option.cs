/*
 * Settings popup that mirrors three on/off flags for effects, music and dialogue, plus the
 * language, all stored in PlayerData. Show pushes the stored values into paired on/off objects and
 * the dropdown; each click handler flips its pair and writes the new value back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp_Option : HidablePanel
{
    /// <summary>
    /// Each setting uses an on object and an off object, with exactly one of them active; the
    /// active one shows the current value.
    /// </summary>
    public GameObject fxOn;
    public GameObject fxOff;
    public GameObject bgmOn;
    public GameObject bgmOff;
    public GameObject dialogueOn;
    public GameObject dialogueOff;
    public Dropdown languageDropdown;

    public override void Show()
    {
        base.Show();

        if (PlayerData.BgmOn)
        {
            bgmOn.SetActive(true);
            bgmOff.SetActive(false);
        }
        else
        {
            bgmOn.SetActive(false);
            bgmOff.SetActive(true);
        }

        if (PlayerData.FxOn)
        {
            fxOn.SetActive(true);
            fxOff.SetActive(false);
        }
        else
        {
            fxOn.SetActive(false);
            fxOff.SetActive(true);
        }
        
        if(PlayerData.DialogueOn)
        {
            dialogueOn.SetActive(true);
            dialogueOff.SetActive(false);
        }
        else
        {
            dialogueOn.SetActive(false);
            dialogueOff.SetActive(true);
        }


        // Sets the dropdown from the enum value, the reverse of the cast in OnChangeLanguage.
        languageDropdown.value = (int)PlayerData.Language;
    }

    public void OnClickFx()
    {
        // The current value is read from which object is active, not from PlayerData, so this
        // relies on Show having synced the pair first.
        if(fxOn.activeSelf)
        {
            fxOn.SetActive(false);
            fxOff.SetActive(true);
            PlayerData.FxOn = false;
        }
        else
        {
            fxOn.SetActive(true);
            fxOff.SetActive(false);
            PlayerData.FxOn = true;

        }
    }

    public void OnClickBgm()
    {
        if(bgmOn.activeSelf)
        {
            bgmOn.SetActive(false);
            bgmOff.SetActive(true);
            PlayerData.BgmOn = false;

        }
        else
        {
            bgmOn.SetActive(true);
            bgmOff.SetActive(false);
            PlayerData.BgmOn = true;

        }
    }

    public void OnClickDialogue()
    {
        if(dialogueOn.activeSelf)
        {
            dialogueOn.SetActive(false);
            dialogueOff.SetActive(true);

            PlayerData.DialogueOn = false;
        }
        else
        {
            dialogueOn.SetActive(true);
            dialogueOff.SetActive(false);

            PlayerData.DialogueOn = true;
        }
    }

    public void OnChangeLanguage()
    {
        // The option index is cast straight to LanguageType, so the dropdown's option order must
        // match the enum's value order.
        PlayerData.Language = (LanguageType)languageDropdown.value;
    }


}
