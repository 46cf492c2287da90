/*
 * Adds no behavior; it only passes the princess to the base constructor.
 */
using UnityEngine;

public class Princess_Skill_HighLight : Princess_Skill_Base
{
	public Princess_Skill_HighLight (Princess p) : base(p) {}
}
