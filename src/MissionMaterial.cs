using UnityEngine;

/// <summary>
/// One required material; the count turns red while the player holds fewer than needed, and a click
/// shows the item description.
/// </summary>
public class MissionMaterial:MonoBehaviour
{
	UILabel label1;
	UILabel label2;

	UISprite sprite;

	int itemId;
	public MissionMaterial ()
	{
	}

	void Awake(){
		label1 = transform.Find ("LabelNum1").GetComponent<UILabel> ();
		label2 = transform.Find ("LabelNum2").GetComponent<UILabel> ();

		sprite = transform.GetComponent<UISprite> ();

		UIEventListener.Get (this.gameObject).onClick = OnItemClick;
	}

	void OnItemClick(GameObject go){
		// Items without basic info ignore the click.
		ItemBasicInfo itemInfo = Info.getItemBasicInfoById (itemId);

		if (itemInfo != null) {
			DialogInfo.instance.openDialog(itemInfo.desc);
		}
	}

	public void setItemNum(ItemNum itemNum){

		itemId = itemNum.id;
		sprite.spriteName = Info.getItemSpriteName (itemNum.id);
		sprite.MakePixelPerfect ();
		int curHaveNum = Info.getItemNum (itemNum.id);
		label1.text = string.Empty + curHaveNum;
		label2.text = "/" + itemNum.num;

		if (curHaveNum < itemNum.num) {
			label1.color = Color.red;
		}else{
			label1.color = Color.green;
		}
	}
}
