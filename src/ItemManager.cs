/*
 * Spawns pickups in the walking scene and hands each to WalkingSystem.RegisterItem once it lands.
 * A fragment appears above the manager, its second child shrinks for about 0.8 seconds, then it
 * falls with growing speed to local y 0, is registered, and that child is destroyed. Init starts a
 * loop that waits 300 seconds and then, every 360 to 479 seconds, drops a seed from mainStarPos to
 * the origin. It does so only when no seed is held and PlayerData.DialogueOn is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemManager : MonoBehaviour
{
    public static ItemManager instance;

    // Mail Message object
    public MessageObject messageObject;

    // Dream Fragment object
    public GameObject dreamFragPrefab;

    // Dream Seed object
    public AudioClip sfx_Message;
    public AudioClip sfx_Seed;
    public GameObject dreamSeedPrefab;
    /// <summary>
    /// The loop makes a new seed only while this reference compares equal to null.
    /// </summary>
    GameObject dreamSeed;
    /// <summary>
    /// Start of the seed drop, in this manager's local space.
    /// </summary>
    readonly Vector3 mainStarPos = new Vector3(0f, 5, 0f);
    readonly Vector3 dropTargetPos = new Vector3(0, 0, 0);

    public GameObject jewelDreamFragPrefab;

    private ItemManager()
    {
    }

    void Awake()
    {
        instance = this;
    }

    public void CreateDreamFragment()
    {
        StartCoroutine(FragmentGenerateRoutine(dreamFragPrefab));
    }

    public void CreateJewelDreamFragment()
    {
        StartCoroutine(FragmentGenerateRoutine(jewelDreamFragPrefab));
    }

    public void EnableMessageObject()
    {
        messageObject.gameObject.SetActive(true);
        messageObject.EnableObject();
    }

    public void Sfx_Message()
    {
        SoundManager.instance.PlayLowFrequencyFx(sfx_Message);
    }

    public void Sfx_Seed()
    {
        SoundManager.instance.PlayLowFrequencyFx(sfx_Seed);
    }

    public void Init()
    {
        StartCoroutine(DreamSeedGenerateRoutine());
    }

    IEnumerator FragmentGenerateRoutine(GameObject prefab)
    {
        GameObject dreamFrag = Instantiate(prefab, transform);
        dreamFrag.transform.localPosition = new Vector3(0, 2f, 0);
        // The child at index 1 is the part scaled down and later destroyed, so the prefab needs at
        // least two children.
        Transform spineTr = dreamFrag.transform.GetChild(1);

        yield return new WaitForSeconds(1f);

        float timer = 0;

        // scale down
        while (true)
        {
            timer += Time.deltaTime;

            // Each axis loses deltaTime per frame, about 0.8 in total over the loop, starting from
            // the prefab's own scale.
            spineTr.localScale -= new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime);

            if (timer > 0.8f)
                break;

            yield return null;
        }

        timer = 0;

        while (true)
        {
            timer += Time.deltaTime;

            // The step grows with elapsed time, so the fall speeds up: at 0.5 seconds each frame
            // moves 0.05 units down.
            dreamFrag.transform.Translate(0, -timer * .1f, 0);

            if (dreamFrag.transform.localPosition.y < 0)
            {
                // Snaps the overshoot back so the item rests exactly at the local origin.
                dreamFrag.transform.localPosition = Vector3.zero;
                break;
            }

            yield return null;
        }

        // Registered before the child at index 1 is destroyed.
        WalkingSystem.instance.RegisterItem(dreamFrag);

        Destroy(dreamFrag.transform.GetChild(1).gameObject);
    }

    IEnumerator DreamSeedGenerateRoutine()
    {
        yield return new WaitForSeconds(300f);

        while (true)
        {
            if (dreamSeed == null && PlayerData.DialogueOn == true)
                CreateDreamSeed();

            // Integer Random.Range excludes the upper bound, so the wait is 360 to 479 whole
            // seconds.
            yield return new WaitForSeconds(Random.Range(360, 480));
        }
    }

    void CreateDreamSeed()
    {
        StartCoroutine(DreamSeedDropRoutine());
    }

    IEnumerator DreamSeedDropRoutine()
    {
        dreamSeed = Instantiate(dreamSeedPrefab, transform);

        float timer = 0;

        while (true)
        {
            timer += Time.deltaTime;

            // After one second the seed snaps to its final scale and position, independent of
            // frame timing.
            if (timer > 1f)
            {
                dreamSeed.transform.localScale = new Vector3(1, 1, 1);
                dreamSeed.transform.localPosition = dropTargetPos;
                break;
            }

            // Scale runs from 4 at timer 0 to 1 at timer 1; at 0.5 seconds it is 2.5.
            dreamSeed.transform.localScale = new Vector3(4 - timer * 3, 4 - timer * 3, 1);
            dreamSeed.transform.localPosition = Vector3.Lerp(mainStarPos, dropTargetPos, timer);

            yield return null;
        }

        WalkingSystem.instance.RegisterItem(dreamSeed);
    }
}
