/*
 * Material slot showing how many of an item the player owns against how many are needed. Clicking
 * it opens the item's description in the info dialog. setItemNum must run before a click so itemId
 * refers to the shown item.
 */
using UnityEngine;

public class MissionMaterial:MonoBehaviour
{
	UILabel labelHaveNum;
	UILabel labelNeedNum;

	UISprite sprite;

	int itemId;
	public MissionMaterial ()
	{
	}

	void Awake(){
		labelHaveNum = transform.Find ("LabelNum1").GetComponent<UILabel> ();
		labelNeedNum = transform.Find ("LabelNum2").GetComponent<UILabel> ();

		sprite = transform.GetComponent<UISprite> ();

		UIEventListener.Get (this.gameObject).onClick = OnItemClick;
	}

	void OnItemClick(GameObject go){
		// If no basic info is found for the id, the click does nothing.
		ItemBasicInfo itemInfo = Info.getItemBasicInfoById (itemId);

		if (itemInfo != null) {
			DialogInfo.instance.openDialog(itemInfo.desc);
		}
	}

	/// <summary>
	/// Owned count comes from Info at call time, so it does not update until this is called again.
	/// </summary>
	public void setItemNum(ItemNum itemNum){

		itemId = itemNum.id;
		sprite.spriteName = Info.getItemSpriteName (itemNum.id);
		sprite.MakePixelPerfect ();
		int curHaveNum = Info.getItemNum (itemNum.id);
		labelHaveNum.text = string.Empty + curHaveNum;
		labelNeedNum.text = "/" + itemNum.num;

		// For example, owning 2 of 5 shows "2" in red and "/5"; owning 5 or more shows green.
		if (curHaveNum < itemNum.num) {
			labelHaveNum.color = Color.red;
		}else{
			labelHaveNum.color = Color.green;
		}
	}
}
