/*
 * Has no behaviour of its own: its Awake hook is empty.
 */
using UnityEngine;

public class GlobalAspectRatioController : MonoBehaviour
{
    void Awake()
    {
    }
}
