/*
 * Applies a road item's reward once its animation ends, chosen by itemType, then asks
 * WalkingSystem to remove it. Both fragment types add a created star and run the fragment checks
 * and effects, and the jewel fragment also grants one jewel. A mail enables the message object
 * instead.
 */
using UnityEngine;

public class ItemOnTheRoad : MonoBehaviour
{
    public ItemType itemType;

    // items on the road (dream seeds, item boxes) can be removed by touching
    public void OnRoadAnimationEnd()
    {
        switch(itemType)
        {
            case ItemType.DreamFrag:
                PlayerData.CreatedStarsInWalking++;
                WalkingSystem.instance.FragmentFullCheck();
                WalkingSystem.instance.FragmentGetEffect();
                ItemManager.instance.Sfx_Seed();
                // The tutorial hook runs only when a TutorialManager instance is set.
                if (TutorialManager.instance != null)
                    TutorialManager.instance.TutorialGetSeed();
                break;
            case ItemType.DreamMail:
                ItemManager.instance.EnableMessageObject();
                ItemManager.instance.Sfx_Message();
                break;
            case ItemType.JewelDreamFrag:
                PlayerData.CreatedStarsInWalking++;
                PlayerData.Jewel++;
                WalkingSystem.instance.JewelPlusEffecting();
                WalkingSystem.instance.RefreshJewel();
                WalkingSystem.instance.FragmentFullCheck();
                WalkingSystem.instance.FragmentGetEffect();
                ItemManager.instance.Sfx_Seed();
                break;
        }

        // Runs for every itemType, listed or not, and needs an Animator on this object.
        WalkingSystem.instance.DestroyItem(GetComponent<Animator>());
    }

}
