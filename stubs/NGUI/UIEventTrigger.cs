// Stand-in for NGUI's UIEventTrigger, written for this game's views: a touch's press and release run their delegates.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	/// <summary>
	/// NGUI's trigger also has onClick and hover lists.
	/// </summary>
	void OnPress(bool pressed)
	{
		EventDelegate.Execute(pressed ? onPress : onRelease);
	}
}
