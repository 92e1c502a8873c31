/*
 * Scrolls a looping road: main tiles move straight down, side pieces move down and outward on a
 * diagonal, and the head of each list is recycled to its far end once it passes a cutoff.
 */
using UnityEngine;
using System.Collections.Generic;
public class WalkingRoad : MonoBehaviour
{
    const float interval = 5.11f;
    const float end = -5.22f;
    const float sideInterval = 7f;
    const float sideEnd = -3.5f;

    public List<Transform> roadLeft = new List<Transform>();
    public List<Transform> roadRight = new List<Transform>();
    public List<Transform> roads = new List<Transform>();

    public void ShiftRoads(float amount)
    {
        for(int i = 0; i < roads.Count; ++i)
            roads[i].Translate(0, -amount, 0);
        // Only the head is tested, so at most one tile recycles per call; it jumps up three
        // intervals (15.33) and becomes the tail.
        if(roads[0].localPosition.y < end){
            roads[0].Translate(0, interval * 3, 0);
            Transform aTransform = roads[0];
            roads.RemoveAt(0);
            roads.Add(aTransform);
        }

        // The bound comes from roadRight, so roadLeft needs at least as many entries.
        for(int i = 0; i < roadRight.Count; ++i){
            roadLeft[i].Translate(amount * 0.65f, -amount, 0);
            roadRight[i].Translate(amount * 0.65f, -amount, 0);
        }
        if(roadRight[0].localPosition.y < sideEnd){
            // The jump back (-4.55, +7) keeps the 0.65 x-per-y slope, so the piece lands on the
            // same diagonal.
            roadRight[0].Translate(-sideInterval * 0.65f, sideInterval, 0);
            Transform aTransform = roadRight[0];
            roadRight.RemoveAt(0);
            roadRight.Add(aTransform);
        }
        if(roadLeft[0].localPosition.y < sideEnd){
            roadLeft[0].Translate(-sideInterval * 0.65f, sideInterval, 0);
            Transform aTransform = roadLeft[0];
            roadLeft.RemoveAt(0);
            roadLeft.Add(aTransform);
        }
    }
}
