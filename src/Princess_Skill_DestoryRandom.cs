/*
 * Princess skill that destroys up to nDestroy marbles spread across the board. Execute clears the
 * marble manager's pending destroy checks and starts SkillCoroutine on the stage. The coroutine
 * pauses play, waits through the princess animation, then picks one random child of marbleParent
 * from each of nDestroy equal index bands. It marks the picks with effects, then scores, destroys
 * and drops marbles. Picks collect in the shared destroymarble chain, which is emptied at the end
 * so the next cast starts empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Princess_Skill_DestoryRandom : Princess_Skill_Base
{
	/// <summary>
	/// Running index passed to destroyEffects.Score for each destroyed marble; it is set back to 0
	/// after every cast.
	/// </summary>
	private int count = 0;

	public int nDestroy = 5; // Destroy each marble

	private MarbleChain destroymarble = new MarbleChain();

	private float princesseffecttime = 1.0f;

	public Princess_Skill_DestoryRandom (Princess p) : base(p)
	{
	}

	public override void Execute()
	{
		// The skill's value sets the count and is truncated toward zero, so 5.9 becomes 5.
		nDestroy = (int)value;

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

			int nChild = stage.marbleParent.transform.childCount;

			// Band width comes from integer division: 23 children and nDestroy 5 give 4, so picks
			// come from [0,4), [4,8) up to [16,20), and indices 20 to 22 are never chosen.
			int nRandomSize = nChild / nDestroy;

			for (int i = 0; i < nDestroy; ++i)
			{

				int nMin = i * nRandomSize;
				int nMax = Mathf.Min((i+1) * nRandomSize, nChild);

				// Integer Random.Range excludes nMax, so each pick stays inside its own band.
				int nRand = Random.Range(nMin, nMax);

				Transform t = stage.marbleParent.transform.GetChild(nRand);
				Gameplay_Marble marble = t.GetComponent<Gameplay_Marble>();

				// For sprites starting with "Item De", the item's own Destroy() runs first. When
				// it returns false, the object is removed after 0.13 s and never joins the chain,
				// so it adds no score, coin or drop.
				if (marble.marble.spriteName.Substring(0, 7) == "Item De")
				{
					if (!marble._marble_Base.Destroy())
					{
						stage.StartCoroutine(marble._marble_Base.WaitThenDestroy2(t.gameObject, 0.13f));
					}
					else
					{
						// Marbles tagged Monster are left in place and not counted.
						if (t.gameObject.tag == "Monster")
							continue;
						
						destroymarble.Push(t.gameObject);
					}
				}
				else
				{
					if (t.gameObject.tag == "Monster")
						continue;
					
					destroymarble.Push(t.gameObject);
				}
			}


			//-- Create effect
			PlayEffect("DestroyRandom", 1.0f);

			foreach (GameObject marble in destroymarble)
			{
				if (marble != null)
				{
					GameObject go = PlayEffect("DestroyRandom_Circle", 1.0f);
					SoundManagement.GetInstance().StartSFX(SFX_Const.GG_SFX_Princess_06, false, 1.0f);
					// Parenting the circle to the marble and zeroing localPosition centres the
					// effect on that marble.
					go.transform.parent = marble.transform;
					go.transform.position = Vector3.zero;
					go.transform.localPosition = Vector3.zero;
				}
			}

			yield return new WaitForSeconds (1.0f);

			// Score rises by the number of collected marbles before any of them is destroyed.
			stage.scoreBar.IncreaseScore(destroymarble.Count);

			// Neighbours and chain combos are handled from a snapshot array while the chosen
			// marbles still exist.
			stage.marbleManagement.ExecuteNearMarbleBeDestroyed(destroymarble.ToArray());
			stage.marbleManagement.ChainCombo();

			stage.marbleManagement.CountTurn();

			stage.IncreaseCoin(destroymarble);

			foreach (GameObject destroyed_marble in destroymarble)
			{
				stage.destroyEffects.Score(destroyed_marble, count);
				stage.DestroyMarble(destroyed_marble);

				count++;
			}

			count = 0;

			stage.OnDestroyChain();

			// The count is read before Clear empties the chain, so DropMarble gets the number that
			// was destroyed.
			int nDrop = destroymarble.Count;

			stage.DropMarble(nDrop);

			destroymarble.Clear();

			//-- Vibration
			if (OptionSetting.IsVibrationOn())
			{
				Handheld.Vibrate();
			}

			// One more second passes before play resumes and both combo timers restart.
			yield return new WaitForSeconds(1.0f);

			stage.Resume();
			stage.comboBar.ResetComboTime();
			stage.marbleManagement.ResetComboTime();

			ScreenManagement.GetInstance().EnablePrincess();
		}

		yield break;
	}

}
