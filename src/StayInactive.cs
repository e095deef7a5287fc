using UnityEngine;

/// <summary>
/// Fixes the problem that unity's Active property handling is still a bit odd
/// </summary>
public class StayInactive : MonoBehaviour {

    public bool reallyActive;
    public bool applyToChildren;

	// Use this for initialization
	public void Awake () 
    {
        reallyActive = gameObject.active;
	}

    /// <summary>
    /// Any outside activation is undone here. Only SetReallyActive changes the kept state.
    /// </summary>
    public void OnEnable()
    {
        if (applyToChildren)
        {
            gameObject.SetActiveRecursively(reallyActive);
        }
        else
        {
            if (gameObject.active != reallyActive)
            {
                Debug.Log("overriding active setting: " + this.name + " (" + gameObject.active + "->" + reallyActive + ")");
                gameObject.active = reallyActive;
            }
        }
    }
    
    /// <summary>
    /// Updates the kept state first, so a later OnEnable does not revert it.
    /// </summary>
    public void SetReallyActive(bool _active)
    {
        reallyActive = _active;
        if (applyToChildren)
        {
            gameObject.SetActiveRecursively(_active);
        }
        else
        {
            gameObject.active = _active;
        }
    }
}
