/*
 * Keeps a static registry of princess records in two parallel lists, where keys[i] is the key of
 * princesslist[i]; Clear empties both together to keep them aligned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PrincessManagement {
    public static List<int> keys = new List<int>();
    public static List<Princess> princesslist = new List<Princess>();
    
    public PrincessManagement()
    {
    }
    
	public static void Clear()
	{
		keys.Clear();
		princesslist.Clear();
	}
	
	public static int Count {
		get {
			return keys.Count;
		}
	}
	
	/// <summary>
	/// An existing key is updated in place by copying, so earlier GetPrincess results see the
	/// change; a new key stores a fresh copy, never the passed object.
	/// </summary>
	public static void SetPrincess(int key, Princess princess)
	{
		if (keys.Contains(key)) {
			int idx = keys.IndexOf(key);
			if (idx < princesslist.Count) {
				princesslist[idx].Set(princess);
			}
			else {
			}
		}
		else {
			Princess _princess = new Princess();
			_princess.Set(princess);
			keys.Add(key);
			princesslist.Add(_princess);
		}
	}
	
	public static Princess GetPrincess(int nType)
	{
		int idx = keys.IndexOf(nType);
		
		if (idx >= 0 && idx < princesslist.Count)
			return princesslist[idx];
		
		return null;
	}
}
