/*
 * Shows a short fading notice with a text and an item icon; openDialog sets both and restarts the
 * alpha tween on the label.
 */
using UnityEngine;

public class DialogWheat : MonoBehaviour
{
	public static DialogWheat instance;
	
	private Transform trLabelInfo;
	private UILabel labelInfo;
	
	private UISprite spriteWheat;
	
	private TweenAlpha ta;
	
	void Awake()
	{
		instance = this;
		
		trLabelInfo = transform.Find("LabelInfo");
		labelInfo = trLabelInfo.GetComponent<UILabel>();
		spriteWheat = trLabelInfo.Find("Sprite").GetComponent<UISprite>();
		ta = trLabelInfo.GetComponent<TweenAlpha>();
	}
	
	public void openDialog(string strText, int id)
	{
		labelInfo.text = strText;
		spriteWheat.spriteName = Info.getItemSpriteName(id);
		// Resetting first makes the fade start over even if a previous one has not finished.
		ta.ResetToBeginning();
		ta.Play();
	}
}
