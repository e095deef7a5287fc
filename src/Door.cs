/*
 * Toggles a door open or closed on click through the focus manager. It plays a sound only when the
 * state really changes, and the matching clip on every call.
 */
using UnityEngine;

public class Door : MonoBehaviour, IFocusHandler
{
	public bool openAtStart;
	bool open  = false;

	public AnimationClip animOpen;
	public AnimationClip animClose;


	public void SetOpen(bool _open)
	{
		if (open != _open)
		{
			SoundPlayer.ESound sound = (_open) ? SoundPlayer.ESound.DoorOpen : SoundPlayer.ESound.DoorClose;
			SoundPlayer.Instance.Play(sound, this.transform.position);
		}

		open = _open;
		UpdateMesh();
	}

	public bool GetOpen()
	{
		return open;
	}

	/// <summary>
	/// Clips are stored under the keys open and close, which UpdateMesh and SkipAni use. Since open
	/// starts false, only openAtStart true plays a sound here.
	/// </summary>
	public void Awake()
	{
		if (animation != null)
		{
			if (animOpen != null)
			{
				animation.AddClip(animOpen, "open");
			}
			if (animClose != null)
			{
				animation.AddClip(animClose, "close");
			}
		}


		SetOpen(openAtStart);
	}

	void UpdateMesh()
	{
		if (animation == null)
			return;

		string key = (open) ? "open" : "close";
		animation.Play(key);
	}

	public void OnUserClick()
	{
		FocusManager.RequestFocus(this, FocusPriority.InteractiveObject);
	}

	public void OnGetFocus()
	{
		// Focus is handed back at once, so a click during a running animation is used up without
		// toggling.
		FocusManager.ReleaseFocus(this);

		// wait until not playing
		if (animation != null && animation.isPlaying)
			return;

		SetOpen(!open);
	}

	public void SkipAni()
	{
		string key = (open) ? "open" : "close";
		animation[key].time = animation[key].length;
		animation.Sample();
	}
}
