/*
 * Holds the music, sound-effect, gyro and vibration options and a Facebook login flag as static
 * fields with getters and setters. SaveOption writes the four options as JSON to Options.gd under
 * persistentDataPath, and LoadOption reads them back through the setters. The login flag is never
 * written to the file.
 */
using UnityEngine;
using System;
using System.IO;
public class OptionSetting {
    public static bool _Gyro_On;
	public static bool _BGM_On = true;
	public static bool _SFX_On = true;
	public static bool _Vibration_On = true;
    public static bool _isLoginFaceBook;

	public static bool IsBGMOn()
	{
		return OptionSetting._BGM_On;
	}

	public static void SetOptionBGM(bool flag)
	{
		OptionSetting._BGM_On = flag;
	}

	public static bool IsSFXOn()
	{
		return OptionSetting._SFX_On;
	}

	public static void SetOptionSFX(bool flag)
	{
		OptionSetting._SFX_On = flag;
	}

    public static bool IsGyroOn() {
        return OptionSetting._Gyro_On;
    }

    public static void SetOptionGyro(bool flag) {
        OptionSetting._Gyro_On = flag;
    }

	public static bool IsVibrationOn()
	{
		return OptionSetting._Vibration_On;
	}
	
	public static void SetOptionVibration(bool flag)
	{
		OptionSetting._Vibration_On = flag;
	}

	/// <summary>
	/// FileMode.Create overwrites any earlier file; I/O errors are logged and not thrown.
	/// </summary>
	public static void SaveOption(){
		JSONObject Option = JSONObject.Create();
		Option.AddField("BGM", (_BGM_On==true)?true:false);
		Option.AddField("SFX", (_SFX_On==true)?true:false);
		Option.AddField("Gyro", (_Gyro_On == true) ? true : false);
		Option.AddField("Vibration", (_Vibration_On == true) ? true : false);

		try {
			using (FileStream file = File.Open( Application.persistentDataPath + "/Options.gd", FileMode.Create))
			using (StreamWriter writer = new StreamWriter(file)) {
				writer.Write(Option.Print());
			}
		}catch(Exception e) {
			Debug.Log( e.Message);
		}
	}

	/// <summary>
	/// If the file is missing or unreadable, the exception is logged and the static defaults stay:
	/// music, sound effects and vibration on, gyro off.
	/// </summary>
	public static void LoadOption(){
		try {
			string filepath = Application.persistentDataPath + "/Options.gd";
			Debug.Log(filepath);
			using (FileStream file = File.Open(filepath, FileMode.Open)) {
				if(file.CanRead){
					JSONObject userStatus = new JSONObject(new StreamReader(file).ReadToEnd());
					SetOptionBGM(userStatus["BGM"].b);
					SetOptionSFX(userStatus["SFX"].b);
					SetOptionGyro(userStatus["Gyro"].b);
	                SetOptionVibration(userStatus["Vibration"].b);
				}
			}
		} catch(Exception e) {
			Debug.Log(e.Message);
		}
	}

    public static bool IsLoginFaceBook()
    {
        return OptionSetting._isLoginFaceBook;
    }

    public static void SetFaceBookLogin(bool bFlag)
    {
        OptionSetting._isLoginFaceBook = bFlag;
    }
}
