/*
 * A popup announcing a newly gained pet or planet. Each method shows the panel, sets the sprite
 * and localized name by index, and restarts NewActionStart from its first frame. The child image
 * is opaque for pets and fully transparent for planets. OK plays the None state and hides the
 * panel. Indexes must be below the sprite arrays' lengths.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewAction : HidablePanel
{
    Animator animator;

    public Image img_Obj;
    public Image img_Child;
    public Text txt_Explain;

    public Transform objParent;

    public Sprite[] petImages = new Sprite[PlayerData.petVarietyCount];
    public Sprite[] petBgImages = new Sprite[PlayerData.petVarietyCount];
    public Sprite[] planetImages = new Sprite[PlayerData.combineStarVariarity];
    
	protected override void Awake ()
    {
        base.Awake();

        animator = GetComponent<Animator>();
	}

    public void NewPetAction(int index)
    {
        Show();

        img_Obj.sprite = petBgImages[index];
        img_Child.sprite = petImages[index];
        txt_Explain.text = LanguageManager.petName[index, (int)PlayerData.Language];

        img_Child.color = new Color(1, 1, 1, 1);

        animator.Play("NewActionStart", 0, 0);
    }

    public void NewPlanetAction(int index)
    {
        Show();

        img_Obj.sprite = planetImages[index];
        txt_Explain.text = LanguageManager.planetName[index, (int)PlayerData.Language];

        img_Child.color = new Color(0, 0, 0, 0);

        animator.Play("NewActionStart", 0, 0);
    }

    public void OnClickOk()
    {
        animator.Play("None");
        Hide();
    }
}
