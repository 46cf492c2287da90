/*
 * Runs the end-of-stage sequence from a result JSON: a clear or game-over banner, music and sound,
 * then the result popup. On failure it first offers a continue popup unless alreadyContinued is
 * set; on success it blinks two objects before showing results. showResults can be reached from
 * PlayBlink, the failure path, or the closeContinue flag polled in Update. It waits two seconds,
 * re-enables BoxCollider2D components and pushes the result popup with the stored JSON. Start must
 * run before EndStage, because it fetches the managers from the "_Interface" object.
 */
using UnityEngine; 
using System;
using System.Collections; 
 
public class Gameplay_EndStage : MonoBehaviour { 
    public GameObject blink1; 
    public GameObject blink2; 

    public GameObject endText;

    private SoundManagement soundManagement;
    private ScreenManagement screenManagement;
    private float blinkTime = 0.2f; 
    private string resultScreen = "POP_STAGERESULT"; 
    private int numBlinks = 10; 
    private float resultDelay = 2.0f; 
    private JSONObject resultJson; 
 
    // Use this for initialization 
    void Start () { 
        soundManagement = GameObject.Find("_Interface").GetComponent<SoundManagement>(); 
        screenManagement = GameObject.Find("_Interface").GetComponent<ScreenManagement>(); 
    }

    /// <summary>
    /// Set from outside to request results. Update starts showResults and clears the flag, so each
    /// set fires once.
    /// </summary>
    public bool closeContinue = false;
 
    // Update is called once per frame 
    void Update () {
        if (closeContinue)
        {
            StartCoroutine(
                    showResults()
                    );
            closeContinue = false;
        }
    } 
 
    /// <summary>
    /// When true, a failed stage skips the continue popup and goes straight to results.
    /// </summary>
    public bool alreadyContinued = false;
    public void EndStage(JSONObject json) 
    { 
        resultJson = json; 
        // "success" is read as a number, and any value above 0 counts as a clear: 1 succeeds, 0
        // fails.
        bool success = Convert.ToInt32(json["success"].n) > 0;

        if (!success)
        {
            soundManagement.StartBGM("StageFail", false);
            endText.SetActive(true);
            endText.GetComponent<UISprite>().spriteName = "GG_UI_GAMEOVER_TEXT01";
            endText.GetComponent<UISprite>().SetDimensions(639, 192);

            if (!alreadyContinued)
            {
                StartCoroutine(WaitAndContinue(json));
            }
            else
            {
                Gameplay_Stage.GetInstance().DecryptString();
                StartCoroutine(showResults());
            }
            SoundManagement.GetInstance().StartSFX("GG_SFX_GameOver_01");
        }

        else if (success)
        {
            soundManagement.StartBGM("StageSuccess", false);
            endText.SetActive(true);
            endText.GetComponent<UISprite>().spriteName = "GG_UI_STGCLEAR_TEXT01";
            endText.GetComponent<UISprite>().SetDimensions(640, 154);
            StartCoroutine(PlayBlink());

            SoundManagement.GetInstance().StartSFX("GG_SFX_Submit_score_01");

            Gameplay_Stage.GetInstance().DecryptString();
        }
    } 
 
    /// <summary>
    /// Each cycle shows blink1 and then blink2 for 0.2 s each, so ten cycles take 4 s. With the 2 s
    /// delay in showResults, the popup appears about 6 s after EndStage.
    /// </summary>
    IEnumerator PlayBlink() 
    { 
        for (int i = 0; i < numBlinks; i++) 
        { 
            blink1.SetActive(true); 
            blink2.SetActive(false); 
            yield return new WaitForSeconds(blinkTime); 
            blink1.SetActive(false); 
            blink2.SetActive(true); 
            yield return new WaitForSeconds(blinkTime); 
        } 
        blink2.SetActive(false); 
        StartCoroutine( 
            showResults() 
        ); 
    } 
 
    private IEnumerator showResults() { 
        yield return new WaitForSeconds(resultDelay); 
        // Enables every BoxCollider2D that FindObjectsOfType returns, which covers only active
        // objects.
        foreach (BoxCollider2D col in FindObjectsOfType(typeof(BoxCollider2D)) as BoxCollider2D[])     
        {         
            col.enabled = true;     
        }         
        screenManagement.PushPopupScreen(resultScreen, resultJson);             
        screenManagement.DisablePrincess();         

    }


    /// <summary>
    /// Waits half a second, then passes the full result JSON to the continue popup.
    /// </summary>
    IEnumerator WaitAndContinue(JSONObject json)
    {
        yield return new WaitForSeconds(0.5f);

        screenManagement.PushPopupScreen("POP_CONTINUE", json);
    }
} 
