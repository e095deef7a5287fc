/*
 * Gives the parent AnimalBox this transform as its start position, then deactivates the marker.
 */
using UnityEngine;

public class StartPos : MonoBehaviour
{
	void Awake ()
    {
        AnimalBox box           = (AnimalBox)transform.parent.GetComponent(typeof(AnimalBox));
        box.startPos            = transform;

        gameObject.active = false;
    }
}
