/*
 * Each frame, sets StrokeButtons.activeThisFrame while the camera targets this box, the box holds
 * an animal, no minigame is running and the animal follows a Pose target. OnIsTarget and
 * OnTargetLost switch the camera flag that gates this check.
 */
using UnityEngine;


[RequireComponent(typeof(AnimalBox))]
public class StrokeStartTracker : MonoBehaviour 
{
	private AnimalBox box;
	private bool cameraAtBox;
	
	public void Awake()
	{
		box = GetComponent<AnimalBox>();
	}
	
	public void Update()
	{
		if (!cameraAtBox) return;
		if (box.GetAnimal() == null) return;
        if (MinigameManager.GetActiveGame() != null) return;

		TargetFollower follower = box.GetAnimal().GetFollower();
		AnimalTarget followTarget = follower.target as AnimalTarget;
		if (followTarget != null && followTarget.type == AnimalTargetType.Pose)
		{
			StrokeButtons.activeThisFrame = true;
		}
	}
	
	public void OnIsTarget()
	{
		cameraAtBox = true;
	}
	
	public void OnTargetLost()
	{
		cameraAtBox = false;
	}
}
