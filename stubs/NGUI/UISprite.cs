// NGUI stand-in (a small working replacement of the NGUI widget kit): a sprite keeps its name; its atlas entry is its own size.
public class UISprite : UIBasicSprite
{
	public string spriteName = "";

	public UISpriteData GetAtlasSprite()
	{
		UISpriteData data = new UISpriteData();
		data.width = width;
		data.height = height;
		return data;
	}
}
