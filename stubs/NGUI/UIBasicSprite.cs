// NGUI stand-in (a small working replacement of the NGUI widget kit): the sprite base keeps its flip.
public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public Flip flip = Flip.Nothing;
}
