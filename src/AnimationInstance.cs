using UnityEngine;

/// <summary>
/// One entry of an AnimationSet: the clip to play and its weight in the random pick.
/// </summary>
[System.Serializable]
public class AnimationInstance
{
	public AnimationClip clip;
	public int weight = 1;
}
