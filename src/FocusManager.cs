/*
 * Decides which component receives input focus. During a frame, components add requests to a
 * shared static list. In LateUpdate the highest-priority request wins, is stored as the current
 * focus and gets OnGetFocus, and the list is emptied. While a focus is held, new requests are
 * refused until the holder calls ReleaseFocus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public sealed class FocusObject
{
	public int priority;
	public MonoBehaviour component;
	public int zIndex;	// relevant for same priorities


	public override string ToString()
	{
		return "FocusObject: " + component + " priority=" + priority + " zIndex=" + zIndex;
	}
}


public class FocusManager : MonoBehaviour
{
	static List<FocusObject> objects = new List<FocusObject>();
	FocusObject currentFocus;
	static FocusManager instance;

	/// <summary>
	/// Each constructed instance overwrites the static instance that all static methods read, so a
	/// FocusManager must exist before any of them is called.
	/// </summary>
	public FocusManager()
	{
		instance = this;
	}

	public void LateUpdate()
	{
		HandleFocus();
	}

	public static void RequestFocus(MonoBehaviour _component, FocusPriority _prio)
	{
		// The default zIndex equals the starting best zIndex in GetBestFocusObject. Among equal
		// priorities using this default, the earliest request is kept.
		RequestFocus(_component, _prio, -999999);
	}

	public static void RequestFocus(MonoBehaviour _component, FocusPriority _prio, int _zIndex)
	{
		if (instance.currentFocus != null)
		{
			Debug.Log("already having focus: " + instance.currentFocus);
			return;
		}

		FocusObject obj = new FocusObject();
		obj.priority = (int)_prio;
		obj.component = _component;
		obj.zIndex = _zIndex;

		objects.Add(obj);
	}


	public static void HandleFocus()
	{
		// debug
		if (objects.Count >0)
			print("list of focus candidates: " + Utils.ListToString(objects));

		FocusObject bestFocus = GetBestFocusObject();
		if (bestFocus != null)
		{
			instance.currentFocus = bestFocus;
			MonoBehaviour comp = instance.currentFocus.component;

			print("new focus: " + comp.gameObject);

			if (comp == null || comp.gameObject == null || !comp.gameObject.active || !comp.enabled)
			{
				Debug.LogError("OnGetFocus failed because the object is destroyed or inactive!");
				instance.currentFocus = null;
			}
			else
			{
				if (comp is IFocusHandler)
				{
					(comp as IFocusHandler).OnGetFocus();
				}
				else
				{
					Debug.LogError("component is not a IFocusHandler - it cannot be informed if it has focus or not");
				}
			}
		}

		// Candidates live for one frame only; losing requests are dropped, not retried.
		objects.Clear();
	}

	static FocusObject GetBestFocusObject()
	{
		if (objects.Count == 0)
			return null;

		int bestIndex = -1;
		int bestPrio = -1;
		int bestZIndex = -999999;

		for (int i = 0; i < objects.Count; ++i)
		{
			FocusObject cur = objects[i];
			if (cur.component == null)
			{
				Debug.LogError("FATAL ERROR: focus object: component is null!! " + cur);
				continue;
			}

			// Priorities are 0 or more, so the first non-null candidate beats the starting -1. For
			// example, a Door request at InteractiveObject (2) loses to a UIObject (4) request.
			if (cur.priority > bestPrio || (cur.priority == bestPrio && cur.zIndex > bestZIndex))
			{
				bestIndex = i;
				bestPrio = cur.priority;
				bestZIndex = cur.zIndex;
			}
		}

		if (bestIndex == -1)
			return null;

		return objects[bestIndex];
	}


	public static void ReleaseFocus(MonoBehaviour _cmp)
	{
		// not yet having focus at all, cannot release
		if (instance.currentFocus == null)
		{
            Debug.LogWarning("unnecessary focus release: " + _cmp.gameObject);
			return;
		}

		// make sure caller is the current focus
		if (_cmp == instance.currentFocus.component)
		{
			// clear focus
			instance.currentFocus = null;
			print("released focus");
		}

	}

	public static bool IsFocusEmpty()
	{
		return instance.currentFocus == null;
	}


}

/// <summary>
/// Implemented by everything that asks the FocusManager for focus; called when it is granted.
/// </summary>
public interface IFocusHandler
{
	void OnGetFocus();
}

/// <summary>
/// Ascending: the higher value wins, so UI beats the world behind it.
/// </summary>
public enum FocusPriority
{
	Normal,
	High,
	InteractiveObject,
	Minigame,
	UIObject
}
