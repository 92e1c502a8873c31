/*
 * Pool of 30 floating-text labels, built from textPrefab as children in Awake and handed out in
 * turn through the static instance. Each Emit call activates the next label, forwards to the
 * matching TextEffect method, and advances currentIndex, wrapping from 29 back to 0. A 31st emit
 * in quick succession reuses the first label.
 */
using UnityEngine;

public class TotalHpEffect : MonoBehaviour
{
    public static TotalHpEffect instance;
    public GameObject textPrefab;

    int currentIndex;
    TextEffect[] effects = new TextEffect[30];

    private TotalHpEffect()
    {
    }

    void Awake()
    {
        instance = this;

        for(int n = 0; n < effects.Length; n++)
        {
            effects[n] = Instantiate(textPrefab, transform).GetComponent<TextEffect>();
            effects[n].gameObject.SetActive(false);
        }
    }

    public void Emit(string msg)
    {
        // The label is activated before the call because Unity cannot start a coroutine on an
        // inactive object.
        effects[currentIndex].gameObject.SetActive(true);
        effects[currentIndex].EmitTouchHp(msg);
        currentIndex++;
        if (currentIndex >= effects.Length) currentIndex = 0;
    }
    public void EmitSpin(string msg)
    {
        effects[currentIndex].gameObject.SetActive(true);
        effects[currentIndex].EmitSpinHp(msg);
        currentIndex++;
        if (currentIndex >= effects.Length) currentIndex = 0;
    }


    public void Emit(string msg, Vector2 startPos)
    {
        effects[currentIndex].gameObject.SetActive(true);
        effects[currentIndex].Emit(msg, startPos);
        currentIndex++;
        if (currentIndex >= effects.Length) currentIndex = 0;
    }
}
