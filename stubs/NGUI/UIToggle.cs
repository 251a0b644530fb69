// Stand-in for NGUI's UIToggle: on or off; among the live toggles of a group (not 0) only one is on.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public int group;
	[SerializeField] bool isOn;

	public bool value
	{
		get { return isOn; }
		set
		{
			isOn = value;
			if (!value || group == 0)
				return;
			foreach (UIToggle t in FindObjectsOfType(typeof(UIToggle)))
				if (t != this && t.group == group)
					t.isOn = false;
		}
	}

	// the toggle that is on in that group, or null
	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle t in FindObjectsOfType(typeof(UIToggle)))
			if (t.group == group && t.isOn)
				return t;
		return null;
	}
}
