/*
 * Drives the orbit view of collected stars: a touch drag spins and tilts the orbit with inertia, a
 * pinch zooms it, and full spins pay out healing points when the spin-step skill is on. Init lays
 * the stars out on up to three rings, restores each tier's charge seconds from PlayerPrefs, and
 * starts one charge coroutine per tier plus the endless orbit coroutine. OnGameQuit writes the
 * charge seconds back. Clicking a charged star or pet adds its reward to PlayerData.HpTotal, and
 * for stars it restarts charging. Arrays are indexed by tier from 1, and the loops shown never
 * touch slot 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class WalkingStarManager : MonoBehaviour
{
    public static WalkingStarManager instance;

    public AudioClip sfx_Spin;
    public AudioClip sfx_GetHp;
    public ParticleSystem onClickParticle;
    public Transform orbit;
    public Transform bgStarOrbit;

    const float zoomSpeed = 0.0005f;

    const float rotateSpeed = 0.1f;
    const float bgStarSpeedRate = 0.1f;
    /// <summary>
    /// Serves both as the free-spin speed in degrees per second above which the spin sound plays
    /// and as the positive full-turn angle.
    /// </summary>
    const float soundThreshold = 360;
    /// <summary>
    /// Degrees turned about the orbit's local Z since the last full turn, or for the sound counter
    /// since the last quarter turn.
    /// </summary>
    float accumulateRotation;
    float accumulateRotationForSound;

    /// <summary>
    /// inertiaRate times currentInertiaVector.x is the free spin in degrees per second; the vector
    /// holds the smoothed drag velocity in scaled pixels per second.
    /// </summary>
    float inertiaRate;
    Vector2 currentInertiaVector = Vector2.zero;

    Vector3 scaleMax = new Vector3(1.3f, 1.3f, 1.3f);
    /// <summary>
    /// This is the zoom floor; SetOrbitScale replaces scaleMax according to the highest tier.
    /// </summary>
    Vector3 scaleMin = new Vector3(0.8f, 0.8f, 0.8f);

    public Planet[] stars = new Planet[PlayerData.combineStarVariarity];
    public Menu_Star starMenu;
    public SpriteRenderer[] starRenderers = new SpriteRenderer[PlayerData.combineStarVariarity];
    /// <summary>
    /// Seconds charged per tier, saved under "pp_" plus the tier.
    /// </summary>
    int[] planetProcesses = new int[PlayerData.combineStarVariarity];

    /// <summary>
    /// These are the ring capacities: tiers 1–5 sit on ring 1, tiers 6–15 on ring 2 and tiers 16–29
    /// on ring 3.
    /// </summary>
    const int firstOrbitPlanetCount = 5;
    const int secondOrbitPlanetCount = 10;
    const int thirdOrbitPlanetCount = 14;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Renderers are cached for every tier slot, active or not, because the orbit loop updates all
    /// stars each frame.
    /// </summary>
    public void Init()
    {
        SetPlanetPos();

        for (int i = 1; i <= PlayerData.StarHighestTier; ++i)
        {
            stars[i].gameObject.SetActive(true);
            // A stored value at or above the tier's charge time makes its routine complete at the
            // first check.
            planetProcesses[i] = PlayerPrefs.GetInt("pp_" + i, 0);
            StartCoroutine(StarHpCreateRoutine(i));
        }
        for (int i = PlayerData.StarHighestTier + 1; i < PlayerData.combineStarVariarity; ++i)
        {
            stars[i].gameObject.SetActive(false);
        }
        for (int i = 1; i < PlayerData.combineStarVariarity; ++i)
            starRenderers[i] = stars[i].GetComponent<SpriteRenderer>();

        StartCoroutine(OrbitalControlRoutine());
    }
    /// <summary>
    /// Only tiers up to the current highest are written.
    /// </summary>
    public void OnGameQuit()
    {
        for (int i = 1; i <= PlayerData.StarHighestTier; ++i)
        {
            PlayerPrefs.SetInt("pp_" + i, planetProcesses[i]);
        }
    }
    IEnumerator OrbitalControlRoutine()
    {
        SetOrbitScale();
        bool zoomFlag = false;
        bool inertiaIsDecreasing = false;
        bool moveFlag = false;
        Vector2 prevMousePos = Vector3.zero;
        Vector2 prevTouchPos0 = Vector2.zero;
        Vector2 prevTouchPos1 = Vector2.zero;

        // Both orbits start tilted -150° about world X. orbitalRotAccumulation measures tilt from
        // this start and is held within [-30, 150].
        orbit.Rotate(-150, 0, 0, Space.World);
        bgStarOrbit.Rotate(-150, 0, 0, Space.World);

        const float orbitalMaxRotX = 150;
        const float orbitalMinRotX = -30;
        float orbitalRotAccumulation = 0;

        while (true)
        {
            // Input and visuals update only in the walking view; otherwise the coroutine just
            // yields, so drag and zoom state freezes until the view returns.
            if (GameManager.instance.currentSceneView == CurrentSceneView.WalkingView)
            {
                // After a release, inertiaRate starts at 1 and shrinks by (1 − 0.2·dt) each frame.
                // At 60 fps that is about 0.9967 per frame, which reaches the 0.02 floor after
                // roughly 1170 frames (about 19.5 s). It then stays at 0.02, so 2% of the last
                // drag speed keeps the orbit turning.
                if (inertiaIsDecreasing)
                {
                    inertiaRate *= (1 - (Time.deltaTime * 0.2f));
                    if (inertiaRate < 0.02f)
                    {
                        inertiaRate = 0.02f;
                        inertiaIsDecreasing = false;
                    }
                }
                // The inertia spin is counted with the same sign as the orbit rotation below, as
                // the drag code counts its rotation.
                accumulateRotationForSound -= Time.deltaTime * inertiaRate * currentInertiaVector.x;
                accumulateRotation -= Time.deltaTime * inertiaRate * currentInertiaVector.x;

                orbit.Rotate(0, 0,
                    -Time.deltaTime * inertiaRate * currentInertiaVector.x, Space.Self);
                bgStarOrbit.Rotate(0, 0,
                    Time.deltaTime * inertiaRate * currentInertiaVector.x * bgStarSpeedRate, Space.World);
                // A drag starts only from a single touch in the upper half that is not over UI and
                // not ending. Once started, it follows the finger anywhere until the touch count
                // stops being one.
                if (Input.touchCount == 1)
                {
                    if (moveFlag ||
                        (Input.GetTouch(0).position.y > Screen.height * 0.5f &&
                        !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) &&
                        Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled))
                    {
                        if (!moveFlag)
                        {
                            // Clearing the vector stops the free spin the moment a new drag
                            // begins.
                            currentInertiaVector = Vector2.zero;
                            prevMousePos = Input.touches[0].position;
                            moveFlag = true;
                            inertiaIsDecreasing = false;
                        }

                        // A 100-pixel move right gives vec2.x = 40, which turns the orbit -4°
                        // about its local Z and the background stars +0.4°. A 100-pixel move up
                        // tilts the orbit +20° about world X.
                        Vector2 vec2 = (Input.touches[0].position - prevMousePos) * 0.4f;
                        accumulateRotationForSound -= rotateSpeed * vec2.x;
                        accumulateRotation -= rotateSpeed * vec2.x;
                        orbit.Rotate(0, 0,
                            -rotateSpeed * vec2.x, Space.Self);
                        orbit.Rotate(rotateSpeed * vec2.y * 5, 0, 0, Space.World);
                        bgStarOrbit.Rotate(0, 0,
                            rotateSpeed * vec2.x * bgStarSpeedRate, Space.Self);

                        orbitalRotAccumulation += rotateSpeed * vec2.y * 5;
                        // Any overshoot past a limit is rotated back, so the tilt stops exactly at
                        // 150 or -30 from the start.
                        if (orbitalRotAccumulation > orbitalMaxRotX)
                        {
                            orbit.Rotate(orbitalMaxRotX - orbitalRotAccumulation, 0, 0, Space.World);
                            orbitalRotAccumulation = orbitalMaxRotX;
                        }
                        else if (orbitalRotAccumulation < orbitalMinRotX)
                        {
                            orbit.Rotate(orbitalMinRotX - orbitalRotAccumulation, 0, 0, Space.World);
                            orbitalRotAccumulation = orbitalMinRotX;
                        }

                        prevMousePos = Input.touches[0].position;
                        // Smooths the per-second drag velocity with weight 10·dt (about 0.17 at 60
                        // fps); the result becomes the release speed.
                        currentInertiaVector = Vector2.Lerp(currentInertiaVector, vec2 / Time.deltaTime, Time.deltaTime * 10);
                    }
                }
                else
                {
                    // Any touch count other than one ends a drag and starts the inertia decay at
                    // full rate.
                    if (moveFlag)
                    {
                        moveFlag = false;
                        inertiaIsDecreasing = true;
                        inertiaRate = 1f;
                    }
                }
                // Every quarter turn, the spin sound plays only when the free spin exceeds 360°/s,
                // and with spin-step on the walking system gets a quarter-spin call.
                if (accumulateRotationForSound > 90 || accumulateRotationForSound < -90)
                {
                    accumulateRotationForSound = 0;
                    if (Mathf.Abs(inertiaRate * currentInertiaVector.x) > soundThreshold)
                    {
                        SoundManager.instance.PlayFx(sfx_Spin);
                    }
                    if (SkillSystem.instance.IsSpinStepOn)
                    {
                        WalkingSystem.instance.QuaterSpinProcess();
                    }
                }
                // Every full turn in either direction, with spin-step on, steps are credited and a
                // fixed number of healing points is added and shown.
                if (accumulateRotation > soundThreshold || accumulateRotation < -360)
                {
                    accumulateRotation = 0;
                    if (SkillSystem.instance.IsSpinStepOn)
                    {
                        WalkingSystem.instance.OneSpinProcess(PlayerData.sk_SpinStepRatio);
                        PlayerData.HpTotal.Add(PlayerData.sk_SpinStepHpPerSpin);
                        WalkingSystem.instance.RefreshTotal();
                        TotalHpEffect.instance.EmitSpin("+" + PlayerData.sk_SpinStepHpPerSpin.ToString());
                    }
                }
                // Pinch zoom needs both touches in the upper half; its first frame only records
                // their positions.
                if (Input.touchCount == 2)
                {
                    if (Input.GetTouch(0).position.y > Screen.height * 0.5f)
                    {
                        if (Input.GetTouch(1).position.y > Screen.height * 0.5f)
                        {
                            if (!zoomFlag)
                            {
                                prevTouchPos0 = Input.GetTouch(0).position;
                                prevTouchPos1 = Input.GetTouch(1).position;
                                zoomFlag = true;
                            }

                            // Scale changes by 0.0005 per pixel of change in finger distance, so
                            // spreading 200 pixels adds 0.1; the result is then held within [0.8,
                            // scaleMax].
                            float prevDist = zoomSpeed * (prevTouchPos0 - prevTouchPos1).magnitude;
                            float dist = zoomSpeed * (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
                            orbit.localScale += new Vector3(dist - prevDist, dist - prevDist, dist - prevDist);

                            if (orbit.localScale.x > scaleMax.x)
                            {
                                orbit.localScale = scaleMax;
                            }
                            else if (orbit.localScale.x < scaleMin.x)
                            {
                                orbit.localScale = scaleMin;
                            }

                            prevTouchPos0 = Input.GetTouch(0).position;
                            prevTouchPos1 = Input.GetTouch(1).position;
                        }
                    }
                }
                else
                {
                    zoomFlag = false;
                }

                // Each frame, stars undo the orbit's rotation by resetting to identity, then
                // shrink and fade with world z: z = 0 gives scale 0.75 and full alpha, and z = 2
                // gives scale 0.6 and alpha 0.4.
                for (int i = 1; i < PlayerData.combineStarVariarity; ++i)
                {
                    stars[i].transform.rotation = Quaternion.identity;
                    stars[i].transform.localScale = new Vector3(6 / (8.0f + stars[i].transform.position.z),
                        6 / (8.0f + stars[i].transform.position.z), 1);
                    starRenderers[i].color = new Color(1, 1, 1, 1 - stars[i].transform.position.z * 0.3f);
                }
            }
            yield return null;
        }
    }
    /// <summary>
    /// Activates tiers unlocked since Init and starts their charge routines, then re-lays every
    /// ring, since the spacing on a ring depends on how many stars it holds.
    /// </summary>
    public void CheckNewTierStar()
    {
        for (int i = 1; i <= PlayerData.StarHighestTier; ++i)
        {
            if (!stars[i].gameObject.activeSelf)
            {
                stars[i].gameObject.SetActive(true);
                StartCoroutine(StarHpCreateRoutine(i));
            }
        }
        SetPlanetPos();
    }
    /// <summary>
    /// Charge time is 30 seconds per tier index, so tier 3 needs 90 s. Progress rises by one per
    /// WaitForSeconds(1), and the bar and text update before each wait. The outer loop runs once:
    /// at full charge the star is marked and the coroutine ends, so a new one must be started after
    /// collection.
    /// </summary>
    IEnumerator StarHpCreateRoutine(int index)
    {
        int timeInterval = index * 30;
        while (true)
        {
            while (planetProcesses[index] < timeInterval)
            {
                starMenu.elements[index].img_ProgressBar.fillAmount =
                    (float)planetProcesses[index] / timeInterval;
                starMenu.elements[index].txt_Progress.text = planetProcesses[index] + "/" + timeInterval;
                yield return new WaitForSeconds(1);
                planetProcesses[index] += 1;
            }
            starMenu.elements[index].img_ProgressBar.fillAmount = 1;
            starMenu.elements[index].txt_Progress.text = timeInterval + "/" + timeInterval;
            stars[index].PlanetFullCharged();
            break;
        }
    }
    public void OnClickFullChargedPlanet(int index, Vector3 planetPos)
    {
        onClickParticle.transform.position = stars[index].transform.position;
        onClickParticle.Emit(10);
        
        // The reward is the tier's star power times its charge seconds (index·30), so tier 3 pays
        // 90 times its power.
        SimpleHealingPoint addPoint = PlayerData.GetStarPower(index).Clone();
        addPoint.Mult(index * 30);
        PlayerData.HpTotal.Add(addPoint);
        WalkingSystem.instance.RefreshTotal();
        TotalHpEffect.instance.Emit(
            "+" + addPoint.ToString(),
            GameManager.perspectiveCamera.WorldToScreenPoint(planetPos));
        SoundManager.instance.PlayLowFrequencyFx(sfx_GetHp);

        // Resetting progress first makes the new routine charge from zero.
        planetProcesses[index] = 0;
        StartCoroutine(StarHpCreateRoutine(index));
    }
    /// <summary>
    /// A pet pays 100 times its per-second healing points; nothing restarts charging here.
    /// </summary>
    public void OnClickFullChargedPet(int index, Vector3 petPos)
    {
        onClickParticle.transform.position = petPos;
        onClickParticle.Emit(10);
        
        SimpleHealingPoint addPoint = PlayerData.pet_HpPerSecond[index].Clone();
        addPoint.Mult(100);
        PlayerData.HpTotal.Add(addPoint);
        WalkingSystem.instance.RefreshTotal();
        TotalHpEffect.instance.Emit("+" + addPoint.ToString(),
            GameManager.perspectiveCamera.WorldToScreenPoint(petPos));
        SoundManager.instance.PlayLowFrequencyFx(sfx_GetHp);
    }

    public void SpinStepEffectOn()
    {
        for (int i = 1; i <= PlayerData.StarHighestTier; ++i)
            stars[i].SpinStepOn();
    }
    public void SpinStepEffectOff()
    {
        for (int i = 1; i <= PlayerData.StarHighestTier; ++i)
            stars[i].SpinStepOff();
    }
    /// <summary>
    /// With highest tier 8, ring 1 gets 5 stars (tiers 1–5) 72° apart and ring 2 gets 3 stars
    /// (tiers 6–8) 120° apart. With tier 20, the third ring gets 5. Tiers beyond 29 are not placed.
    /// </summary>
    void SetPlanetPos()
    {
        int firstOrbitCount = Mathf.Min(PlayerData.StarHighestTier, firstOrbitPlanetCount);
        int secondOrbitCount = 0;
        int thirdOrbitCount = 0;
        if (PlayerData.StarHighestTier > 5)
            secondOrbitCount = Mathf.Min(PlayerData.StarHighestTier - firstOrbitPlanetCount, 10);
        if (PlayerData.StarHighestTier > 15)
            thirdOrbitCount = Mathf.Min(PlayerData.StarHighestTier - firstOrbitPlanetCount - secondOrbitPlanetCount, thirdOrbitPlanetCount);

        for (int i = 0; i < firstOrbitCount; ++i)
        {
            stars[i + 1].transform.localPosition = CalcPlanetPos(1.0f, firstOrbitCount, i);
        }
        for (int i = 0; i < secondOrbitCount; ++i)
        {
            stars[i + 1 + firstOrbitPlanetCount].transform.localPosition = CalcPlanetPos(2.0f, secondOrbitCount, i);
        }
        for (int i = 0; i < thirdOrbitCount; ++i)
        {
            stars[i + 1 + firstOrbitPlanetCount + secondOrbitPlanetCount].transform.localPosition = CalcPlanetPos(3.0f, thirdOrbitCount, i);
        }
    }
    /// <summary>
    /// Spaces index evenly on a circle of the given radius in the local XY plane at angle
    /// 2π·index/count, so count 4 with index 1 gives (0, radius, 0).
    /// </summary>
    Vector3 CalcPlanetPos(float radius, int maxCountInOrbit, int index)
    {
        float localRatio = (2.0f * index) / maxCountInOrbit;
        return new Vector3(radius * Mathf.Cos(Mathf.PI * localRatio), radius * Mathf.Sin(Mathf.PI * localRatio), 0);
    }

    /// <summary>
    /// Fewer rings allow more zoom: the maximum scale is 2.5 up to tier 5, 1.7 up to tier 15 and
    /// 1.3 above that. A scale already above the new maximum is cut down to it.
    /// </summary>
    public void SetOrbitScale()
    {
        if (PlayerData.StarHighestTier <= 5)
        {
            scaleMax = new Vector3(2.5f, 2.5f, 2.5f);
        }
        else if (PlayerData.StarHighestTier <= 15)
        {
            scaleMax = new Vector3(1.7f, 1.7f, 1.7f);
        }
        else
        {
            scaleMax = new Vector3(1.3f, 1.3f, 1.3f);
        }
        if (orbit.localScale.x > scaleMax.x)
        {
            orbit.localScale = scaleMax;
        }
    }
    /// <summary>
    /// Sets a free spin of 200 × 0.05 = 10°/s, negative about the orbit's local Z. It decays only
    /// if a released drag's decay is still running, and the next drag clears it.
    /// </summary>
    public void TutorialInit()
    {
        currentInertiaVector = new Vector2(200, 0);
        inertiaRate = 0.05f;
    }
}
