// Stand-in for NGUI's UISprite: a sprite of an atlas, known by its name.
public class UISprite : UIWidget
{
	public string spriteName = "";
}
