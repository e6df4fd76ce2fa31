/*
 * Steering from two hold buttons: pressing left gives -1, pressing right gives 1, and releasing
 * either gives 0. getValue returns that value as is, and Awake registers this object as the shared
 * steering instance.
 */
using UnityEngine;

public class LSteel : BaseSteel {
	private Transform trLeft;
	private Transform trRight;
	
	private float v;
	
	void Awake () {
		BaseSteel.instance = this;
		this.trLeft = base.transform.Find("SpriteLeft");
		this.trRight = base.transform.Find("SpriteRight");
		
		UIEventListener.Get (this.trLeft.gameObject).onPress = this.onPressLeft;
		UIEventListener.Get (this.trRight.gameObject).onPress = this.onPressRight;
		
		this.v = 0;
	}
	
	private void onPressLeft(GameObject go, bool isPress) {
		if(isPress) {
			this.v = -1;
		} else {
			// Releasing one button sets the value to 0 even if the other button is still held.
			this.v = 0;
		}

		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_STEEL);
	}

	private void onPressRight(GameObject go, bool isPress) {
		if(isPress) {
			this.v = 1;
		} else {
			this.v = 0;
		}

		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_STEEL);
	}
	
	public override float getValue () {
		return this.v;
	}
}
