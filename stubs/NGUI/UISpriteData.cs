// NGUI stand-in (a small working replacement of the NGUI widget kit): the size of an atlas sprite.
public class UISpriteData
{
	public int width;
	public int height;
}
