/*
 * Title screen controller whose GetBGM call first loads the saved language and the music, sound
 * effect, gyro and vibration options from PlayerPrefs, then returns the login track.
 */
using SelrenexMENU;
using System;
using UnityEngine;

public class Controller_Title : Controller
{
    private ClientManagement cm = ClientManagement.GetInstance();

    void Update()
    {
    }

    public override string GetBGM()
    {
        SetOption();
        return "GG_BGM_Login_01";
    }
    private void SetOption()
    {
        // Settings are stored as strings. Enum.Parse and Convert.ToBoolean throw if a stored value
        // is not a valid language name or boolean text.
        if (PlayerPrefs.HasKey("language"))
            ClientManagement.language = (Language_Const.Language)Enum.Parse(typeof(Language_Const.Language), PlayerPrefs.GetString("language"));

		if (PlayerPrefs.HasKey("bgm"))
		{
			OptionSetting.SetOptionBGM(Convert.ToBoolean(PlayerPrefs.GetString("bgm")));
		}
		if (PlayerPrefs.HasKey("sfx")) 
		{
			OptionSetting.SetOptionSFX(Convert.ToBoolean(PlayerPrefs.GetString("sfx")));
		}
		if (PlayerPrefs.HasKey("gyro")) 
		{
			OptionSetting.SetOptionGyro(Convert.ToBoolean(PlayerPrefs.GetString("gyro")));
		}
		if (PlayerPrefs.HasKey("vibration"))
		{
			OptionSetting.SetOptionVibration(Convert.ToBoolean(PlayerPrefs.GetString("vibration")));
		}
    }

}
