// Stand-in for the Java side of the Unity player on a device: com.unity3d.player.UnityPlayer with
// its current activity, and UnitySendMessage, which reaches the game in a later frame.
using UnityEngine;

namespace Java
{
	[JavaClass("com.unity3d.player.UnityPlayer")]
	public class UnityPlayer
	{
		public static Activity currentActivity = new Activity();

		public static void UnitySendMessage(string gameObjectName, string methodName, string message)
		{
			Engine.QueueMessage(gameObjectName, methodName, message);
		}
	}

	/// <summary>The game's Android activity; nothing calls into it.</summary>
	public class Activity { }
}
