/*
 * Draws one warehouse cell: an item icon, its quantity and a selected or normal background.
 * setType and setNum redraw only when their value changes. A click hands the cell to the open
 * DialogStorage, which manages the selection highlight.
 */
using UnityEngine;

public class StorageItem : MonoBehaviour {

	private UISprite spriteIcon;
	private UISprite spriteBg;
	private UILabel labelNum;

	private int type;
	private int proNum;

	void Awake(){
		spriteBg = transform.GetComponent<UISprite>();
		spriteIcon = transform.Find("SpriteIcon").GetComponent<UISprite>();
		labelNum = transform.Find("LabelNum").GetComponent<UILabel>();

		UIEventListener.Get(gameObject).onClick = clickHandle;
	}

	public void setType(int type){
		if(this.type != type){
			this.type = type;
			spriteIcon.spriteName = Info.getItemSpriteName(type);
			spriteIcon.MakePixelPerfect();
			// A cell that is given a different item id loses its highlight, since the highlight
			// belonged to the previous item.
			Unselect();
		}
	}

	public int GetId(){
		return type;
	}

	public int GetNum(){
		return proNum;
	}

	public void setNum(int num){
		if(proNum != num){
			proNum = num;
			// Prefixing with an empty string turns the count into text for the label.
			labelNum.text = string.Empty + num;
		}
	}

	private void clickHandle(GameObject go){
		DialogStorage.instance.SelectItem(this);
	}

	public void Select(){
		spriteBg.spriteName = "UI_mostly1_connect_dark";
	}
	public void Unselect(){
		spriteBg.spriteName = "UI_mostly1";
	}
	public void refresh(){
		int num = Info.getItemNum(type);
		setNum(num);
	}
}
