/*
 * Plays a story screen's child alpha and position tweens and keeps its screen-flow button disabled
 * until they finish or the player skips them. Awake takes the longest delay plus duration among
 * those tweens as the wait, and a coroutine enables the button after it. OKClick skips the tweens
 * if they are still running.
 */
using System.Collections;
using UnityEngine;

public class Controller_Story : Controller
{
    private TweenAlpha[] alphas;
    private TweenPosition[] positions;
    private float duration;

    private float timeStart;
    private float timeNow;
    private float timeEnd = 10f;

    private bool tweenEnded;

    private void Awake()
    {
        alphas = GetComponentsInChildren<TweenAlpha>();
        positions = GetComponentsInChildren<TweenPosition>();
        if (alphas.Length > 0)
        {
            foreach (TweenAlpha item in alphas)
            {
                // A tween with delay 1.5 and duration 2 ends at 3.5 seconds, and the largest such
                // end time is kept.
                float d = item.delay + item.duration;
                if (duration < d) duration = d;
            }
        }

        if (positions.Length > 0)
        {
            foreach (TweenPosition item in positions)
            {
                float d = item.delay + item.duration;
                if (duration < d) duration = d;
            }
        }
        StartCoroutine(enableBtn());
    }

    public IEnumerator enableBtn()
    {
        yield return new WaitForSeconds(duration);
        tweenEnded = true;
        if (GetComponentInChildren<Button_ScreenFlow>() != null)
            GetComponentInChildren<Button_ScreenFlow>().enabled = true;
    }

    private void SkipTween()
    {
        if (alphas.Length > 0)
        {
            foreach (TweenAlpha item in alphas)
            {
                // Setting delay and duration to zero and restarting each tween makes it land on
                // its end state at once.
                item.delay = 0f;
                item.duration = 0f;
                item.ResetToBeginning();
                item.PlayForward();
            }
        }

        if (positions.Length > 0)
        {
            foreach (TweenPosition item in positions)
            {
                item.delay = 0f;
                item.duration = 0f;
                item.ResetToBeginning();
                item.PlayForward();
            }
        }
        tweenEnded = true;
        GetComponentInChildren<Button_ScreenFlow>().enabled = true;
    }

    public void OKClick()
    {
        // Once the tweens have ended, the click does nothing here.
        if (tweenEnded) return;
        else SkipTween();
    }
}
