/*
 * Runs the circle skill: after the princess and circle effects, marbles whose colliders lie within
 * value * 0.1 units of the world origin are turned red, plain marbles tagged Monster excepted, and
 * the stage counts a turn before resuming.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Princess_Skill_DestoryCircel : Princess_Skill_Base {
	private int count = 0;
	private MarbleChain destroymarble = new MarbleChain();
	private float princesseffecttime = 1.0f;
	
	public Princess_Skill_DestoryCircel(Princess p) : base(p) {}
	
	public override void Execute()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		stage.marbleManagement.ClearCheckDestroy();
		stage.StartCoroutine(SkillCoroutine());
	}
	
	private IEnumerator SkillCoroutine()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (stage != null) {
			stage.comboBar.ResetComboTime();
			ScreenManagement.GetInstance().DisablePrincess();
			stage.Pause();
			stage.ResetSelected();
			PlayPrincess(princesseffecttime);
			SoundManagement.GetInstance().StartSFX("GG_SFX_Princess_Appear", false);
			yield return new WaitForSeconds(princesseffecttime);
			GameObject effect = PlayEffect("DestoryCircle", princesseffecttime);
			
			SoundManagement.GetInstance().StartSFX("GG_SFX_Princess_01", false);
			
			yield return new WaitForSeconds(princesseffecttime);
			// Example: value 25 gives a radius of 2.5 around Vector2.zero.
			Collider2D[] hits = Physics2D.OverlapCircleAll(Vector2.zero, (value * 0.1f));
			foreach (Collider2D col in hits) {
				Gameplay_Marble marble = col.gameObject.GetComponent<Gameplay_Marble>();
				if (marble != null
					&& !destroymarble.Contains(marble.gameObject)) {
					// Item marbles, whose sprite name starts with Item De, keep their item sprite:
					// the upper-cased tag text in the name is replaced with RED, and spriteName is
					// written after ChangeColor so the renamed sprite is the last one set.
					if (marble.marble.spriteName.Substring(0,7) == "Item De") {
						string currentColor = marble.tag.ToUpper();
						string spriteName = marble.marble.spriteName.Replace(currentColor, "RED");
						Debug.Log(currentColor);
						Debug.Log(spriteName);
						marble.ChangeColor((int)Gameplay_Const.MARBLETYPE.RED);
						marble.marble.spriteName = spriteName;
					} else {
						// Only non-item marbles are checked for the Monster tag.
						if (col.gameObject.tag == "Monster") {
							continue;
						}
						marble.ChangeColor((int)Gameplay_Const.MARBLETYPE.RED);
					}
				}
			}
			// A turn is counted once per cast, after all recolouring.
			stage.marbleManagement.CountTurn();
			yield return new WaitForSeconds(1f);
			stage.Resume();
			stage.comboBar.ResetComboTime();
			stage.marbleManagement.ResetComboTime();
			ScreenManagement.GetInstance().EnablePrincess();
		}
	}
}
