using UnityEngine;

/// <summary>
/// An area of the level with its own atmo sound; the rects lie on the ground (x, z).
/// </summary>
[System.Serializable]
public class AtmoSoundArea
{
	public Rect[] rects;
	public AudioClip clip;
	public float volume = 1f;

	public bool Contains(Vector2 _point)
	{
		foreach (Rect r in rects)
		{
			if (r.Contains(_point))
				return true;
		}
		return false;
	}
}
