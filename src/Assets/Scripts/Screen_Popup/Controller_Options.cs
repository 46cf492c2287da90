/*
 * Options popup that copies stored settings into toggles and language buttons, then writes them
 * back on save. Active reads each setting from OptionSetting and greys the unselected language
 * buttons. OnSaveOption pushes the toggle values to OptionSetting and PlayerPrefs, starts or stops
 * music, saves, and closes the popup. The language buttons take effect immediately, independent of
 * saving.
 */
using UnityEngine;
using System.Collections.Generic;


public class Controller_Options : Controller
{

    /// <summary>
    /// SFX
    /// </summary>
    public UIToggle sfx;

    /// <summary>
    /// BGM
    /// </summary>
    public UIToggle bgm;

    /// <summary>
    /// Gyro.
    /// </summary>
    public UIToggle gyro;

    /// <summary>
    /// Vibrator.
    /// </summary>
    public UIToggle vibrator;

    /// <summary>
    /// The facebook.
    /// </summary>
    public UIButton facebook;

    public UIButton thai;
    public UIButton english;
    public UIButton myanmar;

    JSONObject announcementInfo;
    private Dictionary<string, Texture2D> announcementImages;

    public override void Active(JSONObject json)
    {
        bgm.value = OptionSetting.IsBGMOn();
        sfx.value = OptionSetting.IsSFXOn();
        gyro.value = OptionSetting.IsGyroOn();

        vibrator.value = OptionSetting.IsVibrationOn();


        // The Facebook button is enabled only while a Facebook login is recorded, and Update keeps
        // this current.
        facebook.isEnabled = OptionSetting.IsLoginFaceBook();

        // Only the two unselected languages are greyed, and the else branch covers English and any
        // other language value.
        if (ClientManagement.language == Language_Const.Language.Thai)
        {
            english.defaultColor = Color.gray;
            myanmar.defaultColor = Color.gray;
        }
        else if (ClientManagement.language == Language_Const.Language.Myanmar)
        {
            thai.defaultColor = Color.gray;
            english.defaultColor = Color.gray;
        }
        else
        {
            thai.defaultColor = Color.gray;
            myanmar.defaultColor = Color.gray;
        }
    }

    public void OnSaveOption()
    {
        OptionSetting.SetOptionBGM(bgm.value);
        OptionSetting.SetOptionSFX(sfx.value);
        OptionSetting.SetOptionGyro(gyro.value);
        OptionSetting.SetOptionVibration(vibrator.value);

        // Each flag is stored as the bool's string form, "True" or "False", alongside the
        // OptionSetting copy.
        PlayerPrefs.SetString("bgm", bgm.value.ToString());
        PlayerPrefs.SetString("sfx", sfx.value.ToString());
        PlayerPrefs.SetString("gyro", gyro.value.ToString());
        PlayerPrefs.SetString("vibration", vibrator.value.ToString());

        if(!bgm.value)
        {
            SoundManagement.GetInstance().StopAllBGM();
        }
        else
        {
            // Music restarts from the underlying screen's controller, not from this popup, so
            // turning BGM back on plays that screen's track.
            Controller controller = ScreenManagement.GetInstance().screen.GetComponent<Controller>();
            SoundManagement.GetInstance().StartBGM(controller.GetBGM(), true, 1);
        }


        OptionSetting.SaveOption();

        ScreenManagement.GetInstance().PopPopupScreen(null, true);
    }

    public void OnBtnInformationClick()
    {
        ClientManagement.GetInstance().Announcement();  
    }

    public void OnBtnThaiClick()
    {
        thai.defaultColor = Color.white;
        english.defaultColor = Color.gray;
        myanmar.defaultColor = Color.gray;
        // The selection is persisted and applied to the static language at once, without waiting
        // for OnSaveOption.
        PlayerPrefs.SetString("language", "Thai");
        ClientManagement.language = Language_Const.Language.Thai;
    }
    public void OnBtnEngClick()
    {
        thai.defaultColor = Color.gray;
        english.defaultColor = Color.white;
        myanmar.defaultColor = Color.gray;
        PlayerPrefs.SetString("language", "English");
        ClientManagement.language = Language_Const.Language.English;
    }
    public void OnBtnMyaClick()
    {
        thai.defaultColor = Color.gray;
        english.defaultColor = Color.gray;
        myanmar.defaultColor = Color.white;
        PlayerPrefs.SetString("language", "Myanmar");
        ClientManagement.language = Language_Const.Language.Myanmar;
    }

    void Update()
    {
        // This is polled every frame, so the button follows a Facebook login that finishes while
        // the popup is open.
        if (facebook != null)
            facebook.isEnabled = OptionSetting.IsLoginFaceBook();
    }
}
