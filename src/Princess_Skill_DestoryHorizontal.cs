/*
 * Runs a princess skill that removes the marbles found in a horizontal band across the board.
 * Execute clears the board's pending destroy checks and starts SkillCoroutine on the stage. The
 * coroutine pauses play and shows the princess and the effect. It then collects marbles from a
 * physics area query into the destroymarble chain, scores them, destroys them and refills the
 * board before resuming. The chain and the counter are fields kept between casts, so the coroutine
 * empties them at the end of each run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Princess_Skill_DestoryHorizontal : Princess_Skill_Base
{
	private int count = 0;
	/// <summary>
	/// Opposite corners of the query box. The x values stay at -0.7 and 0.7, while the constructor
	/// always overwrites both y values.
	/// </summary>
	private Vector2 pt1 = new Vector2(-0.7f, 0.1f);
	private Vector2 pt2 = new Vector2(0.7f, -0.1f);

	private MarbleChain destroymarble = new MarbleChain();

	private float princesseffecttime = 1.0f;

	public Princess_Skill_DestoryHorizontal (Princess p) : base(p) 
	{
		// Half-height scales with skill_value: a value of 7 gives y from -0.7 to 0.7, and a value
		// of 1 gives -0.1 to 0.1.
		pt1.y = -(0.7f * p.skill_value / 7.0f);
		pt2.y = (0.7f * p.skill_value / 7.0f);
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
			GameObject effect = PlayEffect("DestoryHorizontal", princesseffecttime);
			SoundManagement.GetInstance().StartSFX(SFX_Const.GG_SFX_Princess_04, false, 1.0f);

			yield return new WaitForSeconds (princesseffecttime);

			// Queried only after both one-second waits, so marbles are taken as the board stands
			// at that moment.
			Collider2D[] hits = Physics2D.OverlapAreaAll(pt1, pt2);
			foreach (Collider2D hit in hits)
			{
				// Contains keeps each marble in the chain once, even if its object has more than
				// one collider among the hits.
				Gameplay_Marble marble = hit.gameObject.GetComponent<Gameplay_Marble>();
				if (marble != null)
					if (!destroymarble.Contains(marble.gameObject))
				{
					//-- Process item bomb
					if (marble.marble.spriteName.Substring(0, 7) == "Item De")
					{
						// Destroy is called for its result. False defers removal through
						// WaitThenDestroy2 after 0.13 s, and true handles the item like a plain
						// marble.
						if (!marble._marble_Base.Destroy())
						{
							stage.StartCoroutine(marble._marble_Base.WaitThenDestroy2(hit.gameObject, 0.13f));
						}
						else
						{
							// Monster-tagged objects are skipped in both collecting branches.
							if (hit.gameObject.tag == "Monster")
								continue;
							
							destroymarble.Push(marble.gameObject);
						}
					}
					else
					{
						if (hit.gameObject.tag == "Monster")
							continue;

						destroymarble.Push(marble.gameObject);
					}
				}
			}

			stage.scoreBar.IncreaseScore(destroymarble.Count);

			stage.marbleManagement.ExecuteNearMarbleBeDestroyed(destroymarble.ToArray());
			stage.marbleManagement.ChainCombo();

			stage.marbleManagement.CountTurn();

			stage.IncreaseCoin(destroymarble);

			// count gives each destroyed marble its index for the score effect (0, 1, 2 and so
			// on). It is reset to 0 below so the next cast starts again from 0.
			foreach (GameObject marble in destroymarble)
			{
				stage.destroyEffects.Score(marble, count);
				stage.DestroyMarble(marble);

				count++;
			}

			count = 0;

			stage.OnDestroyChain();

			// Read before Clear because DropMarble needs the number removed; after Clear the count
			// would be 0.
			int nDrop = destroymarble.Count;

			stage.DropMarble(nDrop);

			destroymarble.Clear();

			//-- Vibration
			if (OptionSetting.IsVibrationOn())
			{
				Handheld.Vibrate();
			}

			yield return new WaitForSeconds(1.0f);

			stage.Resume();
			stage.comboBar.ResetComboTime();
			stage.marbleManagement.ResetComboTime();

			ScreenManagement.GetInstance().EnablePrincess();
		}

		yield break;
	}

}
