// Stand-in for NGUI's EventDelegate, written for this game's scripts: a callback or a target's method by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	// A method of a MonoBehaviour is also kept as target + name, so that a cloned view calls its own clone.
	public EventDelegate(Callback call)
	{
		mCallback = call;
		target = call.Target as MonoBehaviour;
		methodName = target != null ? call.Method.Name : null;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	bool Same(Callback call)
	{
		return mCallback != null ? mCallback == call : target == (call.Target as MonoBehaviour) && methodName == call.Method.Name;
	}

	public void Execute()
	{
		if (mCallback != null) {
			mCallback();
		} else if (target != null && methodName != null) {
			MethodInfo m = Scene.Method(target.GetType(), methodName, false);
			if (m != null) {
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}
	}

	/// <summary>
	/// A null list throws here, where NGUI logs a warning and returns null.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback call)
	{
		foreach (EventDelegate d in list) {
			if (d.Same(call)) {
				return d;
			}
		}
		EventDelegate ed = new EventDelegate(call);
		list.Add(ed);
		return ed;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback call)
	{
		list.Clear();
		return Add(list, call);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) {
			return;
		}
		for (int i = 0; i < list.Count; i++) {
			list[i].Execute();
		}
	}
}
