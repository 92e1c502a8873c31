using UnityEngine;

// 펫이 궤도를 따라 돌도록 하는 스크립트
public class PetOrbital : MonoBehaviour
{
    #pragma warning disable
    public Transform[] pets = new Transform[PlayerData.petVarietyCount];   // 회전시키고싶은 펫목록 할당
    #pragma warning restore

    void Update()
    {
        // Spins the parent at 100 degrees per second about Y, which carries every pet around the
        // orbit.
        transform.Rotate(0, Time.deltaTime * 100, 0);
        foreach (Transform pet in pets)
        {
            // Resets each pet's world rotation every frame so pets keep a fixed facing while they
            // orbit.
            pet.rotation = Quaternion.identity;
        }
    }
}
