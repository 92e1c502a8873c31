/*
 * Swaps the walking scene's background between art tiers and controls a dark overlay and a tinted
 * backdrop. SetPetBg reads the unlocked pet count, turns decorations on and assigns fancier
 * sprites to the far, near and road renderers as the count rises. SetBgGradation fades the
 * darkness overlay that DarknessOn shows, and SetActiveStarFlower tints the cloud and backdrop. A
 * static instance set in Awake gives other scripts access.
 */
using UnityEngine;
public class WalkingBgManager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so the last component to awaken is the one other scripts reach.
    /// </summary>
    public static WalkingBgManager instance;
    public Sprite roadSideFancy;
    public Sprite roadTextureFancy;
    public Sprite roadBaseFancy;
    public Sprite groundFarFancy;
    public Sprite roadFarFancy;
    public Sprite groundNearFancy;
    public Sprite groundNearVeryFancy;
    public Sprite roadNearFancy;
    public Sprite roadNearVeryFancy;
    public Sprite roadNearMostFancy;
    public SpriteRenderer[] roadSides;
    public SpriteRenderer[] roadTextures;
    public SpriteRenderer roadBase;
    public SpriteRenderer decoPlanets;
    public SpriteRenderer decoStar;
    public SpriteRenderer decoCloud;
    public SpriteRenderer groundFar;
    public SpriteRenderer roadFar;
    public SpriteRenderer groundNear;
    public SpriteRenderer roadNear;
    public SpriteRenderer darkness;
    public SpriteRenderer bg;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Tiers by count: 0 shows no decorations; 1–2 shows the star; 3–4 adds the cloud and fancy far
    /// ground and road; 5–6 adds planets; 7–8 adds fancy near sprites; 9–10 gives a fancier near
    /// road; 11 or more uses the top near sprites and also replaces every road side, road texture
    /// and the road base. Branches only assign sprites and never restore them, so calling with a
    /// lower count after a higher one leaves earlier fancy sprites in place. A negative count falls
    /// into the 1–2 branch.
    /// </summary>
    public void SetPetBg()
    {
        int petCount = PlayerData.UnlockPetCount;
        if(petCount == 0)
        {
                decoCloud.gameObject.SetActive(false);
                decoStar.gameObject.SetActive(false);
                decoPlanets.gameObject.SetActive(false);
        }
        else if(petCount <= 2)
        {
                decoCloud.gameObject.SetActive(false);
                decoStar.gameObject.SetActive(true);
                decoPlanets.gameObject.SetActive(false);
        }
        else if(petCount <= 4)
        {
                decoCloud.gameObject.SetActive(true);
                decoStar.gameObject.SetActive(true);
                decoPlanets.gameObject.SetActive(false);
                groundFar.sprite = groundFarFancy;
                roadFar.sprite = roadFarFancy;
        }
        else if(petCount <= 6)
        {
                decoCloud.gameObject.SetActive(true);
                decoStar.gameObject.SetActive(true);
                decoPlanets.gameObject.SetActive(true);
                groundFar.sprite = groundFarFancy;
                roadFar.sprite = roadFarFancy;
        }
        else if(petCount <= 8)
        {
                decoCloud.gameObject.SetActive(true);
                decoStar.gameObject.SetActive(true);
                decoPlanets.gameObject.SetActive(true);
                groundFar.sprite = groundFarFancy;
                roadFar.sprite = roadFarFancy;
                groundNear.sprite = groundNearFancy;
                roadNear.sprite = roadNearFancy;
        }
        else if(petCount <= 10)
        {
                decoCloud.gameObject.SetActive(true);
                decoStar.gameObject.SetActive(true);
                decoPlanets.gameObject.SetActive(true);
                groundFar.sprite = groundFarFancy;
                roadFar.sprite = roadFarFancy;
                groundNear.sprite = groundNearFancy;
                roadNear.sprite = roadNearVeryFancy;
        }
        else
        {
                decoCloud.gameObject.SetActive(true);
                decoStar.gameObject.SetActive(true);
                decoPlanets.gameObject.SetActive(true);
                groundFar.sprite = groundFarFancy;
                roadFar.sprite = roadFarFancy;
                groundNear.sprite = groundNearVeryFancy;
                roadNear.sprite = roadNearMostFancy;
                for(int i = 0; i < roadSides.Length; ++i)
                    roadSides[i].sprite = roadSideFancy;
                for(int i = 0; i < roadTextures.Length; ++i)
                    roadTextures[i].sprite = roadTextureFancy;
                roadBase.sprite = roadBaseFancy;
        }
    }
    public void DarknessOn(){
        darkness.gameObject.SetActive(true);
    }
    public void SetBgGradation(int step)
    {
        // Alpha falls linearly from 1 at step 0 to 0 at step 150, so step 75 gives 0.5 and step
        // 120 gives 0.2.
        float af = (150.0f - step) / 150f;
        darkness.color = new Color(0f, 0f, 0f, af);
        // At 150 the overlay is already clear, so it is switched off, and DarknessOn must run to
        // show it again.
        if(step >= 150){
            darkness.gameObject.SetActive(false);
        }
    }
    public void SetActiveStarFlower(bool isActive)
    {
        // Active hides the cloud with zero alpha and tints the backdrop dark blue; inactive
        // returns both to untinted white.
        if(isActive){
            decoCloud.color = new Color(0f, 0f, 0f, 0f);
            bg.color = new Color(0.1f, 0.1f, 0.4f, 1f);
        }else{
            decoCloud.color = new Color(1f, 1f, 1f, 1f);
            bg.color = new Color(1f, 1f, 1f, 1f); 
        }
    }
}
