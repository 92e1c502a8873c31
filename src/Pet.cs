/*
 * Runs a pet that waits a random two to four minutes, becomes charged, fades its sprite in and
 * then pulses it until clicked. Active starts the parent's idle animation and the first wait. Each
 * charge is started by a HealingPointRoutine, which hands off to SpriteAppearanceRoutine and then
 * to SpriteBlinkRoutine. Clicking a charged pet reports its tier and position to
 * WalkingStarManager and restarts the cycle through Reactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pet : MonoBehaviour
{
    int tier;

    SpriteRenderer petSprite;
    Animator animator;
    Coroutine blinkingRoutine;
    Coroutine appearanceRoutine;

    bool isCharged = false;

    /// <summary>
    /// The parent object's name must be a whole number, such as "3", because it becomes the tier.
    /// The Animator is also read from the parent.
    /// </summary>
    void Awake()
    {
        // Set tier
        tier = System.Convert.ToInt32(transform.parent.name);

        petSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
        animator = transform.parent.GetComponent<Animator>();
    }

    public void Init()
    {

    }

    public void Active()
    {
        // Start the idle animation at a random point
        animator.Play("Idle", 0, Random.Range(0.0f, 1.0f));

        Reactive();
    }

    /// <summary>
    /// Hides the sprite and stops any fade or blink left from the last charge, then starts a new
    /// wait.
    /// </summary>
    void Reactive()
    {
        petSprite.gameObject.SetActive(false);

        StartCoroutine(HealingPointRoutine());
        if (appearanceRoutine != null) StopCoroutine(appearanceRoutine);
        if (blinkingRoutine != null) StopCoroutine(blinkingRoutine);
    }

    IEnumerator HealingPointRoutine()
    {
        // The integer overload gives whole seconds from 120 up to 239.
        yield return new WaitForSeconds(Random.Range(60 * 2, 60 * 4));
        isCharged = true;

        appearanceRoutine = StartCoroutine(SpriteAppearanceRoutine());
    }

    IEnumerator SpriteAppearanceRoutine()
    {
        petSprite.gameObject.SetActive(true);

        float timer = 0.0f;
        while (true)
        {
            timer += Time.deltaTime;
            // Over about one second the colour darkens from white as alpha rises. At timer 0.5 it
            // is (0.5, 0.5, 0.5, 0.5).
            petSprite.color = new Color(1.0f - timer, 1.0f - timer, 1.0f - timer, timer);

            if (timer > 1.0f)
            {
                // Stored so that Reactive can stop the pulsing.
                blinkingRoutine = StartCoroutine(SpriteBlinkRoutine());
                break;
            }

            yield return null;
        }
    }

    IEnumerator SpriteBlinkRoutine()
    {
        while (true)
        {
            float timer = 0.0f;
            while (true)
            {
                // At half speed, brightness climbs past 0.5 and falls below 0, about two seconds
                // per pulse, while the sprite stays opaque.
                timer += Time.deltaTime * 0.5f;
                petSprite.color = new Color(timer, timer, timer, 1.0f);

                if (timer > 0.5f) break;

                yield return null;
            }

            while (true)
            {
                timer -= Time.deltaTime * 0.5f;
                petSprite.color = new Color(timer, timer, timer, 1.0f);

                if (timer < 0.0f) break;

                yield return null;
            }
        }
    }

    void OnMouseDown()
    {
        if (isCharged)
        {
            isCharged = false;

            WalkingStarManager.instance.OnClickFullChargedPet(tier, transform.position);
            Reactive();
        }
    }
}
