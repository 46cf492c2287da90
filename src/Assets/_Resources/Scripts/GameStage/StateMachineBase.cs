/*
 * Finds state handlers by reflection on the running subclass, using the enum's name, so READY
 * looks for READY_EnterState. Setting currentState calls the old state's ExitState, stores the new
 * state, binds its Update method once and calls its EnterState. The subclass must call
 * DoFixedUpdate itself for the bound Update to run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Reflection;

// States by name: setting currentState runs <OLD>_ExitState and <NEW>_EnterState (a coroutine when it
// returns IEnumerator); DoFixedUpdate runs <STATE>_Update.
public class StateMachineBase : MonoBehaviour
{
	private Enum _currentState;
	private Action stateUpdate;

	public Enum currentState
	{
		get
		{
			return _currentState;
		}
		set
		{
			if (_currentState != null)
			{
				CallState(_currentState + "_ExitState");
			}
			_currentState = value;
			MethodInfo update = StateMethod(value + "_Update");
			// Binding once keeps the per-frame call free of reflection; an Update method with
			// parameters or a return value makes CreateDelegate throw.
			stateUpdate = update == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), this, update);
			CallState(value + "_EnterState");
		}
	}

	public void DoFixedUpdate()
	{
		if (stateUpdate != null)
		{
			stateUpdate();
		}
	}

	private void CallState(string name)
	{
		MethodInfo method = StateMethod(name);
		if (method == null)
		{
			return;
		}
		if (method.ReturnType == typeof(IEnumerator))
		{
			// A coroutine started by a state keeps running after the state changes; nothing here
			// stops it.
			StartCoroutine((IEnumerator)method.Invoke(this, null));
		}
		else
		{
			((Action)Delegate.CreateDelegate(typeof(Action), this, method))();
		}
	}

	private MethodInfo StateMethod(string name)
	{
		return GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
