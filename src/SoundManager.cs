/*
 * Plays background music chosen by the current scene view and spreads sound effects across two
 * round-robin pools of AudioSources. The music toggle starts or stops the music at once, while the
 * effects toggle only blocks new effects.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource bgmPlayer;
    /// <summary>
    /// Cycled by PlayFx and PlayLowFrequencyFx respectively, each needing at least one source.
    /// Because the pools are separate, PlayFx never cuts off a clip in specialFxPlayer.
    /// </summary>
    public AudioSource[] fxPlayers;
    public AudioSource[] specialFxPlayer;

    private int fxIndex = 0;
    private int specialFxIndex = 0;

    public AudioClip bgmWalking;
    public AudioClip bgmEvolution;
    public AudioClip bgmRunningStep;
    public AudioClip sfx_Button;
    public AudioClip sfx_Button2;

    private bool bgmIsOn = true;
    private bool fxIsOn = true;

    private SoundManager() { }

    private void Awake()
    {
        instance = this;    
    }

    public void BgmOptionSet(bool isOn)
    {
        bgmIsOn = isOn;

        if (isOn)
        {
            bgmPlayer.Play();
        }
        else
        {
            bgmPlayer.Stop();
        }
    }

    public void FxOptionSet(bool isOn)
    {
        fxIsOn = isOn;
    }

    /// <summary>
    /// A view not listed keeps the previous clip. The music restarts from the beginning even when
    /// the clip is unchanged. With music off the clip is still assigned, so a later
    /// BgmOptionSet(true) plays the one for the current view.
    /// </summary>
    public void PlayBgm()
    {
        switch (GameManager.instance.currentSceneView)
        {
            case CurrentSceneView.WalkingView:
                bgmPlayer.clip = bgmWalking;
                break;
            case CurrentSceneView.EvolutionView:
                bgmPlayer.clip = bgmEvolution;
                break;
            case CurrentSceneView.RunningView:
                bgmPlayer.clip = bgmRunningStep;
                break;
        }

        if (bgmIsOn)
        {
            if (bgmPlayer.isPlaying)
            {
                bgmPlayer.Stop();
            }

            bgmPlayer.Play();
        }
    }

    public void StopBgm()
    {
        bgmPlayer.Stop();
    }

    public void PlayFx(AudioClip clip)
    {
        if (fxIsOn == false)
        {
            return;
        }

        // Sources are reused in turn: with 3 sources, calls 1 to 3 use sources 0 to 2, and call 4
        // stops source 0 if it is still playing.
        if (fxPlayers[fxIndex].isPlaying)
        {
            fxPlayers[fxIndex].Stop();
        }

        fxPlayers[fxIndex].clip = clip;
        fxPlayers[fxIndex].Play();

        fxIndex ++;
        if (fxIndex >= fxPlayers.Length)
        {
            fxIndex = 0;
        }
    }

    public void PlayLowFrequencyFx(AudioClip clip)
    {
        if (fxIsOn == false)
        {
            return;
        }

        if (specialFxPlayer[specialFxIndex].isPlaying)
        {
            specialFxPlayer[specialFxIndex].Stop();
        }

        specialFxPlayer[specialFxIndex].clip = clip;
        specialFxPlayer[specialFxIndex].Play();

        specialFxIndex++;
        if (specialFxIndex >= specialFxPlayer.Length)
        {
            specialFxIndex = 0;
        }
    }

    public void PlayButtonFx()
    {
        PlayFx(sfx_Button);
    }

    public void PlayButtonFx2()
    {
        PlayFx(sfx_Button2);
    }
}
