/*
 * Floating text label that rises and then hides itself; it is reused from a pool. Each Emit method
 * sets the text, alignment and start position and starts a rise coroutine. If a coroutine is
 * already running, it resets the timer instead, so the label's life starts over from the new
 * position.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextEffect : MonoBehaviour
{
    RectTransform rect;
    Text text;
    /// <summary>
    /// True while a rise coroutine runs; it stops a second coroutine from starting on the same
    /// label.
    /// </summary>
    bool isRoutineAlive;
    /// <summary>
    /// Elapsed time of the running routine, shared so that the Emit methods can reset it.
    /// </summary>
    float timer;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        text = GetComponent<Text>();
    }

    public void Emit(string msg, Vector2 startPos)
    {
        text.text = msg;
        text.alignment = TextAnchor.MiddleCenter;
        // Sets a world-space position, unlike the other two Emit methods, which use a fixed
        // anchored offset.
        rect.transform.position = startPos;


        if (isRoutineAlive)
        {
            // Restarts the running routine's timer, but that routine keeps its own duration, so a
            // slow emit landing on a fast routine lasts only 0.2 seconds.
            timer = 0f;
        }
        else
        {
            StartCoroutine(SlowEffectRoutine());
            return;
        }
    }

    public void EmitTouchHp(string msg)
    {
        text.text = msg;
        text.alignment = TextAnchor.MiddleLeft;
        rect.anchoredPosition = new Vector2(190, -15);
        if (isRoutineAlive)
        {
            timer = 0f;
        }
        else
        {
            StartCoroutine(EffectRoutine());
            return;
        }
    }

    public void EmitSpinHp(string msg)
    {
        text.text = msg;
        text.alignment = TextAnchor.MiddleCenter;
        rect.anchoredPosition = new Vector2(20, -40);
        if (isRoutineAlive)
        {
            timer = 0f;
        }
        else
        {
            StartCoroutine(EffectRoutine());
            return;
        }
    }

    /// <summary>
    /// Moves the label up 100 units per second for 0.2 seconds, about 20 units, then clears the
    /// flag and deactivates the object.
    /// </summary>
    System.Collections.IEnumerator EffectRoutine()
    {
        isRoutineAlive = true;
        timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            if (timer > 0.2f) break;

            rect.anchoredPosition += new Vector2(0f, Time.deltaTime * 100f);

            yield return null;
        }

        isRoutineAlive = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Same rise as EffectRoutine but lasts 0.7 seconds, about 70 units.
    /// </summary>
    System.Collections.IEnumerator SlowEffectRoutine()
    {
        isRoutineAlive = true;
        timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            if (timer > 0.7f) break;

            rect.anchoredPosition += new Vector2(0f, Time.deltaTime * 100f);

            yield return null;
        }

        isRoutineAlive = false;
        gameObject.SetActive(false);
    }
}
