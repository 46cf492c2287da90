/*
 * Counts a stage's time down on a label. Setting StageDuration resets the time left and shows it,
 * and StartTimer lets Update take Time.deltaTime off each frame. At zero the timer stops and
 * timesUp is set. A duration of zero keeps the timer still and leaves the label to SetTurn, which
 * the countdown then never overwrites.
 */
using UnityEngine;
using System;

// The stage's countdown on its label; on the adventure screen the label shows the turns.
public class Gameplay_Timer : MonoBehaviour {

    public UILabel label;

    public float timeRemaining = 0;
    public bool timesUp = false;

    private int stageDuration = 0;
    private bool running = false;
    private bool paused = false;

    public int StageDuration
    {
        get { return stageDuration; }
        set
        {
            stageDuration = value;
            timeRemaining = value;
            timesUp = false;
            ShowTime();
        }
    }

    public void SetStageDuration(int duration)
    {
        StageDuration = duration;
    }

    public void StartTimer()
    {
        running = true;
        paused = false;
    }

    public void Pause(bool pause)
    {
        paused = pause;
    }

    public void AddTime(float time)
    {
        // Time added after time is up raises the count shown but does not restart it: running and
        // timesUp stay as they were.
        timeRemaining += time;
        ShowTime();
    }

    public bool IsTimeRemain()
    {
        return timeRemaining > 0;
    }

    public void SetTurn(int turn)
    {
        label.text = turn.ToString();
    }

    void Update()
    {
        if (!running || paused || stageDuration == 0) return;

        timeRemaining -= Time.deltaTime;
        if (timeRemaining <= 0)
        {
            timeRemaining = 0;
            running = false;
            timesUp = true;
        }
        ShowTime();
    }

    private void ShowTime()
    {
        if (stageDuration > 0)
        {
            // Rounds up, so the label reads 1 until the last fraction is gone: 0.3 seconds left
            // shows 1, and exactly 0 shows 0.
            label.text = Math.Ceiling(timeRemaining).ToString();
        }
    }
}
