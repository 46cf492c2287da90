/*
 * A Unity component holding a slot number, an id and a usability flag.
 */
using UnityEngine;

public class Slot_Team : MonoBehaviour {
	public int slotnumber;
	public int id;
	public bool IsCanUse;
}
