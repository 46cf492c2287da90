/*
 * Base for princess skills: the constructor copies skill_value and skill_id from the record,
 * subclasses override Execute, and both helpers show named effects through the stage controller's
 * Gameplay_PrincessEffect component while a stage exists.
 */
using UnityEngine;

public class Princess_Skill_Base {
	protected float value;
	protected string skill_id;
	public Princess princess;
	protected float delay = 12f;
	
	public Princess_Skill_Base(Princess p)
	{
		princess = p;
		value = p.skill_value;
		skill_id = p.skill_id;
	}
	
	public virtual void Execute()
	{
	}
	
	public virtual void PlayPrincess(float effectime)
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (stage != null) {
			string effectname = Princess.getPricessGameplayEffect(skill_id);
			Gameplay_PrincessEffect effect = stage.controller.GetComponent<Gameplay_PrincessEffect>();
			effect.ShowEffect(effectname, effectime);
		}
	}
	
	public virtual GameObject PlayEffect(string effetname, float effectime)
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (stage != null) {
			Gameplay_PrincessEffect effect = stage.controller.GetComponent<Gameplay_PrincessEffect>();
			// Returns what ShowEffect returns, which ChangeColorRandom reparents onto marbles;
			// null when there is no stage.
			return effect.ShowEffect(effetname, effectime);
		}
		return null;
	}
}
