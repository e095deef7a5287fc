/*
 * Moves the shelf's first child box collider by offset when the shelf gains camera focus and moves
 * it back when focus is lost. Losing focus also saves the game.
 */
using UnityEngine;

public class Shelf : MonoBehaviour 
{	
	bool colliderMoved = false;
	
	public Vector3 offset = new Vector3(0, 0, 1);

	public void OnTargetLost()
	{
		MoveCollider(false);
		Game.Save();
	}
	
	public void OnIsTarget()
	{
		MoveCollider(true);
	}
	
	void MoveCollider(bool _enabled)
	{
		// The colliderMoved flag makes repeated calls do nothing, so the offset is never added or
		// removed twice.
		if (colliderMoved == _enabled)
		{
			return;
		}
		
		colliderMoved = _enabled;
		
		Collider col = gameObject.GetComponentInChildren(typeof(BoxCollider)) as Collider;
		if (col != null)
		{
			// With the default offset (0,0,1), a local z of 2 becomes 3 on focus and 2 again
			// afterwards.
			Vector3 pos = col.gameObject.transform.localPosition;
			
			if (_enabled)
			{
				pos.x += offset.x;
				pos.y += offset.y;
				pos.z += offset.z;
			}
			else
			{
				pos.x -= offset.x;
				pos.y -= offset.y;
				pos.z -= offset.z;
			}
			
			col.gameObject.transform.localPosition = pos;
		}
	}
}
