/*
 * Shows the princess won from the gacha. Active reads her id, name and skill level from the
 * incoming JSON, loads her full sprite and shows a level-up or new-character banner. isNormal from
 * the same JSON picks which BGM GetBGM returns, and OnClose forwards p_id and slot to
 * SCR_SLOTPRINCESS.
 */
using UnityEngine;
using System;

public class Controller_GahcaPrincess : Controller {
		public UITexture princess_char;
		public UILabel princess_name;

		private JSONObject stageJson;
		public string princess_char_load;
		public GameObject LevelUp;
		public GameObject NewCharacter;
		public GameObject Spark;
		public bool isNormal = false;

	public override string GetBGM()
	{
		if(isNormal) return "GG_BGM_Gacha_normal_01";

		return "GG_BGM_Gacha_spacial_01";
	}
		 
		public override void Active (JSONObject json)
		{
			stageJson = json;
			if(json.HasField("princess_id"))
			{
				String princessName = json["name"].str;
				int princessId = Convert.ToInt32(json["princess_id"].n);
				int princessLv = Convert.ToInt32(json["skill_lv"].n);
				bool isLvUp= json["IsUpLv"].b;

				princess_char_load =Princess.GetSpriteFull(princessId);
			
				princess_char.mainTexture = Resources.Load<Texture>(princess_char_load);
			
	         
				if(string.IsNullOrEmpty(princessName))
				{
					princess_name.text = string.Empty;
				}
				else
				{
					princess_name.text = string.Format("{0} Lv.{1}", princessName, princessLv);
				} 

		 
				if(isLvUp)
				{
					// Zeroing p_id here means OnClose sends p_id 0 after a level-up.
					json.SetField("p_id" , 0f);
					LevelUp.SetActive(true);
					Spark.SetActive(true);
				}
				else if(princessLv == 1)
				{
					// A level of 1 without IsUpLv is treated as a newly gained princess.
					NewCharacter.SetActive(true);
					Spark.SetActive(true);
				}
			}
			if( json.HasField("isNormal") ) isNormal = json["isNormal"].b;
		}
		
		
		public void OnClose()
		{
		 
			JSONObject t = JSONObject.Create();
		    t.AddField("p_id" , stageJson["p_id"].n);
			t.AddField("slot" , stageJson["slot"].n);

			ScreenManagement.GetInstance().ChangeScreen("SCR_SLOTPRINCESS", t);
		}
}
