/*
 * Serializable data tying a map and stage number to a list of star objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Button_Land_Starstage{
	public int map;
	public int stage;
	public List<GameObject> star = new List<GameObject>();
}
