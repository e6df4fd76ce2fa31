/*
 * Side panel of the storage dialog for selling one item. SetItem shows the item and resets the
 * sell count to 0, and the add and sub buttons change the count by one per tap or repeatedly while
 * held. Sell removes the items and pays sellNum times the item's sell price. Selling the whole
 * stack of one of four item ids asks for confirmation first, and selling any whole stack clears
 * the storage selection before the grid refreshes.
 */
using UnityEngine;
using System.Collections;

public class StorageRight : MonoBehaviour
{
	private UILabel labelDesc;
	private UILabel labelSellNum;
	private UILabel labelSellPrice;
	private UISprite spriteIcon;
	
	private Transform trAdd;
	private Transform trSub;
	private Transform trSell;
	
	private int sellNum;
	private int eachPrice;
	
	private StorageItem curItem;
	
	private bool isAddSubPressed;
	
	private void Awake()
	{
		labelDesc = this.transform.Find("Desc").GetComponent<UILabel>();
		spriteIcon = this.transform.Find("ItemPanel/ItemIcon").GetComponent<UISprite>();
		labelSellNum = this.transform.Find("ItemPanel/SellNum").GetComponent<UILabel>();
		labelSellPrice = this.transform.Find("PriceBg/Price").GetComponent<UILabel>();
		
		trAdd = this.transform.Find("ItemPanel/BtnAdd");
		trSub = this.transform.Find("ItemPanel/BtnSub");
		trSell = this.transform.Find("BtnSell");
		
		UIEventListener.Get(trAdd.gameObject).onPress = PressAdd;
		UIEventListener.Get(trSub.gameObject).onPress = PressSub;
		UIEventListener.Get(trSell.gameObject).onClick = ClickSell;
	}
	
	#region Set Item
	
    public void SetItem(StorageItem item)
	{
		curItem = item;
		ItemBasicInfo info = Info.getItemBasicInfoById(item.GetId());
		this.labelDesc.text = info.name + ":" + info.desc;
		this.spriteIcon.spriteName = Info.getItemSpriteName(item.GetId());
		this.spriteIcon.MakePixelPerfect();
		this.sellNum = 0;
		this.eachPrice = info.sellPrice;
		
		SetSellNum();
	}
	
	private void SetSellNum()
	{
		this.labelSellNum.text = sellNum.ToString();
		this.labelSellPrice.text = (sellNum * eachPrice).ToString();
	}

	#endregion

	#region Add
	
	private void PressAdd(GameObject go, bool isPress)
	{
		if(isPress)
		{
			isAddSubPressed = true;
			// isAddSubPressed is shared by both buttons and is what stops the repeating coroutine.
			StartCoroutine(Add(true));
		}
		else
		{
			isAddSubPressed = false;
			// Release always applies one step, so a tap moves by one; a hold also gets Add's
			// repeats, so holding for about 1.35 s gives 4 repeats plus the release step.
			ClickAdd(true);
		}
	}
	
	private void PressSub(GameObject go, bool isPress)
	{
		if(isPress)
		{
			isAddSubPressed = true;
			StartCoroutine(Add(false));
		}
		else
		{
			isAddSubPressed = false;
			ClickAdd(false);
		}
	}
    
	/// <summary>
	/// Auto-repeat for the add and sub buttons: waits 1 second after the press, then steps every
	/// 0.1 seconds until isAddSubPressed is cleared on release.
	/// </summary>
	private IEnumerator Add(bool isAdd)
	{
		float time = 1.0f;
		
		while(isAddSubPressed)
		{
			time -= Time.deltaTime;
			
			if(time <= 0)
			{
				ClickAdd(isAdd);
				time = 0.1f;
			}
			
			yield return 0;
		}
	}
	
	private void ClickAdd(bool isAdd)
	{
		if (isAdd)
		{
			// Capped at the number owned and floored at 0; with 5 owned, further adds stay at 5.
			if (sellNum < this.curItem.GetNum())
			{
				sellNum ++;
			}
		}
		else
		{
			if (sellNum > 0)
			{
				sellNum --;
			}
		}
		
		SetSellNum();
	}

	#endregion

	#region Sell
	
	private void ClickSell(GameObject go)
	{
		if (sellNum > 0)
		{
			if (sellNum >= curItem.GetNum())
			{
				int itemId = curItem.GetId();
				
				// Only selling the whole stack of one of these ids goes through the confirm
				// dialog, which is handed SellItem as its callback.
				if (itemId == 201 || itemId == 204 ||
					itemId == 203 || itemId == 202)
				{
					MainContainer.instance.OpenDialog("DialogComfirm");
					DialogComfirm.instance.OpenDialog(SellItem, "You're going to sell your last crop. Are you sure for this?");
				}
				else
				{
					SellItem();
				}
			}
			else
			{
				SellItem();
			}
		}
	}
	
    private void SellItem()
	{
		// The count is checked again because SellItem may run later, from the confirm dialog.
		if (sellNum > 0)
		{
			if (sellNum >= curItem.GetNum())
			{
				// Selling the whole stack unselects the item before the grid is rebuilt.
				DialogStorage.instance.Unselect();
			}
			
			Info.subNum(curItem.GetId(), sellNum);
			// Selling 3 at a price of 12 adds 36.
			Global.AddMoney1(sellNum * eachPrice);
			this.sellNum = 0;
			SetSellNum();
			DialogStorage.instance.RefreshGrid();
		}
	}

	#endregion
}
