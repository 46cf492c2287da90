/*
 * Shows a stamina regeneration countdown as mm:ss text and a radial fill, and raises stamina by
 * one each time the countdown ends. StaminaText reads the server's current and last-update Unix
 * seconds and sets the static stamina. While stamina is below max, it starts the countdown with
 * the part of one interval that is left. The Timer coroutine counts down, then calls
 * timerCallback. That callback adds one point and restarts a full interval, or freezes the display
 * once max is reached.
 */
using UnityEngine;
using System.Collections;
using System;

public class MainMenu_Timer : MonoBehaviour 
{
	public UILabel textCountdown;
	public UISprite radialProgress;
	public static int staminaTimeUp = 1;
	public float rateStamina = 1;
	
	private TimesUp callback;
	private float totalDuration = 0;
	private float timeRemaining = 0;
	
	public static int stamina;
	private int maxStamina;
	private System.DateTime staminaLastUpdated;
	private UILabel _staminaLabel;
	
	
	private float updateTime = 5f;
	private float updateWait = 1f;

	public delegate void TimesUp();
	
	/// <summary>
	/// Stops the countdown and shows 00:00 with a full ring, the state used when stamina is at max.
	/// </summary>
	public void FreezeTimer ()
	{
		StopCoroutine("Timer");
		
		timeRemaining = 0;
		totalDuration = 0;
		radialProgress.fillAmount = 1;
		
		setTime(timeRemaining);
	}
	
	public void StartTimer (float totalDuration, float timeRemaining,  TimesUp timeCallback)
	{
		// Stopping by string name matches the string-based StartCoroutine below, so a restart
		// never runs two countdowns.
		StopCoroutine("Timer");
		
		this.totalDuration = totalDuration;
		
		if(timeRemaining > totalDuration)
		{
			this.timeRemaining = totalDuration;
		}
		else
		{
			this.timeRemaining = timeRemaining;
		}
		
		
		radialProgress.fillAmount =  this.timeRemaining / totalDuration;
			
		setTime(this.timeRemaining);
		
		// Resets the baseline so the first tick subtracts only the time since this start.
		updateTime = Time.time;
		
		callback = timeCallback;
		
		StartCoroutine("Timer");
	}
	
	private void setTime ( float time )
	{	
		// Only the Minutes and Seconds parts are shown, so hours are dropped: 3700 s displays
		// 01:40.
		TimeSpan span 	= System.TimeSpan.FromSeconds(time);
		int minutes		= span.Minutes;
		int seconds		= span.Seconds;
		
	
		
		textCountdown.text = minutes.ToString().PadLeft(2,'0') + ":" + seconds.ToString().PadLeft(2,'0');

	}
	
	IEnumerator Timer ()
	{
		// Loops while the time is zero or more, so the callback fires on the first tick after the
		// remaining time drops below zero.
		while(timeRemaining >= 0)
		{
			yield return new WaitForSeconds(updateWait);
			
			// Subtracts the measured Time.time gap rather than updateWait, so late ticks do not
			// make the count drift.
			timeRemaining -= Time.time - updateTime;
			updateTime = Time.time;
			
			setTime(timeRemaining);
			radialProgress.fillAmount = timeRemaining /totalDuration;
		}
		
		callback();
	}
	
	
	public void StaminaText(JSONObject json, UILabel staminaLabel)
	{
		maxStamina = Convert.ToInt32(ClientManagement.GetInstance().GetInvariants("Stamina")["max"].n);
		
		_staminaLabel = staminaLabel;
		
		// Elapsed seconds since the last server update, e.g. 1000045 - 1000000 = 45.
		double totalCount = Convert.ToInt32(json["dateUtcNow"].str) - Convert.ToInt32(json["staminaLastUpdated"].str);
		
		TimeSpan span = System.TimeSpan.FromSeconds(totalCount);
		
		if (json.HasField("stamina"))
		{
			stamina = Convert.ToInt32(json["stamina"].n);
		}
		
		_staminaLabel.text = stamina + "/" + maxStamina;
		
		System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
		time = time.AddSeconds(Convert.ToInt32(json["staminaLastUpdated"].str)).ToLocalTime();
		if(stamina < maxStamina)
		{
			// With staminaTimeUp 1 and rateStamina 1 the interval is 60 s, so 45 s elapsed leaves
			// 15 s. If 130 s have elapsed, the remaining time is -70, and the countdown ends on
			// its first tick.
			float totalTime = 60*staminaTimeUp / rateStamina;
			StartTimer(totalTime, totalTime - (float)totalCount, new TimesUp(this.timerCallback));
		}
		else
		{
			FreezeTimer();
		}
	}
	
	private void timerCallback()
	{
		
		if(stamina >= maxStamina)
		{
			return;
		}
		
		stamina++;
		_staminaLabel.text = stamina + "/" + maxStamina;
		
		
		if(stamina < maxStamina)
		{
			StartTimer(60*staminaTimeUp / rateStamina, 60*staminaTimeUp / rateStamina, new TimesUp(this.timerCallback));
		}
		else
		{
			FreezeTimer();
		}
	}
}
