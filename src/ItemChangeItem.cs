/*
 * A single pooled popup that shows an item icon with a signed count and then moves and fades
 * through its position and alpha tweens. ItemChange fills it with SetItemNum and starts it with
 * StartTween. OnChangeFinish rewinds the tweens, returns the popup to ItemChange's free queue and
 * hides it.
 */
using UnityEngine;

public class ItemChangeItem : MonoBehaviour
{
    private UISprite spriteItem;
	private UILabel labelNum;
	private TweenPosition tp;
	private TweenAlpha ta;
	
	private void Awake()
	{
		spriteItem = this.transform.GetComponent<UISprite>();
		labelNum = this.transform.Find("LabelNum").GetComponent<UILabel>();
		tp = this.transform.GetComponent<TweenPosition>();
		ta = this.transform.GetComponent<TweenAlpha>();
		
		// Starts hidden until StartTween shows it.
		gameObject.SetActiveRecursively(false);
	}
	
    public void SetItemNum(ItemNum itemNum)
	{
		spriteItem.spriteName = Info.getItemSpriteName(itemNum.id);
		spriteItem.MakePixelPerfect();
		
		// Non-negative counts get an explicit plus, so 3 shows as +3, while -2 already carries its
		// minus sign.
		if (itemNum.num >= 0)
		{
			labelNum.text = "+" + itemNum.num;
		}
		else
		{
			labelNum.text = string.Empty + itemNum.num;
		}
	}
	
	public void OnChangeFinish()
	{
		tp.ResetToBeginning();
		ta.ResetToBeginning();
		ItemChange.instance.ReturnItemChange(this);
		gameObject.SetActiveRecursively(false);
	}
	
	public void StartTween()
	{
		gameObject.SetActiveRecursively(true);
		tp.Play();
		ta.Play();
	}
}
