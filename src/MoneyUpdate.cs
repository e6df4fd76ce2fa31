/*
 * Keeps a currency label in step with Global's cash or gold each frame, and pulses the icon when
 * the matching change flag is set. Clicking the label calls Global.NotEnoughMoney for its currency
 * type.
 */
using UnityEngine;

public class MoneyUpdate : MonoBehaviour {
	
	private UILabel labelCoin;
	public Cons.PayType type;
	
	private int curNum = 0;
	
	private TweenScale tweenIcon;
	
	private float timeMoneyTween = 0;
	
	void Awake() {
		labelCoin = transform.Find("Label").GetComponent<UILabel>();
		UIEventListener.Get(gameObject).onClick = payClick;
		// The tween ping-pongs the icon between scale 1 and 1.3 in 0.2 s steps, and stays disabled
		// until a change.
		tweenIcon = transform.Find("Icon").gameObject.AddComponent<TweenScale>();
		tweenIcon.from = Vector3.one;
		tweenIcon.to = Vector3.one * 1.3f;
		tweenIcon.duration = 0.2f;
		tweenIcon.style = UITweener.Style.PingPong;
		tweenIcon.enabled = false;
	}
	
	void Start() {
		if(type == Cons.PayType.MONEY1) {
			curNum = Global.money1;
		} else {
			curNum = Global.money2;
		}
		labelCoin.text = curNum.ToString();
	}
	
	void Update () {
		//check coin
		int temp = 0;
		// Any type other than MONEY1 shows money2.
		if(type == Cons.PayType.MONEY1)
			temp = Global.money1;
		else
			temp = Global.money2;
		if(temp != curNum) {
			curNum = temp;
			labelCoin.text = curNum.ToString();
		}
		
		if(type == Cons.PayType.MONEY1 && Global.isMoney1Change) {
			tweenIcon.enabled = true;
			tweenIcon.Play();
			// The pulse runs for 0.2 × 6 = 1.2 s, and clearing the flag gives one pulse per
			// change.
			timeMoneyTween = tweenIcon.duration * 6;
			Global.isMoney1Change = false;
		} else if(type == Cons.PayType.MONEY2 && Global.isMoney2Change) {
			tweenIcon.enabled = true;
			tweenIcon.Play();
			timeMoneyTween = tweenIcon.duration * 6;
			Global.isMoney2Change = false;
		}
		
		if(timeMoneyTween > 0) {
			timeMoneyTween -= Time.deltaTime;
			if(timeMoneyTween <= 0) {
				// Resets the scale, because stopping mid ping-pong can leave the icon enlarged.
				tweenIcon.transform.localScale = Vector3.one;
				tweenIcon.enabled = false;
			}
		}
	}
	
	private void payClick(GameObject go) {
		Global.NotEnoughMoney(type);
	}
}
