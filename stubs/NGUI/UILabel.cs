// NGUI stand-in (a small working replacement of the NGUI widget kit): a label keeps its text.
public class UILabel : UIWidget
{
	public string text = "";
}
