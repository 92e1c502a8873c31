/*
 * A draggable star that merges with an overlapping star of the same level when dropped. Trigger
 * events add overlapping stars to a list and remove them again. Mouse down lifts the star's draw
 * order, and dragging makes it follow the pointer. Mouse up picks the first same-level partner and
 * spawns a star one to three tiers higher at their midpoint. It then updates PlayerData and
 * EvolutionSystem and destroys both originals.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;

public class EvolutionStar : MonoBehaviour {
    private SpriteRenderer spriteRenderer;
    public int level;
    private bool isSelected;        // can read by outter
    public bool IsSelected{
        get{
            return isSelected;
        }
    }

    /// <summary>
    /// Holds the stars currently overlapping this one; entries become null once Unity destroys
    /// them.
    /// </summary>
    private List<EvolutionStar> collisionList = new List<EvolutionStar>();

	void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void ListRefresh(){
        for(int i = 0 ; i < collisionList.Count ; ++i){
            // Unity's == null is true for destroyed objects; stepping i back rechecks the element
            // that slid into this slot.
            if(collisionList[i] == null){
                collisionList.RemoveAt(i);
                --i;
            }
        }
    }

    private void OnMouseDown() {
        isSelected = true;
        // Sorting order 1 draws the held star above resting ones at 0.
        spriteRenderer.sortingOrder = 1;
        ListRefresh();
    }

    private void OnMouseDrag() {
        transform.localPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnMouseUp() {
        isSelected = false;
        spriteRenderer.sortingOrder = 0;

        for(int i = 0 ; i < collisionList.Count ; ++i){
            // Only a same-level partner merges, and only while a next tier exists. The first match
            // wins, and the break keeps it to one merge per drop.
            if(collisionList[i] != null && collisionList[i].level == this.level && level + 1 < PlayerData.combineStarVariarity){
                int evoDegree = 1;      // combine star will grow or not, use Probability
                // Each roll succeeds with chance 1 / se value, so se_DoubleEvolution 4 gives 25%.
                // The triple roll runs second and overrides a double success. The tier checks stop
                // a double or triple from jumping past the current highest tier.
                if(level + 2 <= PlayerData.StarHighestTier && PlayerData.Lvl_DoubleEvolution > 0
                && UnityEngine.Random.Range(0f,1f) < 1f / PlayerData.se_DoubleEvolution)
                {
                    evoDegree = 2;
                }
                if(level + 3 <= PlayerData.StarHighestTier && PlayerData.Lvl_TripleEvolution > 0
                && UnityEngine.Random.Range(0f,1f) < 1f / PlayerData.se_TripleEvolution)
                {
                    evoDegree = 3;
                }
                if(TutorialManager.instance != null){
                    TutorialManager.instance.CombineSuccess();
                }
                
                GameObject star = Instantiate(
                    EvolutionSystem.instance.starPrefabs[level + evoDegree], 
                    (transform.position + collisionList[i].transform.position) / 2f, 
                    Quaternion.identity
                );
                star.transform.parent = transform.parent;
                star.GetComponent<Animator>().Play("Bounce");

                EvolutionSystem.instance.Effecting(star.transform.position);

                // Only a merge that passes the recorded highest tier unlocks a new star; other
                // merges play the plain evolution sound.
                if(level+evoDegree > PlayerData.StarHighestTier){
                    PlayerData.StarHighestTier = level+evoDegree;
                    EvolutionSystem.instance.GetBrandNewStar();
                }else{
                    EvolutionSystem.instance.Sfx_Evolution();
                }
                
                PlayerData.StarEvolutionProcess(level,evoDegree);

                EvolutionSystem.instance.RefreshStarTextAndButton();
                
                Destroy(collisionList[i].gameObject);
                Destroy(gameObject);
                break;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D c) {
        if(c.tag == "CombinePlanet"){
            collisionList.Add(c.GetComponent<EvolutionStar>());
        }
    }

    private void OnTriggerExit2D(Collider2D c) {
        if(c.tag == "CombinePlanet"){
            // Entries destroyed by a merge elsewhere go first, so none is read below.
            ListRefresh();
            // The partner is matched by instance ID; if nothing matches, the list is left as it
            // is.
            int instanceID = c.gameObject.GetInstanceID();
            int i = 0;
            for(i = 0 ; i < collisionList.Count ; ++i){
                if(instanceID == collisionList[i].gameObject.GetInstanceID()){
                    break;
                }
            }
            if(i < collisionList.Count){
                collisionList.RemoveAt(i);
            }
        }
    }
}
