/*
 * Controls one effect GameObject through NGUI. SetColor tints its UITexture, Show and Hide toggle
 * it, and FadeOff and FadeUp restart its TweenAlpha between full and zero alpha over the given
 * duration. lightEffct must be assigned before any call.
 */
using UnityEngine;

public class Gameplay_LightEffects : MonoBehaviour {
    public Color color;
    public GameObject lightEffct;

    public void SetColor(Color c) {
        color = c;
        lightEffct.GetComponent<UITexture>().color = c;
    }
    public void Show() {
        lightEffct.SetActive(true);
    }
    public void Hide() {
        lightEffct.SetActive(false);
    }
    public void FadeOff(float ftime ) {
        TweenAlpha fader = lightEffct.GetComponent<TweenAlpha>();
        // Without a TweenAlpha on the object, the fade does nothing.
        if (fader != null) {
           
            fader.from = 1f;
            fader.to = 0f;
            fader.duration = ftime;
            // Rewinds the tween so that a repeated fade starts again from 'from'.
            fader.ResetToBeginning();
            fader.enabled = true;
        }
    }
    public void FadeUp(float ftime) {
        TweenAlpha fader = lightEffct.GetComponent<TweenAlpha>();
            if (fader != null) {
                
            fader.from = 0f;
            fader.to = 1f;
            fader.duration = ftime;
            fader.ResetToBeginning();
            fader.enabled = true;
        }
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
