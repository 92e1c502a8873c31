/*
 * Makes this camera sort transparent objects by depth along its view direction.
 */
using UnityEngine;

public class PerspectiveCameraControl : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
	}
}
