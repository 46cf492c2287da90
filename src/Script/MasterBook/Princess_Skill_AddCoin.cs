/*
 * Runs the add-coin skill as a coroutine on the stage: it pauses play, shows the princess and coin
 * effects for one second each, then resumes with special coins switched on for value seconds
 * before switching them off and restoring the princess.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Princess_Skill_AddCoin : Princess_Skill_Base {
	private float princesseffecttime = 1.0f;
	
	public Princess_Skill_AddCoin(Princess p) : base(p) {}
	
	private IEnumerator AddCoin(float ftime)
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (stage != null) {
			stage.comboBar.ResetComboTime();
			stage.Pause();
			stage.ResetSelected();
			PlayPrincess(princesseffecttime);
			SoundManagement.GetInstance().StartSFX("GG_SFX_Princess_Appear", false);
			
			yield return new WaitForSeconds(princesseffecttime);
			
			PlayEffect("Addcoin", ftime);
			SoundManagement.GetInstance().StartSFX("GG_SFX_Princess_05", false);
			
			yield return new WaitForSeconds(princesseffecttime);
			
			Gameplay_Marble.SetSpecialCoin(true);
			stage.Resume();
			stage.comboBar.ResetComboTime();
			stage.marbleManagement.ResetComboTime();
			ScreenManagement.GetInstance().DisablePrincess();
			// value, read from skill_value, is the length in seconds of the special-coin window;
			// EnablePrincess waits until it ends.
			yield return new WaitForSeconds(ftime);
			Gameplay_Marble.SetSpecialCoin(false);
			SoundManagement.GetInstance().StartSFX("StageSucess", false);
			ScreenManagement.GetInstance().EnablePrincess();
		}
	}
	
	public override void Execute ()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (stage != null) {
			ScreenManagement.GetInstance().DisablePrincess();
			stage.StartCoroutine(AddCoin(value));
		}
	}
}
