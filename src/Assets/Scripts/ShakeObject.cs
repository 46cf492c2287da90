/*
 * Shakes this object by moving it to a random local offset each frame for a given time, vibrating
 * the device when enabled, then recentres it.
 */
using UnityEngine;
using System.Collections;


public class ShakeObject : MonoBehaviour
{

	public float shakeTime;
	public float shakeAmount = 10;

	void Start()
	{
		
	}
	void Update()
	{
		
	}
	public void Shake(float fTime)
	{
		StartCoroutine(shakeScreen(fTime));
	}

	public IEnumerator shakeScreen(float fTime)
	{

		shakeTime = fTime;
		while (shakeTime > 0)
		{
			transform.localPosition = Random.insideUnitSphere * shakeAmount;
			shakeTime -= Time.deltaTime;
			if (OptionSetting.IsVibrationOn ()) 
			{
				Handheld.Vibrate ();			
			}
			yield return null;
		}
		// Resets to the parent's origin, not the starting position.
		transform.localPosition = Vector3.zero;
		yield return null;
	}
}
