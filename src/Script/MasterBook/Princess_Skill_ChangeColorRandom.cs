/*
 * Recolours randomly picked marbles: Execute takes the count from value and starts a coroutine
 * that pauses the stage, picks one marble from each equal band of the marble parent's children,
 * marks each with an effect, then recolours them and resumes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Princess_Skill_ChangeColorRandom : Princess_Skill_Base {
	public int nChange = 5;
	private MarbleChain changeMarbles = new MarbleChain();
	private float princesseffecttime = 1f;
	
	public Princess_Skill_ChangeColorRandom(Princess p) : base(p) {}
	
	public override void Execute ()
	{
		// The cast truncates, e.g. 5.9 gives 5; the count must be at least 1 because it divides
		// the child count below.
		nChange = (int)value;
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		stage.marbleManagement.ClearCheckDestroy();
		stage.StartCoroutine(SkillCoroutine());
	}
	
	public System.Collections.IEnumerator SkillCoroutine()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (stage != null) {
			stage.comboBar.ResetComboTime();
			ScreenManagement.GetInstance().DisablePrincess();
			stage.Pause();
			stage.ResetSelected();
			PlayPrincess(princesseffecttime);
			yield return new WaitForSeconds(princesseffecttime);
			
			int nChild = stage.marbleParent.transform.childCount;
			// Example: 23 children and nChange 5 give a band size of 4, so picks come from [0,4),
			// [4,8) up to [16,20), and children 20 to 22 are never chosen, since Random.Range
			// excludes its max.
			int nRandomSize = nChild / nChange;
			for (int i = 0; i < nChange; ++i) {
				int nMin = i * nRandomSize;
				int nMax = Mathf.Min((i+1)*nRandomSize,nChild);
				int nRand = UnityEngine.Random.Range(nMin, nMax);
				Transform t = stage.marbleParent.transform.GetChild(nRand);
				changeMarbles.Push(t.gameObject);
			}
			
			PlayEffect("DestoryEnemy", 1f);
			
			foreach (GameObject marble in changeMarbles) {
				if (marble != null) {
					GameObject destroyObj = PlayEffect("DestroyEnemy_Circle", 1f);
					destroyObj.transform.parent = marble.transform;
					destroyObj.transform.position = Vector3.zero;
					// The later localPosition assignment wins, leaving the effect at (1,1,1)
					// relative to the marble.
					destroyObj.transform.localPosition = Vector3.one;
				}
			}
			yield return new WaitForSeconds(1f);
			
			foreach (GameObject marble in changeMarbles) {
				marble.GetComponent<Gameplay_Marble>().ChangeColorRandom();
			}
			
			// Emptied so the next Execute starts with no picks.
			changeMarbles.Clear();
			yield return new WaitForSeconds(1f);
			stage.Resume();
			stage.comboBar.ResetComboTime();
			stage.marbleManagement.ResetComboTime();
			ScreenManagement.GetInstance().EnablePrincess();
		}
	}
}
