/*
 * Passes a matching custom event to a target GameObject by sending it a named message. The message
 * argument is an EventInfo holding this listener and its userData.
 */
using UnityEngine;

[System.Serializable]
public class EventInfo
{
	public EventListener caller;
	public EventData userData;
}

[System.Serializable]
public class EventData
{
	public string stringData;
	public int intData;
}

public class EventListener : MonoBehaviour {

	public GameObject target;
	public string targetByUniqueName;		// optional target that will be looked up when handling an event
	public CustomEvent eventType;
	public string callback;

	public EventData userData;

	public void HandleEvent(CustomEvent _eventType)
	{
		// The target is looked up by name only while the field is null. An object that is found is
		// cached in the field for later events.
		if (target == null)
        {
            target = GameObject.Find(targetByUniqueName);
            print("targetByUniqueName is: " + target);
        }
		if (target != null && callback != null && this.eventType == _eventType)
		{
			EventInfo info = new EventInfo();
			info.caller = this;
			info.userData = this.userData;
            Debug.Log("new event fired from: " + this.gameObject.name);
            
			// RequireReceiver makes Unity log an error when no component on the target has the
			// callback method.
			target.SendMessage(callback, info, SendMessageOptions.RequireReceiver);
		}
		else
		{
			Debug.LogWarning("cannot handle event");
		}

	}
}

public enum CustomEvent
{
	ButtonClick
}
