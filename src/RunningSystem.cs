/*
 * Runs a three-lane endless runner: the road scrolls, obstacles and pickups spawn in rows and move
 * toward the player, and distance, healing power and gems are tallied. Init resets the state and
 * starts three coroutines (scrolling and movement, speed increase, row spawning) that all read the
 * shared roadSpeed. Pickups reported by RunningObject add to the tallies and fly an icon to the
 * counter; hitting an obstacle stops every coroutine and shows the game-over panel. Rewards reach
 * PlayerData only when OnClickExit runs, which also clears the remaining objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;

public class RunningSystem : MonoBehaviour
{
    //Singleton
    public static RunningSystem instance;

    //Sfx
    public AudioClip sfx_Heart;
    public AudioClip sfx_Jewel;
    public AudioClip sfx_Death;
    public AudioClip sfx_GameOver;

    //Effects
    public Transform effectParent;

    //Game Objects
    public Spine.Unity.SkeletonAnimation character;
    public List<Transform> roadTexture = new List<Transform>(); //startY : 14.28f yInterval : 7.14f,
    public HidablePanel gameOverPanel;

    //References
    public Text txt_BestMeter;
    public Text txt_CurrentMeter;
    public Image btn_Left;
    public Image btn_Right;
    public Text txt_PlusHp;
    public Text txt_PlusJewel;
    public Text txt_ResultHeart;
    public Text txt_ResultJewel;

    public Sprite sprite_LeftIdle;
    public Sprite sprite_LeftDown;
    public Sprite sprite_RightIdle;
    public Sprite sprite_RightDown;

    //Object Pool
    public Transform objectPool;
    public GameObject prefabHeartObject;
    public GameObject prefabDeathObject;
    public GameObject prefabJewelObject;
    public GameObject prefabHeartImage;
    public GameObject prefabJewelImage;

    public RectTransform heartTargetTr;
    public RectTransform jewelTargetTr;

    //Fixed Constance
    private const float obejctMinY = -10f;
    /// <summary>
    /// Every object spawns here and is steered into its lane by RunningObject.
    /// </summary>
    private static readonly Vector3 objectStartPos = new Vector3(0f, 8.5f, -0.5f);
    /// <summary>
    /// Used both as the lane bound and as the move amount, so each button press shifts the
    /// character by 2.7.
    /// </summary>
    private const float characterMinX = -2.7f;
    private const float characterMaxX = 2.7f;
    private const float characterSpeed = 2.5f;

    //Logic
    private float roadSpeed = 2f;
    private float roadInterval = 7.14f;
    /// <summary>
    /// A road tile that drops below minY is moved up by four roadInterval steps and sent to the
    /// back of the list.
    /// </summary>
    private float minY = -12f;
    private SimpleHealingPoint hpPerObject;
    private HealingPoint currentGetHp;
    private int currentGetJewel;
    int currentMeter;
    int bestMeter;
    Coroutine heartGetAnimationRoutine;
    Coroutine jewelGetAnimationRoutine;
    /// <summary>
    /// Obstacle row code: 4 adds one on the Right lane, 2 Middle and 1 Left, so 5 blocks Right and
    /// Left; 0 is an empty row.
    /// </summary>
    int recentDeathObjectPos;
    /// <summary>
    /// Spawned objects in creation order, so index 0 is the oldest and lowest; collected pickups
    /// leave null entries until RunningGameRoutine prunes them.
    /// </summary>
    List<RunningObject> objects = new List<RunningObject>();
    /// <summary>
    /// Flying pickup icons still alive, kept so a game over can destroy the ones whose coroutines
    /// it stops.
    /// </summary>
    List<GameObject> effectPool = new List<GameObject>();

    RunningSystem() { }

    #region Lifecycle
    private void Awake()
    {
        instance = this;
        // Best distance stored under "r_best"; PlayerPrefs yields 0 before the first game.
        bestMeter = PlayerPrefs.GetInt("r_best");
    }
    #endregion

    #region Public
    public void Init()
    {
        // Counter icons are reset to normal size because a game over can stop their pop animation
        // midway.
        heartTargetTr.localScale = Vector3.one;
        jewelTargetTr.localScale = Vector3.one;

        txt_BestMeter.text = "BEST  " + bestMeter + "M";
        txt_CurrentMeter.text = "0M";
        currentMeter = 0;
        character.transform.localPosition = new Vector3(0f, -4f, -1.72f);
        roadSpeed = 2.0f;
        currentGetHp = new HealingPoint();
        currentGetJewel = 0;

        hpPerObject = PlayerData.st_HpPerStepOriginal.Clone();
        hpPerObject.Mult(PlayerData.sk_RunningStepBonusRatio);

        txt_PlusHp.text = currentGetHp.ToString();
        txt_PlusJewel.text = "0";

        character.AnimationName = "walk";
        character.timeScale = roadSpeed;

        // These three coroutines share roadSpeed and objects and run until OnCollisionDeath stops
        // all coroutines on this component.
        StartCoroutine(RunningGameRoutine());
        StartCoroutine(SpeedUpRoutine());
        StartCoroutine(ObjectGenerationRoutine());
    }

    public void OnCollisionHeart(Vector3 itemPos)
    {
        SoundManager.instance.PlayFx(sfx_Heart);
        currentGetHp.Add(hpPerObject);
        txt_PlusHp.text = currentGetHp.ToString();
        StartCoroutine(HeartLerpRoutine(itemPos));
    }
    public void OnCollisionJewel(Vector3 itemPos)
    {
        SoundManager.instance.PlayFx(sfx_Jewel);
        currentGetJewel++;
        txt_PlusJewel.text = currentGetJewel.ToString();
        StartCoroutine(JewelLerpRoutine(itemPos));
    }
    public void OnCollisionDeath()
    {
        SoundManager.instance.StopBgm();

        SoundManager.instance.PlayFx(sfx_Death);
        SoundManager.instance.PlayLowFrequencyFx(sfx_GameOver);

        // Stopping all coroutines halts scrolling, spawning, speed-up and any in-flight icon
        // routines, so their icons are destroyed here instead.
        StopAllCoroutines();
        for (int i = 0; i < effectPool.Count; i++)
        {
            Destroy(effectPool[i]);
        }
        effectPool.Clear();
        character.AnimationName = "stop";
        character.timeScale = 1f;

        gameOverPanel.Show();
        txt_ResultHeart.text = txt_PlusHp.text;
        txt_ResultJewel.text = txt_PlusJewel.text;
        // Only the best distance is saved here; the collected healing power and gems are credited
        // later in OnClickExit.
        PlayerPrefs.SetInt("r_best", bestMeter);
    }
    #endregion

    #region Private
    IEnumerator HeartLerpRoutine(Vector3 itemPos)
    {
        Transform effectObject = Instantiate(prefabHeartImage, effectParent).transform;
        effectPool.Add(effectObject.gameObject);
        float timer = 0f;
        effectObject.position = Camera.main.WorldToScreenPoint(itemPos);
        while (true)
        {
            timer += Time.deltaTime;
            // Each frame the icon covers 10% of its remaining distance to the counter and shrinks
            // by 0.6 per second; after one second it is removed.
            effectObject.position = Vector2.Lerp(effectObject.position, heartTargetTr.position, 0.1f);
            effectObject.localScale -= new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime) * 0.6f;
            if (timer > 1f)
            {
                Destroy(effectObject.gameObject);
                effectPool.RemoveAt(0);
                break;
            }
            yield return null;
        }
        if (heartGetAnimationRoutine != null)
        {
            StopCoroutine(heartGetAnimationRoutine);
        }
        // A running pop on the same counter is stopped first so the two routines do not fight over
        // its scale.
        heartGetAnimationRoutine = StartCoroutine(GetAnimationRoutine(heartTargetTr));
    }

    /// <summary>
    /// Same flight and pop as HeartLerpRoutine, aimed at the gem counter.
    /// </summary>
    IEnumerator JewelLerpRoutine(Vector3 itemPos)
    {
        Transform effectObject = Instantiate(prefabJewelImage, effectParent).transform;
        effectPool.Add(effectObject.gameObject);
        float timer = 0f;
        effectObject.position = Camera.main.WorldToScreenPoint(itemPos);
        while (true)
        {
            timer += Time.deltaTime;
            effectObject.position = Vector2.Lerp(effectObject.position, jewelTargetTr.position, 0.1f);
            effectObject.localScale -= new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime) * 0.6f;
            if (timer > 1f)
            {
                effectPool.RemoveAt(0);
                Destroy(effectObject.gameObject);
                break;
            }
            yield return null;
        }
        if (jewelGetAnimationRoutine != null)
        {
            StopCoroutine(jewelGetAnimationRoutine);
        }
        jewelGetAnimationRoutine = StartCoroutine(GetAnimationRoutine(jewelTargetTr));
    }

    IEnumerator GetAnimationRoutine(RectTransform rectTr)
    {
        float timer = 0f;
        while (true)
        {
            // Grows the scale by 3 per second until past 1.3 (about 0.1 s), then shrinks it by 1
            // per second back to about 1, a pop of roughly 0.4 s.
            timer += Time.deltaTime * 3f;
            rectTr.localScale = new Vector3(1f + timer, 1f + timer, 1f + timer);
            if (timer > 0.3f)
            {
                break;
            }
            yield return null;
        }
        while (true)
        {
            timer -= Time.deltaTime;
            rectTr.localScale = new Vector3(1f + timer, 1f + timer, 1f + timer);
            if (timer < 0f)
            {
                break;
            }
            yield return null;
        }
    }

    IEnumerator SpeedUpRoutine()
    {
        while (true)
        {
            // Speed rises 0.2 every 5 seconds with no limit, reaching 3.0 after 25 s; the
            // character's animation speed follows it.
            yield return new WaitForSeconds(5f);
            roadSpeed += 0.2f;
            character.timeScale = roadSpeed;
        }
    }

    IEnumerator ObjectGenerationRoutine()
    {
        while (true)
        {
            // Spawn interval shrinks as speed grows: 3 / 2 = 1.5 s at the start.
            yield return new WaitForSeconds(3f / roadSpeed);
            // Each spawned row counts as one meter, so distance tracks rows, not elapsed time.
            OneMeterProgress();
            RandomDeathObejctCreateEasy();
            RandomPlusObjectCreate();
            // Objects are removed from the front while the oldest is below obejctMinY; each tick
            // has just added at least one object at the spawn height, so the loop stops before the
            // list empties.
            while (objects[0].transform.position.y < obejctMinY)
            {
                Destroy(objects[0].gameObject);
                objects.RemoveAt(0);
            }
            // roadSpeed starts at 2 and gains 0.2 every 5 s, so the easy phase ends with the first
            // spawn after 15 s. From then on, spawns use the harder pattern and twice the rate.
            if (roadSpeed > 2.5f)
            {
                break;
            }
        }

        while (true)
        {
            // The harder phase spawns at twice the rate: at speed 2.6 a row every 1.5 / 2.6 ≈ 0.58
            // s.
            yield return new WaitForSeconds(1.5f / roadSpeed);
            OneMeterProgress();
            RandomDeathObejctCreate();
            RandomPlusObjectCreate();
            while (objects[0].transform.position.y < obejctMinY)
            {
                Destroy(objects[0].gameObject);
                objects.RemoveAt(0);
            }
        }
    }

    private void OneMeterProgress()
    {
        currentMeter++;
        txt_CurrentMeter.text = currentMeter + "M";
        if (currentMeter > bestMeter)
        {
            bestMeter = currentMeter;
            txt_BestMeter.text = "BEST  " + bestMeter + "M";
        }
    }
    /// <summary>
    /// Easy rows hold at most one obstacle: the picked code is 0, 1, 2 or 4 (3 is remapped to 4),
    /// and an empty row is never followed by another empty row.
    /// </summary>
    private void RandomDeathObejctCreateEasy() // 수월
    {
        switch (recentDeathObjectPos) // 등장가능 오브젝트 
        {
            case 0: recentDeathObjectPos = Random.Range(1, 4); if (recentDeathObjectPos == 3) recentDeathObjectPos = 4; break;
            case 1: recentDeathObjectPos = Random.Range(0, 4); if (recentDeathObjectPos == 3) recentDeathObjectPos = 4; break;
            case 2: recentDeathObjectPos = Random.Range(0, 4); if (recentDeathObjectPos == 3) recentDeathObjectPos = 4; break;
            case 4: recentDeathObjectPos = Random.Range(0, 4); if (recentDeathObjectPos == 3) recentDeathObjectPos = 4; break;
        }
        DeathObjectCreate(recentDeathObjectPos);
    }
    /// <summary>
    /// Hard rows never block all three lanes (code 7 is never picked), a row with two obstacles is
    /// always followed by a single obstacle, and an empty row is always followed by at least one.
    /// </summary>
    private void RandomDeathObejctCreate() // 어려움
    {
        switch (recentDeathObjectPos) // 등장가능오브젝트 
        {
            case 0: recentDeathObjectPos = Random.Range(1, 7); break;
            case 1: recentDeathObjectPos = Random.Range(0, 6); break;
            case 2: recentDeathObjectPos = Random.Range(0, 6); if (recentDeathObjectPos == 5) recentDeathObjectPos = 6; break;
            case 3: recentDeathObjectPos = Random.Range(1, 3); break;
            // From Right alone the next code is anything but 3 or 7.
            case 4: recentDeathObjectPos = Random.Range(0, 2) * 4 + Random.Range(0, 3); break;
            case 5: recentDeathObjectPos = Random.Range(0, 2) * 3 + 1; break;
            case 6: recentDeathObjectPos = Random.Range(1, 3) * 2; break;
        }
        DeathObjectCreate(recentDeathObjectPos);
    }
    private void RandomPlusObjectCreate()
    {
        GameObject prefab = prefabHeartObject;
        // On average one row in 28 spawns a gem instead of a heart.
        if (Random.Range(0, 28) == 0) //JEWEL spawn rate
        {
            prefab = prefabJewelObject;
        }

        int randInt = 0;
        switch (recentDeathObjectPos)
        {
            // The pickup always goes into a lane left open by this row's obstacles. With no
            // obstacles, 0 and 3 both select Right, so Right gets half the pickups and Left and
            // Middle a quarter each.
            case 0:
                randInt = Random.Range(0, 4);
                if (randInt == 1)
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Left, objectStartPos);
                }
                else if (randInt == 2)
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Middle, objectStartPos);
                }
                else
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Right, objectStartPos);
                }
                break;
            case 1:
                randInt = Random.Range(0, 2);
                if (randInt == 0)
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Middle, objectStartPos);
                }
                else
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Right, objectStartPos);
                }
                break;
            case 2:
                randInt = Random.Range(0, 2);
                if (randInt == 0)
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Left, objectStartPos);
                }
                else
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Right, objectStartPos);
                }
                break;
            // With two lanes blocked, the pickup appears only half the time, in the one open lane.
            case 3:
                randInt = Random.Range(0, 2);
                if (randInt == 0)
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Right, objectStartPos);
                }
                break;
            case 4:
                randInt = Random.Range(0, 2);
                if (randInt == 0)
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Left, objectStartPos);
                }
                else
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Middle, objectStartPos);
                }
                break;
            case 5:
                randInt = Random.Range(0, 2);
                if (randInt == 0)
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Middle, objectStartPos);
                }
                break;
            case 6:
                randInt = Random.Range(0, 2);
                if (randInt == 0)
                {
                    objects.Add(Instantiate(prefab, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
                    objects[objects.Count - 1].Init(RunningObjectLine.Left, objectStartPos);
                }
                break;
        }
    }
    /// <summary>
    /// Decodes the row code bit by bit: 6 spawns Right then Middle, 1 spawns only Left.
    /// </summary>
    private void DeathObjectCreate(int code)
    {
        if (code >= 4)
        {
            code -= 4;
            objects.Add(Instantiate(prefabDeathObject, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
            objects[objects.Count - 1].Init(RunningObjectLine.Right, objectStartPos);
        }
        if (code >= 2)
        {
            code -= 2;
            objects.Add(Instantiate(prefabDeathObject, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
            objects[objects.Count - 1].Init(RunningObjectLine.Middle, objectStartPos);
        }
        if (code >= 1)
        {
            code--;
            objects.Add(Instantiate(prefabDeathObject, objectStartPos, Quaternion.identity, objectPool).GetComponent<RunningObject>());
            objects[objects.Count - 1].Init(RunningObjectLine.Left, objectStartPos);
        }
    }

    IEnumerator RunningGameRoutine()
    {
        while (true)
        {
            // The road scrolls 1.5 times faster than the objects' timers advance; both scale with
            // roadSpeed, so rising speed also speeds objects along their curved paths.
            RoadShift(Time.deltaTime * roadSpeed * 1.5f);
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i] != null)
                {
                    objects[i].MoveRequest(Time.deltaTime * roadSpeed);
                }
                else //CheckDestroyedObject
                {
                    // Destroyed pickups compare equal to null in Unity; stepping i back revisits
                    // the element that shifted into this slot.
                    objects.RemoveAt(i);
                    i--;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Ends the run: clears remaining objects, then credits this run's healing power and gems to
    /// PlayerData before handing control back.
    /// </summary>
    public void OnClickExit()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] != null)
            {
                Destroy(objects[i].gameObject);
            }
        }
        objects.Clear();
        PlayerData.HpTotal.Add(currentGetHp);
        WalkingSystem.instance.RefreshTotal();
        PlayerData.Jewel += currentGetJewel;
        GameManager.instance.EndRunningStep();
        SkillSystem.instance.OnEndRunningStep();
    }

    public void OnDownLeft()
    {
        SoundManager.instance.PlayButtonFx();
        btn_Left.sprite = sprite_LeftDown;
        // A press moves one lane by translating 2.7 left, only while not already in the left lane:
        // from x 0 to -2.7, then no further.
        if (character.transform.position.x > characterMinX)
        {
            character.transform.Translate(characterMinX, 0, 0);
        }
    }
    public void OnUpLeft()
    {
        btn_Left.sprite = sprite_LeftIdle;
    }
    public void OnDownRight()
    {
        SoundManager.instance.PlayButtonFx();
        btn_Right.sprite = sprite_RightDown;
        // Mirror of the left button: from x 0 to 2.7, then no further.
        if (character.transform.position.x < characterMaxX)
        {
            character.transform.Translate(characterMaxX, 0, 0);
        }
    }
    public void OnUpRight()
    {
        btn_Right.sprite = sprite_RightIdle;
    }

    public void RoadShift(float amount)
    {
        for (int i = 0; i < roadTexture.Count; i++)
        {
            roadTexture[i].Translate(0, -amount, 0);
        }
        // Moves the lowest tile up by 4 × 7.14 = 28.56 and sends it to the back, so index 0 is
        // always the next tile to wrap.
        if (roadTexture[0].position.y < minY)
        {
            roadTexture[0].Translate(0, roadInterval * 4f, 0);
            Transform firstItem = roadTexture[0];
            roadTexture.RemoveAt(0);
            roadTexture.Add(firstItem);
        }
    }
    #endregion
}
