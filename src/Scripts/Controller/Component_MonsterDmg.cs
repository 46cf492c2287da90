/*
 * Holds two tweens, a damage label and two damage integers; FixedUpdate does nothing.
 */
using UnityEngine;

public class Component_MonsterDmg : MonoBehaviour {

	public TweenPosition twnPos;
	public TweenScale twnScale;
	public UILabel damage;
	public int currentDmg;
	public int showDmg;

	void FixedUpdate () {
	}
}
