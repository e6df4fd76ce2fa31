/*
 * A single popup that shows a currency icon with a +amount and plays a move-and-fade tween.
 * SetItemNum sets it up and starts the tween at once, and OnChangeFinish rewinds the tweens and
 * hides the popup. The static instance points at the last one awakened.
 */
using UnityEngine;

public class MoneyAdd : MonoBehaviour
{
    public static MoneyAdd instance;
	
	private UISprite spriteItem;
	private UILabel labelNum;
	private TweenPosition tp;
	private TweenAlpha ta;
	
	private void Awake()
	{
		instance = this;
		spriteItem = this.transform.GetComponent<UISprite>();
		labelNum = this.transform.Find("LabelNum").GetComponent<UILabel>();
		tp = this.transform.GetComponent<TweenPosition>();
		ta = this.transform.GetComponent<TweenAlpha>();
		
		gameObject.SetActiveRecursively(false);
	}
	
    public void SetItemNum(Cons.PayType type, int num)
	{
		if (type == Cons.PayType.Coin)
		{
			spriteItem.spriteName = "UI_money1";
		}
		else
		{
			spriteItem.spriteName = "UI_gold";
		}
		spriteItem.MakePixelPerfect();

		labelNum.text = "+" + num;

		StartTween();
	}
	
	public void OnChangeFinish()
	{
		tp.ResetToBeginning();
		ta.ResetToBeginning();
		gameObject.SetActiveRecursively(false);
	}
	
	public void StartTween()
	{
		gameObject.SetActiveRecursively(true);
		// Rewinding before Play restarts the animation for a new amount even if the previous one
		// is still running.
		tp.ResetToBeginning();
		ta.ResetToBeginning();
		tp.Play();
		ta.Play();
	}
}
