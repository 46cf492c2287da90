/*
 * Runs a princess skill that recolors the marbles inside a vertical band instead of destroying
 * them. Execute and the coroutine follow the same pause, princess, effect and resume order as the
 * horizontal skill. Here, though, each hit is passed to ChangeColor(0), and only CountTurn is
 * called on the board afterwards. Monster-tagged objects are skipped except in the branch where an
 * item's Destroy returns false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Princess_Skill_DestoryLine : Princess_Skill_Base
{
	private int count = 0;
	private Vector2 pt1 = new Vector2(-0.1f, 0.7f);
	private Vector2 pt2 = new Vector2(0.1f, -0.7f);

	private MarbleChain destroymarble = new MarbleChain();

	private float princesseffecttime = 1.0f;

	public Princess_Skill_DestoryLine (Princess p) : base(p) 
	{
		// Half-width scales with skill_value while the height stays at ±0.7: a value of 7 gives x
		// from -0.7 to 0.7, and 3.5 gives ±0.35.
		pt1.x = -(0.7f * p.skill_value / 7.0f);
		pt2.x = (0.7f * p.skill_value / 7.0f);
	}

	public override void Execute()
	{
		Gameplay_Stage.GetInstance().marbleManagement.ClearCheckDestroy();
		Gameplay_Stage.GetInstance().StartCoroutine(SkillCoroutine());
	}

	public IEnumerator SkillCoroutine()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();

		if (stage != null)
		{
			//-- Pause combo time
			stage.comboBar.ResetComboTime();

			ScreenManagement.GetInstance().DisablePrincess();
			stage.Pause();

			//-- Marble be selected reset select
			stage.ResetSelected();

			//-- Play princess character
			PlayPrincess(princesseffecttime);
			SoundManagement.GetInstance().StartSFX(SFX_Const.GG_SFX_Princess_Appear, false, 1.0f);

			yield return new WaitForSeconds (princesseffecttime);

			//-- Create effect
			GameObject effect = PlayEffect("DestoryLine", princesseffecttime);
			SoundManagement.GetInstance().StartSFX(SFX_Const.GG_SFX_Princess_02, false, 1.0f);

			yield return new WaitForSeconds (princesseffecttime);

			Collider2D[] hits = Physics2D.OverlapAreaAll(pt1, pt2);
			foreach (Collider2D hit in hits)
			{
				Gameplay_Marble marble = hit.gameObject.GetComponent<Gameplay_Marble>();
				if (marble != null)
					if (!destroymarble.Contains(marble.gameObject))
				{
					// Sprite names beginning with "Item De" take this branch. Destroy is called
					// here, and its result chooses what happens next.
					if (marble.marble.spriteName.Substring(0, 7) == "Item De")
					{
						if (!marble._marble_Base.Destroy())
						{
							string currentColor = marble.tag.ToUpper();
							// Replaces the tag's uppercase text with BLUE in the sprite name; for
							// example, tag Red turns each RED into BLUE. The name is assigned
							// after ChangeColor, so it is the one left on the sprite.
							string spriteName = marble.marble.spriteName.Replace(currentColor, "BLUE");
							Debug.Log (currentColor);
							Debug.Log (spriteName);

							marble.ChangeColor(0);
							marble.marble.spriteName = spriteName;

						}
						else
						{
							if (hit.gameObject.tag == "Monster")
								continue;
							
							marble.ChangeColor(0);
						}
					}
					else
					{
						if (hit.gameObject.tag == "Monster")
							continue;

						marble.ChangeColor(0);
					}
				}
			}

			stage.marbleManagement.CountTurn();

			yield return new WaitForSeconds(1.0f);

			stage.Resume();
			stage.comboBar.ResetComboTime();
			stage.marbleManagement.ResetComboTime();

			ScreenManagement.GetInstance().EnablePrincess();
		}

		yield break;
	}

}
