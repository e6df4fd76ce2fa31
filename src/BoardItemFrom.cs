/*
 * Holds an item id and shows that item's sprite, sized to its pixel dimensions, on the same
 * object.
 */
using UnityEngine;

public class BoardItemFrom : MonoBehaviour {
	private UISprite sprite;
	private int id = 0;
	private void Awake() {
		sprite = gameObject.GetComponent<UISprite>();
	}
	
	public void setId(int id) {
		this.id = id;
		sprite.spriteName = Info.getItemSpriteName(id);
		sprite.MakePixelPerfect();
	}
	
	public int getId() {
		return id;
	}
}
