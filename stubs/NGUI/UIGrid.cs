// Stand-in for NGUI's UIGrid and UIScrollView, written for this game's scripts.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf) {
				list.Add(child);
			}
		}
		return list;
	}

	// Active children go in a row (Horizontal) or a column (Vertical).
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++) {
			float z = list[i].localPosition.z;
			list[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(i * cellWidth, 0, z)
				: new Vector3(0, -i * cellHeight, z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}
