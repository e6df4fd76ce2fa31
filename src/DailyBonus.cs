/*
 * Seven-day sign-in dialog. Awake reads the login counters; InitDialog, called after that, either
 * hides the rewards when offline or builds the seven slots. It marks past days and makes today's
 * slot clickable. Claiming pays the reward for that day and locks the slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyBonus : BaseDialog {

	private List<Transform> lsTrBonus;
	private List<Transform> lsTrBonusYes;
	private List<UISprite> lsSpriteBonus;

	private UISprite spriteSeven;
	private UILabel labelSeven;

	private Transform trBtnOk;
	private Transform trOpen;
	private Transform trClose;
	
	private Transform trToday;
	private int bonusIndex;

	private int loginDays;
	private int loginDaysAlready;

	protected override void myawake() {
		base.myawake();
		
		trBtnOk = transform.Find("Container/SpriteBtnOK");
		
		UIEventListener.Get(trBtnOk.gameObject).onClick = OnOKClick;

		loginDays = UnityInterface.GetLogindays();
		loginDaysAlready = UnityInterface.GetLogindaysAlready();
	}

	public void InitDialog(bool network) {
		trOpen = transform.Find("Container/Open");
		trClose = transform.Find("Container/Close");
		if (network) {
			trClose.gameObject.SetActiveRecursively(false);
			lsTrBonus = new List<Transform>();
			lsTrBonusYes = new List<Transform>();
			lsSpriteBonus = new List<UISprite>();
			// The slots are found as SpriteSignBg1 to SpriteSignBg7 and stored at indexes 0 to 6.
			for (int i = 1; i <= 7; i++) {
				Transform tr = trOpen.Find("SpriteSignBg" + i);
				lsTrBonus.Add(tr);

				Transform trYes = tr.Find("SpriteYes");
				trYes.gameObject.active = false;
				lsTrBonusYes.Add(trYes);
				
				lsSpriteBonus.Add(tr.GetComponent<UISprite>());
			}

			spriteSeven = lsTrBonus[6].Find("SpriteSgin").GetComponent<UISprite>();
			labelSeven = lsTrBonus[6].Find("LabelNum").GetComponent<UILabel>();
			// The seventh-day display matches OnSignClick: the pig x1 shows until it has been
			// claimed once, and 8 gold shows after that.
			if (Global.SignSeven == 0) {
				spriteSeven.spriteName = "UI_passture_pig";
				spriteSeven.width = 77;
				spriteSeven.height = 40;
				labelSeven.text = "x1";
			} else {
				spriteSeven.spriteName = "UI_gold";
				spriteSeven.width = 56;
				spriteSeven.height = 60;
				labelSeven.text = "x8";
			}
			
			// A non-negative loginDays means today's reward at that index can be claimed.
			// Otherwise, slots 0 through loginDaysAlready show as already taken.
			if (loginDays >= 0) {
				SetBonusClickable(loginDays);	
			} else if (loginDaysAlready >= 0) {
				for (int i = 0; i < 7; i++) {
					if (i <= loginDaysAlready) {
						lsSpriteBonus[i].spriteName = "UI_mostly_forDailyBonus1";
						lsTrBonusYes[i].gameObject.active = true;
					} else {
						lsSpriteBonus[i].spriteName = "UI_mostly_formoney";
						lsTrBonusYes[i].gameObject.active = false;
					}
				}
			}
		} else {
			trOpen.gameObject.SetActiveRecursively(false);
		}
		openScale();
	}

	/// <summary>
	/// Slots before index are marked as claimed, and only the slot at index gets a click handler.
	/// For example, index 2 ticks slots 0 and 1.
	/// </summary>
	private void SetBonusClickable(int index) {
		bonusIndex = index;
		trToday = lsTrBonus[index];
		lsSpriteBonus[index].spriteName = "UI_mostly_forDailyBonus";
		UIEventListener.Get(trToday.gameObject).onClick = OnSignClick;
		for (int i = 0; i < index; i++) {
			lsSpriteBonus[i].spriteName = "UI_mostly_forDailyBonus1";
			lsTrBonusYes[i].gameObject.active = true;
		}
	}

	void OnOKClick(GameObject go) {
		closeScale();
	}
	
	void OnSignClick(GameObject go) {
		// Days 0–4 pay 200 to 400 of Money1 in steps of 50, and day 5 pays 5 of Money2. Day 6
		// grants the pig the first time and 8 of Money2 afterwards.
		if (bonusIndex == 0) {
			Global.AddMoney1(200);
		} else if (bonusIndex == 1) {
			Global.AddMoney1(250);
		} else if (bonusIndex == 2) {
			Global.AddMoney1(300);
		} else if (bonusIndex == 3) {
			Global.AddMoney1(350);
		} else if (bonusIndex == 4) {
			Global.AddMoney1(400);
		} else if (bonusIndex == 5) {
			Global.AddMoney2(5);
		} else if (bonusIndex == 6) {
			if (Global.SignSeven == 0) {
				Global.SignPig = 1;
				Global.SignSeven = 1;
				PrefHandle.save();
			} else {
				Global.AddMoney2(8);
			}
		}
		UnityInterface.SetLoginBonus();
		// Removing the handler stops a second claim while this dialog is open.
		UIEventListener.Get(trToday.gameObject).onClick = null;
		lsSpriteBonus[bonusIndex].spriteName = "UI_mostly_forDailyBonus1";
		lsTrBonusYes[bonusIndex].gameObject.active = true;
	}
	
	protected override void AfterClose () {
		
	}
	
	protected override void BeforeClose () {
		
	}
}
