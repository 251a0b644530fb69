// Stand-in for NGUI's UIButton: enabled or not, and the sprite it shows when idle.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	[SerializeField] string sprite = "";

	// the sprite of this object's UISprite follows, as NGUI shows it
	public string normalSprite
	{
		get { return sprite; }
		set
		{
			sprite = value;
			UISprite s = GetComponent<UISprite>();
			if (s != null)
				s.spriteName = value;
		}
	}
}
