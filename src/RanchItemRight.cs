/*
 * Turns presses on a touch area into either rotation of the current animal model or a tap on the
 * selected animal. Dragging turns the model around its Y axis, and once it has turned 10 degrees
 * or more since the press, releasing no longer counts as a tap. Taps are limited to one per second
 * of the component's own running clock, and only taps the controller accepts restart that limit.
 */
using UnityEngine;

public class RanchItemRight : MonoBehaviour {

	private RanchItem item;
	private Transform trClick;
	private float lastClickTime;

	/// <summary>
	/// Time accumulated from deltaTime in Update, used only for the one-second tap limit.
	/// </summary>
	private float curTime;

	private UIRanch curRanchModel;
	private Cons.RanchType curType;

	private bool isDown, isClick;
	private float startAngleY;

	void Awake(){
		trClick = transform.Find("SpriteClick");
		UIEventListener.Get(trClick.gameObject).onDrag = dragHandle;
		UIEventListener.Get(trClick.gameObject).onPress = pressHandle;
	}

	void Update(){
		curTime += Time.deltaTime;
	}

	public void SetModel(Cons.RanchType type, UIRanch model){
		curType = type;
		curRanchModel = model;
	}

	public void setRanchItem(RanchItem item){
		this.item = item;
	}

	private void click(){
		// No tap while the model's product animation is playing or before a slot has been set.
		if(item == null || curRanchModel.isProductPlay){
			return;
		}
		if(curTime - lastClickTime > 1f){
			// lastClickTime moves only when press() returns true, so a refused tap does not start
			// the one-second wait.
			if(item.getController().press() == true){
				//update lastclickTime
				lastClickTime = curTime;

				//guide
				Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_TAP);

				if(curType == Cons.RanchType.Cow){
					SoundManager.instance.PlaySound("ranch_cow", false);
				}else if(curType == Cons.RanchType.Hen){
					SoundManager.instance.PlaySound("ranch_hen", false);	
				}else if(curType == Cons.RanchType.Pig){
					SoundManager.instance.PlaySound("ranch_pig", false);	
				}else{
					SoundManager.instance.PlaySound("ranch_sheep", false);	
				}

			}	
		}
	}

	private void dragHandle(GameObject go, Vector2 delta){
		if(isDown){
			//README 设置动物的旋转
			curRanchModel.getTrBody().Rotate(0f, -delta.x, 0f);

			float subAngle = curRanchModel.getTrBody().localEulerAngles.y - startAngleY;
			if(Mathf.Abs(subAngle) >= 10f){
				isClick = false;
			}
		}
	}
	private void pressHandle(GameObject go, bool isPress){
		if(isPress){
			isDown = true;
			isClick = true;
			startAngleY = curRanchModel.getTrBody().localEulerAngles.y;
		}else{
			isDown = false;
			if(isClick){
				click();
				isClick = false;
			}
		}
	}
}
