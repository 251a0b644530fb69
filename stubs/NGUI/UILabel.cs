// Stand-in for NGUI's UILabel: a text widget that holds its text and look.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Outline8,
	}

	public string text = "";
	public int fontSize = 20;
	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = new Vector2(1, 1);
	public Color effectColor = Color.black;
}
