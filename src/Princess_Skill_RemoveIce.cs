/*
 * Princess skill that thaws enemy marbles that are also iced. Execute starts SkillCoroutine on the
 * stage, which pauses play and waits through the princess animation. It then collects each child
 * of marbleParent whose Gameplay_Marble is both IsEnemy and IsIce, and randomly trims that list to
 * value entries. Each entry left gets a circle effect and, after a second, a ClearEnemy call. The
 * reused list is emptied before play resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Princess_Skill_RemoveIce : Princess_Skill_Base
{
	private Gameplay_Marble marble;
	private List<Gameplay_Marble> enemyMarble = new List<Gameplay_Marble>();

	private float princesseffecttime = 1.0f;

	public Princess_Skill_RemoveIce (Princess p) : base(p) 
	{
	}

	public override void Execute()
	{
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

			yield return new WaitForSeconds (princesseffecttime);

			//-- Find enemy marble
			for (int i = 0; i < stage.marbleParent.transform.childCount; ++i)
			{
				Transform child = stage.marbleParent.transform.GetChild(i);
				if (child != null)
				{
					marble = child.gameObject.GetComponent<Gameplay_Marble>();

					// Both checks must pass; unlike the plain enemy skill, the Monster tag is not
					// tested here.
					if (marble != null && marble.IsEnemy() && marble.IsIce())
					{
						enemyMarble.Add(marble);
					}
				}
			}

			// When value is below the number found and (int)value is at least 1, random entries
			// are removed until (int)value remain: 5 iced enemies and value 2 drop 3.
			if (value < enemyMarble.Count)
			{
				int nCnt = (int)value;
				while (nCnt > 0 && enemyMarble.Count > 0)
				{
					int nRand = Random.Range(0, enemyMarble.Count);
					if (nRand < enemyMarble.Count)
					{
						marble = enemyMarble[nRand];

						enemyMarble.Remove(marble);

						if (nCnt == enemyMarble.Count)
							break;
					}
				}
			}

			//-- Create effect
			PlayEffect("DestoryEnemy", 1.0f);

			foreach (Gameplay_Marble enemy in enemyMarble)
			{
				GameObject go = PlayEffect("DestroyEnemy_Circle", 1.0f);
				go.transform.parent = enemy.transform;
				go.transform.position = Vector3.zero;
				go.transform.localPosition = Vector3.zero;
			}

			yield return new WaitForSeconds (1.0f);

			foreach (Gameplay_Marble enemy in enemyMarble)
			{
				// Clearing waits until the circles have shown for a second.
				enemy.ClearEnemy();
			}

			enemyMarble.Clear();

			// A final second passes before the stage resumes, the combo timers reset and the
			// princess is enabled again.
			yield return new WaitForSeconds(1.0f);

			stage.Resume();
			stage.comboBar.ResetComboTime();
			stage.marbleManagement.ResetComboTime();

			ScreenManagement.GetInstance().EnablePrincess();
		}

		yield break;
	}

}
