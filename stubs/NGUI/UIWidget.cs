// NGUI stand-in (a small working replacement of the NGUI widget kit): a widget keeps its size, depth, colour and draw region.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public int depth;
	public Color color = Color.white;
	public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// No atlas here: the widget keeps its size.
	public void MakePixelPerfect() { }
}
