using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays queued animations one after the other; sets are picked by identifier and give a random
/// clip each time they are queued.
/// </summary>
[RequireComponent(typeof(Animation))]
public class AnimationQueue : MonoBehaviour
{
	public AnimationSet[] sets;

	Queue<AnimationInstance> queue = new Queue<AnimationInstance>();
	string playing;

	public void QueueAnimationSet(string _identifier)
	{
		foreach (AnimationSet set in sets)
		{
			if (set.identifier == _identifier)
			{
				AnimationInstance anim = set.GetRandomAni();
				if (anim != null)
					queue.Enqueue(anim);
				return;
			}
		}
		Debug.LogWarning("animation set not found: " + _identifier + " on " + gameObject.name);
	}

	public void Update()
	{
		if (animation.isPlaying || queue.Count == 0)
			return;

		AnimationInstance next = queue.Dequeue();
		if (next.clip == null)
			return;

		if (animation[next.clip.name] == null)
			animation.AddClip(next.clip, next.clip.name);
		playing = next.clip.name;
		animation.Play(playing);
	}

	public bool IsAnimationComplete()
	{
		return queue.Count == 0 && !animation.isPlaying;
	}

	/// <summary>
	/// Jumps the playing clip to its end, so its last pose shows and the next one may start.
	/// </summary>
	public void SkipAnimation()
	{
		if (playing == null || !animation.IsPlaying(playing))
			return;

		AnimationState state = animation[playing];
		state.time = state.length;
		animation.Sample();
		animation.Stop();
	}

	public void StopAnimation()
	{
		animation.Stop();
	}

	public void ClearQueue()
	{
		queue.Clear();
	}
}
