// Stand-in for NGUI's UITweener and its TweenPosition/TweenAlpha: playing only enables the tween; nothing moves or fades.
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public void PlayForward()
	{
		enabled = true;
	}

	public void PlayReverse()
	{
		enabled = true;
	}
}

public class TweenPosition : UITweener
{
}

public class TweenAlpha : UITweener
{
}
