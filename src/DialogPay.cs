/*
 * Shows a two-tab purchase dialog with six goods per tab. myawake caches the tab, label and item
 * widgets, and InitDialog fills the six slots from the price and quantity tables of the chosen
 * currency. A tab click calls InitDialog again for the other currency. A slot click becomes a good
 * index for UnityInterface.OnGoodClick, and each frame myupdate refreshes the two balance labels
 * from Global.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogPay : BaseDialog
{
	public static DialogPay instance;
	
	private UILabel labelMoney1;
	private UILabel labelMoney2;
	
	/// <summary>
	/// Last balances written to the labels; both start at 0, so a label is first written only once
	/// its global value differs from 0.
	/// </summary>
	private int money1;
	private int money2;
	
	private Transform trTab1;
	private Transform trTab2;
	
	private UISprite spriteTab1;
	private UISprite spriteTab2;
	
	private Cons.PayType curType;
	
	/// <summary>
	/// Assigned outside this class; myawake reads indices 0 to 5, so it needs at least six entries,
	/// and their order sets the good index each slot sends.
	/// </summary>
	public List<Transform> lsTrItem;
	private List<UISprite> lsSpriteItemIcon;
	private List<UILabel> lsLabelItemPrice;
	private List<UILabel> lsLabelItemNum;
	
	private string nameItemIcon1 = "UI_currency_gold_";
	private string nameItemIcon2 = "UI_currency_money_";
	
	protected override void myawake()
	{
		base.myawake();
		instance = this;
		Transform trBtnClose = transform.Find("Background/SpriteClose");
		UIEventListener.Get(trBtnClose.gameObject).onClick = OnClose;
		
		labelMoney1 = transform.Find("SpriteTab1/Label").GetComponent<UILabel>();
		labelMoney2 = transform.Find("SpriteTab2/Label").GetComponent<UILabel>();
		
		trTab1 = transform.Find("SpriteTab1");
		trTab2 = transform.Find("SpriteTab2");
		
		spriteTab1 = trTab1.GetComponent<UISprite>();
		spriteTab2 = trTab2.GetComponent<UISprite>();
		
		UIEventListener.Get(trTab1.gameObject).onClick = OnTabChange;
		UIEventListener.Get(trTab2.gameObject).onClick = OnTabChange;
		
		lsSpriteItemIcon = new List<UISprite>();
		lsLabelItemPrice = new List<UILabel>();
		lsLabelItemNum = new List<UILabel>();
		for(int i=0; i<6; i++)
		{
			UIEventListener.Get(lsTrItem[i].gameObject).onClick = OnItemClick;
			lsSpriteItemIcon.Add(lsTrItem[i].Find("SpriteIcon").GetComponent<UISprite>());
			lsLabelItemPrice.Add(lsTrItem[i].Find("LabelPrice").GetComponent<UILabel>());
			lsLabelItemNum.Add(lsTrItem[i].Find("LabelNum").GetComponent<UILabel>());
		}
	}
	
	protected override void myupdate()
	{
		base.myupdate();
		UpdateMoney();
	}
	
	public void OpenDialog()
	{
		if(MainContainer.instance.CountDialog() == 0 && Global.curCameraMode.Peek() == Cons.CameraMode.Machine)
		{
			PlatformManager.exception = true;
		}
		
		openScale();
	}

	public void InitDialog(Cons.PayType type)
	{
		curType = type;
		// MONEY1 lights tab 2 and shows the money_ icons, which matches OnTabChange, where a click
		// on tab 2 selects MONEY1 and a click on tab 1 selects MONEY2.
		if(type == Cons.PayType.MONEY1)
		{
			spriteTab2.spriteName = "UI_mostly_connect";
			spriteTab1.spriteName = "UI_mostly_connect_dark";
			
			for(int i=0; i<6; i++)
			{
				lsSpriteItemIcon[i].spriteName = nameItemIcon2 + (i+1).ToString();
				lsLabelItemNum[i].text = "x" + Cons.MONEY1_SELL_QUANTITY[i];
				lsLabelItemPrice[i].text = Cons.MONEY1_PRICE[i].ToString();
			}
		}
		else
		{
			spriteTab1.spriteName = "UI_mostly_connect";
			spriteTab2.spriteName = "UI_mostly_connect_dark";
		
			for(int i=0; i<6; i++)
			{
				lsSpriteItemIcon[i].spriteName = nameItemIcon1 + (i+1).ToString();
				lsLabelItemNum[i].text = "x" + Cons.MONEY2_SELL_QUANTITY[i];
				lsLabelItemPrice[i].text = Cons.MONEY2_PRICE[i].ToString();
			}
		}
	}
	
	private void OnTabChange(GameObject go)
	{
		if(go == trTab1.gameObject)
		{
			// Re-filling is skipped when the clicked tab already shows the current currency.
			if(curType != Cons.PayType.MONEY2)
			{
				InitDialog(Cons.PayType.MONEY2);
			}
		}
		else
		{
			if(curType != Cons.PayType.MONEY1)
			{
				InitDialog(Cons.PayType.MONEY1);
			}
		}
	}
	
	private void OnItemClick(GameObject go)
	{
		for(int i=0; i<6; i++)
		{
			if(lsTrItem[i].gameObject == go)
			{
				// MONEY1 goods are indices 0 to 5 and MONEY2 goods are 6 to 11; for example, the
				// third slot on the MONEY2 tab sends 2 + 6 = 8.
				if(curType == Cons.PayType.MONEY1)
				{
					UnityInterface.OnGoodClick(i);
				}
				else
				{
					UnityInterface.OnGoodClick(i + 6);
				}
				break;
			}
		}
	}
	
	private void UpdateMoney()
	{
		if(money1 != Global.money1)
		{
			money1 = Global.money1;
			// money1 is shown on the tab 2 label and money2 on the tab 1 label, the same tab
			// pairing InitDialog uses.
			labelMoney2.text = money1.ToString();
		}
		
		if(money2 != Global.money2)
		{
			money2 = Global.money2;
			labelMoney1.text = money2.ToString();
		}
	}
	
	private void OnClose(GameObject go)
	{
		closeScale();
	}
	
	protected override void AfterClose()
	{
		instance = null;
	}
	
	protected override void BeforeClose()
	{
	}
}
