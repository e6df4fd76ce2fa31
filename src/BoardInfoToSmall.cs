/*
 * Shows just the sprite of the item bound to a production slot, and hides that sprite when
 * setItemInfo receives null.
 */
using UnityEngine;

public class BoardInfoToSmall : BaseBoardInfoTo {
	private BoardItemTo itemTo;
	
	private Transform trItem;
	private UISprite spriteItem;
	
	void Awake() {
		trItem = transform.Find("Item2");
		spriteItem = trItem.GetComponent<UISprite>();
	}
	
	public override void setItemInfo(BoardItemTo itemTo) {
		this.itemTo = itemTo;
		if(itemTo == null) {
			trItem.gameObject.active = false;
		} else {
			trItem.gameObject.active = true;
			spriteItem.spriteName = Info.getItemSpriteName(itemTo.getID());
			spriteItem.MakePixelPerfect();
		}
	}
}
