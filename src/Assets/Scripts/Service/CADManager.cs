// The ad network is a stand-in here: an interstitial or a banner is only logged ("interstitial shown").
using UnityEngine;

public class CADManager
{
	static enumBannerMode _mode = enumBannerMode.none;
	public static enumBannerMode mode
	{
		get { return _mode; }
		set
		{
			if (_mode == value) return;
			_mode = value;
			Debug.Log("banner " + (value == enumBannerMode.none ? "hidden" : "shown : " + value));
		}
	}

	private static CADManager _instance = null;
	public static CADManager instance
	{
		get
		{
			if (_instance == null) _instance = new CADManager();
			return _instance;
		}
	}

	int showCnt = 0;

	// interstitial
	public void Show()
	{
		Debug.Log("interstitial shown");
	}

	// an interstitial every _count-th call
	public void ShowCount(int _count)
	{
		showCnt++;
		if (showCnt < _count) return;

		showCnt = 0;
		Show();
	}
}
