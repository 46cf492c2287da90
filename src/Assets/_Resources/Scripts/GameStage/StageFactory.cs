/*
 * Builds a stage object for a map index: a new GameObject with a Gameplay_Stage whose background
 * and music come from that index in two parallel tables. It then adds one prefab per effect id,
 * loaded by the id's enum name, with its matching value.
 */
using UnityEngine;
using System.Collections.Generic;

// The stage object of a map: its Gameplay_Stage with the map's background and music, and the stage effects
// that have a view (Resources/StageEffect/<Gameplay_Constants.StageEffect name>).
public class StageFactory
{
	static string[] backgrounds = {
		Gameplay_Constants.gameplay_background_land00, Gameplay_Constants.gameplay_background_land01,
		Gameplay_Constants.gameplay_background_land02, Gameplay_Constants.gameplay_background_land03,
		Gameplay_Constants.gameplay_background_land04, Gameplay_Constants.gameplay_background_land05,
		Gameplay_Constants.gameplay_background_land06, Gameplay_Constants.gameplay_background_land07 };

	static string[] bgms = {
		Gameplay_Constants.gameplay_BGM_land00_mid, Gameplay_Constants.gameplay_BGM_land01,
		Gameplay_Constants.gameplay_BGM_land02, Gameplay_Constants.gameplay_BGM_land03,
		Gameplay_Constants.gameplay_BGM_land04, Gameplay_Constants.gameplay_BGM_land05,
		Gameplay_Constants.gameplay_BGM_land06, Gameplay_Constants.gameplay_BGM_land07 };

	public static GameObject Create(int map, List<int> effects, List<int> values)
	{
		GameObject stageObject = new GameObject("Stage");
		Gameplay_Stage stage = stageObject.AddComponent<Gameplay_Stage>();
		// map must be 0 to 7; any other index throws IndexOutOfRangeException.
		stage.stageBackground = backgrounds[map];
		stage.stageBGM = bgms[map];
		for (int i = 0; i < effects.Count; i++)
		{
			GameObject pref = Resources.Load("StageEffect/" + (Gameplay_Constants.StageEffect)effects[i]) as GameObject;
			// values may be shorter than effects, and an effect without a value gets 0: effects
			// [3,5] with values [2] give 2 and 0.
			stage.AddStageEffect(pref, i < values.Count ? values[i] : 0);
		}
		return stageObject;
	}
}
