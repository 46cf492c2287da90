// Stand-in for NGUI's controls (UIButtonColor, UIButton, UIButtonScale, UIToggle, UIInput, UIPopupList, UIProgressBar, UIPlaySound), written for this game's scripts.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// A disabled button is one whose collider is off, so it cannot be touched.
	public bool isEnabled
	{
		get {
			Collider2D c = GetComponent<Collider2D>();
			return enabled && (c == null || c.enabled);
		}
		set {
			Collider2D c = GetComponent<Collider2D>();
			if (c != null) {
				c.enabled = value;
			}
		}
	}

	void OnClick()
	{
		if (isEnabled) {
			EventDelegate.Execute(onClick);
		}
	}
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	// Toggles of the same non-zero group are radio buttons: one on at a time, a click on the one that is on does nothing.
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool mValue;

	public bool value
	{
		get { return mValue; }
		set {
			if (mValue == value) {
				return;
			}
			mValue = value;
			if (value && group != 0) {
				foreach (UIToggle t in FindObjectsOfType(typeof(UIToggle))) {
					if (t != this && t.group == group) {
						t.value = false;
					}
				}
			}
			UIToggle prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	void OnClick()
	{
		if (enabled && (group == 0 || !mValue)) {
			value = !mValue;
		}
	}

	public override string Describe() { return "toggle " + (mValue ? "on" : "off"); }
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	[SerializeField] string mValue = "";

	public string value { get { return mValue; } set { mValue = value ?? ""; } }

	public void Submit()
	{
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}

	public override string Describe() { return "input \"" + mValue + "\""; }
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue;

	public string value
	{
		get { return mValue; }
		set {
			mValue = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	public override string Describe() { return "popup " + mValue; }
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }

	public override string Describe() { return "bar " + mValue.ToString("0.00", CultureInfo.InvariantCulture); }
}

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
}
