/*
 * Chooses which tutorial pages to show in a popup, then hands off to the stage start. Active hides
 * every child Tutorial page. It then shows either the rule or princess pages named by a "tutorial"
 * field, or the page that CheckName picks for the given map and stage. OnOKClick steps through the
 * shown pages by deactivating them, since GameObject.Find only sees active objects. For stage
 * tutorials it ends by calling CallStartStage2 after a delay, which starts the stage through the
 * in-game shop popup and unloads the tutorial atlases.
 */
using System;
using UnityEngine;
using SelrenexMENU;

public class Controller_Tutorial : Controller
{
    private JSONObject stageJson;
    private ClientManagement controller;
    private GameObject tutorial;
    private Tutorial[] tutorialPages;

    /// <summary>
    /// This flag is set for rule or princess tutorials, and it makes OnOKClick close the popup
    /// instead of starting a stage.
    /// </summary>
    private bool other;

    private string pageName;
    private string pageName2;

    private int map;
    private int stage;
	private bool havePage;

    public override void Active(JSONObject json)
    {
        if (json == null) return;
        controller = GameObject.Find("_Client").GetComponent(typeof(ClientManagement)) as ClientManagement;

        // The true argument includes inactive pages, so pages hidden earlier are still found.
        Tutorial[] list = transform.GetComponentsInChildren<Tutorial>(true);
        foreach (Tutorial item in list)
            item.gameObject.SetActive(false);

        if (json["tutorial"] != null)
        {
            if (json["tutorial"].str == "rule")
            {
                other = true;
                foreach (Tutorial item in list)
                {
                    if (item.gameObject.name == "11_Gamerules")
                        item.gameObject.SetActive(true);
                }
            }
            else if (json["tutorial"].str == "princess")
            {
                other = true;
                foreach (Tutorial item in list)
                {
                    if (item.gameObject.name == "12_Princess" || item.gameObject.name == "13_Princess02" || item.gameObject.name == "14_Princess03" || item.gameObject.name == "15_Princess04")
                        item.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            stageJson = json;

            map = Convert.ToInt32(stageJson["map"].n);
            stage = Convert.ToInt32(stageJson["stage"].n);

            CheckName();
            if (pageName != null && list != null)
            {
                foreach (Tutorial item in list)
                {
                    if (item.gameObject.name == pageName)
                    {
                        item.gameObject.SetActive(true);
                        havePage = true;
                    }
                    else
                    {
                        if (pageName2 != null && item.gameObject.name == pageName2)
                        {
                            item.gameObject.SetActive(true);
                        }
                    }
                }
            }
            // When there is no page for this map and stage, the tutorial popup is hidden, a
            // loading popup is shown and the stage starts after 1.5 seconds.
            if (!havePage)
            {
                GameObject.Find("POP_TUTORIAL(Clone)").SetActive(false);
                ScreenManagement.GetInstance().PushPopupScreen("POP_LOADING", null, false);
            	Invoke("CallStartStage2" , 1.5f);
            }

            // pageName and havePage are cleared for the next call, but pageName2 is kept because
            // OnOKClick uses it to move between the two ice pages.
            pageName = null;
            havePage = false;
        }
    }

	private void CallStartStage2()
	{
		Controller_ShopGameItemEx controller = GameObject.Find("POP_SHOP_INGAME(Clone)").GetComponent< Controller_ShopGameItemEx>();
		controller.StartStage2(null);
		// Destroy is deferred to the end of the frame, so the unloading below still runs.
		Destroy(this.gameObject);
		UIAtlas[] listAtlas = Resources.FindObjectsOfTypeAll<UIAtlas>();
		foreach(UIAtlas atlasItem in listAtlas)
		{
			// The textures and materials of the tutorial and shop atlases are unloaded, then
			// unused assets are released.
			if(atlasItem.name == "atlas_Tutorial" || atlasItem.name == "atlas_Tutorial_EN" || atlasItem.name == "atlas_Tutorial_02" || atlasItem.name == "atlas_Tutorial_02_EN" ||atlasItem.name == "atlas_Tutorial_MY" ||atlasItem.name == "atlas_Tutorial_02_MY"|| atlasItem.name == "atlas_Shop")
			{
				Resources.UnloadAsset (atlasItem.texture);
				Resources.UnloadAsset (atlasItem.spriteMaterial);
			}
		}

		Resources.UnloadUnusedAssets();
	}

    public override void Inactive()
    {

    }

    /// <summary>
    /// Sets pageName only when the map and stage match a listed tutorial and otherwise leaves it
    /// unchanged; map 6, stage 5 is the one case with a second page.
    /// </summary>
    public void CheckName()
    {
        if (map == 0)
        {
            if (stage == 1) pageName = "16_monster";
        }
        else if (map == 1)
        {
            if (stage == 1) pageName = "01_basic";
            else if (stage == 2) pageName = "02_bomb";
            else if (stage == 3) pageName = "10_Combo";
        }
        else if (map == 2)
        {
            if (stage == 1) pageName = "03_time";
            else if (stage == 2) pageName = "04_rainbow";
        }
        else if (map == 3)
        {
            if (stage == 5) pageName = "05_chain";
        }
        else if (map == 4)
        {
            if (stage == 4) pageName = "07_rock";
        }
        else if (map == 6)
        {
            if (stage == 1) pageName = "06_timebomb";
            else if (stage == 5)
            {
                pageName = "08_ice01";
                pageName2 = "09_ice02";
            }
        }
    }

    public void OnOKClick()
    {
        if (!other)
        {
            if (pageName2 != null)
            {
                // Hiding the first ice page leaves 09_ice02 showing, and clearing pageName2 makes
                // the next click start the stage.
                GameObject.Find("08_ice01").SetActive(false);
                pageName2 = null;
            }
            else
            {
				this.gameObject.SetActive(false);
				// The loading popup is built directly from Resources under the Camera rather than
				// through ScreenManagement.
				GameObject loadingPop = (GameObject)Instantiate(Resources.Load<GameObject>("Screens/POP_LOADING"));
				loadingPop.transform.parent = GameObject.Find("Camera").transform;
				loadingPop.transform.localScale = Vector3.one;
				Invoke("CallStartStage2" , 2f);
            }
        }
        else
        {
            if (GameObject.Find("11_Gamerules") != null)
            {
                ScreenManagement.GetInstance().PopPopupScreen(null, true);
				PlayerPrefs.SetInt("ruleTutorial", 1);
            }
            // Each click hides the first princess page still active, in the order 12, 13, 14; when
            // only the fourth is left, the popup closes and the tutorial is marked done.
            if (GameObject.Find("12_Princess") != null)
            {
                GameObject.Find("12_Princess").SetActive(false);
            }
            else if (GameObject.Find("13_Princess02") != null)
            {
                GameObject.Find("13_Princess02").SetActive(false);
            }
            else if (GameObject.Find("14_Princess03") != null)
            {
                GameObject.Find("14_Princess03").SetActive(false);
            }
            else if (GameObject.Find("15_Princess04") != null)
            {
                ScreenManagement.GetInstance().PopPopupScreen(null, true);
				PlayerPrefs.SetInt("princessTutorial", 1);
            }
        }
    }
}
