// Stand-in for NGUI's UIGrid and UIScrollView, written for this game's scripts.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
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

	// Active children go in a row (Horizontal) or a column (Vertical), wrapping after maxPerLine when it is set.
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++) {
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			float z = list[i].localPosition.z;
			list[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(along * cellWidth, -line * cellHeight, z)
				: new Vector3(line * cellWidth, -along * cellHeight, z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}
