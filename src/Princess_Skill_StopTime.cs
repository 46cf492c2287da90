/*
 * Runs a princess skill that freezes the stage timer while play goes on. Execute copies the base
 * value into fStopTime. The coroutine pauses the stage for the princess and the effect, resumes
 * it, and then holds timer.Pause(true) for fStopTime seconds.
 */
using UnityEngine;
using System.Collections;

public class Princess_Skill_StopTime : Princess_Skill_Base
{
	private float fStopTime;
	private float princesseffecttime = 1.0f;

	public Princess_Skill_StopTime (Princess p) : base(p) {}

	public override void Execute()
	{
		// Read on each Execute, so the freeze length follows value at cast time rather than at
		// construction.
		fStopTime = value;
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
			GameObject effect = PlayEffect("StopTime", fStopTime);
			SoundManagement.GetInstance().StartSFX(SFX_Const.GG_SFX_Princess_01, false, 1.0f);

			yield return new WaitForSeconds (princesseffecttime);

			//-- On stage stop time
			stage.Resume();
			stage.comboBar.ResetComboTime();
			stage.marbleManagement.ResetComboTime();

			// The stage is already resumed, so marbles can be played while the timer stands still.
			// For example, a value of 5 freezes the timer for 5 s after about 2 s of intro.
			stage.timer.Pause(true);

			ScreenManagement.GetInstance().DisablePrincess();

			yield return new WaitForSeconds(fStopTime);

			stage.timer.Pause(false);

			ScreenManagement.GetInstance().EnablePrincess();
		}

		yield break;
	}

}
