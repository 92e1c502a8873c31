using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The walking screen: a tap walks one step and pays its HP, taps gather in a pool that turns into
/// dream seeds, dropped items wait on the road, and pets pay their HP every second.
/// </summary>
public class WalkingSystem : MonoBehaviour
{
    public static WalkingSystem instance;

    public Spine.Unity.SkeletonAnimation charAnimator;
    public WalkingRoad walkingRoad;

    public Text txt_HpTotal;
    public Text txt_Jewel;
    public Text txt_HpPerStep;
    public Text txt_HpPerSecond;
    public Text txt_Star;

    public ParticleSystem particle_Fragment;
    public ParticleSystem particle_Jewel;

    /// <summary>
    /// How far the road scrolls for one step; it must stay below one road tile.
    /// </summary>
    const float roadShiftPerStep = 0.1f;

    /// <summary>
    /// Taps not yet turned into seeds, saved under "scfsc".
    /// </summary>
    int starCreateFromStepCount;

    Coroutine hpPerSecondRoutine;
    Coroutine autoCreateRoutine;

    private WalkingSystem()
    {
    }

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        starCreateFromStepCount = PlayerPrefs.GetInt("scfsc", 0);

        RefreshTotal();
        RefreshJewel();
        RefreshPerStep();
        RefreshPerSecond();
        RefreshStar();

        // Init may run again (debug reset), so the old routines are stopped first.
        if (hpPerSecondRoutine != null) StopCoroutine(hpPerSecondRoutine);
        if (autoCreateRoutine != null) StopCoroutine(autoCreateRoutine);
        hpPerSecondRoutine = StartCoroutine(HpPerSecondRoutine());
        autoCreateRoutine = StartCoroutine(AutoCreateRoutine());
    }

    public void OnGameQuit()
    {
        PlayerPrefs.SetInt("scfsc", starCreateFromStepCount);
    }

    public void OnClickBg()
    {
        PlayerData.HpTotal.Add(PlayerData.st_HpPerStepProcessed);
        RefreshTotal();
        TotalHpEffect.instance.Emit("+" + PlayerData.st_HpPerStepProcessed);

        WalkOneStep();
        SkillSystem.instance.FeverStepCoolDown(1);

        starCreateFromStepCount++;
        FragmentFullCheck();
    }

    /// <summary>
    /// Makes one seed from the pool when it is full and the walking storage has room; otherwise
    /// the taps wait in the pool for the next check.
    /// </summary>
    public void FragmentFullCheck()
    {
        if (starCreateFromStepCount >= PlayerData.se_TouchPerOneStar
            && PlayerData.CreatedStarsInWalking < PlayerData.se_MaxStarInWalking)
        {
            starCreateFromStepCount -= PlayerData.se_TouchPerOneStar;
            CreateSeed();
        }
    }

    void CreateSeed()
    {
        // One seed in se_JewelDreamFrag is a jewel seed once that enhancement is bought.
        if (PlayerData.Lvl_JewelDreamFrag > 0 && Random.Range(0, PlayerData.se_JewelDreamFrag) == 0)
        {
            ItemManager.instance.CreateJewelDreamFragment();
        }
        else
        {
            ItemManager.instance.CreateDreamFragment();
        }
        PlayerData.Quest_StarCreateCount++;
    }

    /// <summary>
    /// A dropped item stays on the road until its "OnRoad" clip ends, whose event calls
    /// ItemOnTheRoad.OnRoadAnimationEnd.
    /// </summary>
    public void RegisterItem(GameObject item)
    {
        item.GetComponent<Animator>().Play("OnRoad");
    }

    public void DestroyItem(Animator item)
    {
        Destroy(item.gameObject);
    }

    public void RefreshTotal()
    {
        txt_HpTotal.text = PlayerData.HpTotal.ToString();
    }

    public void RefreshJewel()
    {
        txt_Jewel.text = PlayerData.Jewel.ToString();
    }

    public void RefreshPerStep()
    {
        txt_HpPerStep.text = PlayerData.st_HpPerStepProcessed.ToString();
    }

    public void RefreshPerSecond()
    {
        txt_HpPerSecond.text = PlayerData.st_HpPerSecond.ToString();
    }

    public void RefreshStar()
    {
        txt_Star.text = PlayerData.CreatedStarsInWalking + " / " + PlayerData.se_MaxStarInWalking;
    }

    public void FragmentGetEffect()
    {
        particle_Fragment.Emit(10);
    }

    public void JewelPlusEffecting()
    {
        particle_Jewel.Emit(10);
    }

    /// <summary>
    /// Spin Step: a quarter turn of the orbit walks one step of scenery.
    /// </summary>
    public void QuaterSpinProcess()
    {
        WalkOneStep();
    }

    /// <summary>
    /// Spin Step: a full turn counts as ratio taps for the seed pool and the fever charge; the
    /// caller pays its HP.
    /// </summary>
    public void OneSpinProcess(int ratio)
    {
        SkillSystem.instance.FeverStepCoolDown(ratio);
        starCreateFromStepCount += ratio;
        FragmentFullCheck();
    }

    void WalkOneStep()
    {
        charAnimator.AnimationName = "walk";
        walkingRoad.ShiftRoads(roadShiftPerStep);
    }

    IEnumerator HpPerSecondRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            PlayerData.HpTotal.Add(PlayerData.st_HpPerSecond);
            RefreshTotal();
        }
    }

    IEnumerator AutoCreateRoutine()
    {
        while (true)
        {
            // Waits a frame at a time until auto-create is bought in the enhance menu.
            if (PlayerData.Lvl_AutoCreate == 0)
            {
                yield return null;
                continue;
            }

            yield return new WaitForSeconds(PlayerData.se_AutoCreate);
            if (PlayerData.CreatedStarsInWalking < PlayerData.se_MaxStarInWalking)
            {
                CreateSeed();
            }
        }
    }
}
