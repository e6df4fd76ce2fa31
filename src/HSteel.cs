/*
 * Turns a drag on a wheel sprite into a steering value, and plays a horn while its sound button is
 * held. Awake registers this object as the shared steering instance. It also caches a pivot and a
 * local-space hit box, and wires the press and drag callbacks. A press picks the touch inside the
 * box and records its starting angle around the pivot. Each drag rotates the sprite by the angle
 * swept since then, and a release tweens the sprite back. getValue reads the rotation and maps it
 * into -1 to 1.
 */
using UnityEngine;


public class HSteel : BaseSteel {
	private const float MAX_ANGLE = 50;
	private Vector3 cenPos;

	private float boundLeft;
	private float boundRight;
	private float boundTop;
	private float boundBottom;

	//button for the horn sound
	private Transform trSound;
	
	private Vector3 startPos;		//touch position when first touch
	private float startAngle;	//when first touch
	private int touchIndex;	// index of steel touch fingers
	private bool isSoundPressed;
	private Transform soundObj;
	
	void Awake () {
		BaseSteel.instance = this;
		UIEventListener.Get (this.gameObject).onPress = this.pressHandle;
		UIEventListener.Get (this.gameObject).onDrag = this.dragHandle;
		
		// The pivot is stored in touch space: isInside subtracts 400 and 240 from touches, so the
		// pivot adds them to the local position.
		this.cenPos = new Vector3 (base.transform.localPosition.x + 400, base.transform.localPosition.y + 240, 0);
		
		// Dividing the world bounds by the lossy scale turns the collider size into local units,
		// so it can be compared with localPosition.
		float sizeX = base.transform.collider.bounds.size.x / base.transform.lossyScale.x;
		float sizeY = base.transform.collider.bounds.size.y / base.transform.lossyScale.y;
		
		this.boundLeft = base.transform.localPosition.x - sizeX/2; 
		this.boundBottom = base.transform.localPosition.y - sizeY/2; 
		this.boundRight = base.transform.localPosition.x + sizeX/2; 
		this.boundTop = base.transform.localPosition.y + sizeY/2; 

		this.trSound = base.transform.Find("SpriteBtnSound");
		UIEventListener.Get (this.trSound.gameObject).onPress = this.OnPressSound;

	}
	
	private void pressHandle(GameObject go, bool isPress) {
		if(isPress) {
			// Can be -1 when no touch lies inside the box; that index is passed to
			// Global.getTouchPos unchanged.
			this.touchIndex = this.getTouchIndex();
			
			this.startPos = Global.getTouchPos(this.touchIndex);
			this.startAngle = Mh.atan2(this.startPos.y - this.cenPos.y, this.startPos.x - this.cenPos.x);
		} else {
			// Releasing tweens the wheel toward zero rotation, which brings getValue back toward
			// 0.
			TweenRotation.RotateCrossZero(this.gameObject, 0.2f, Vector3.zero);
		} 
	}
	
	private int getTouchIndex() {
		for (int i = 0; i < Input.touchCount; i++) {
			Vector3 touchPos = Global.getTouchPos(i);
			if(this.isInside(touchPos)) {
				return i;
			}
		}
		return -1;
	}
	
	private void dragHandle(GameObject go, Vector2 delta) {
		Vector3 curPos = Global.getTouchPos (this.touchIndex);
		
		float angle = Mh.atan2 (curPos.y - this.cenPos.y, curPos.x - this.cenPos.x);
		
		float deltaAngle = Mh.getAngle180(angle - this.startAngle);

		// A drag that would go past MAX_ANGLE either way is ignored rather than clamped, so the
		// wheel keeps its last in-range angle.
		if(deltaAngle > -MAX_ANGLE && deltaAngle < MAX_ANGLE) {
			this.transform.localEulerAngles = new Vector3(0, 0, deltaAngle);

			Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_STEEL);
		}
	}
	
	public override float getValue () {
		float rAngle = Mh.getAngle180(this.transform.localEulerAngles.z);
		
		// The sign is inverted, so if getAngle180 yields 25 the value is -25 / 50 = -0.5.
		float value = -rAngle / MAX_ANGLE;
		return Mathf.Clamp(value, -1, 1);
	}
	
	
	/// <summary>
	/// The bounds are computed once in Awake, so a later move of the wheel is not reflected here.
	/// </summary>
	bool isInside(Vector3 touchPos) {
		float x = touchPos.x - 400;
		float y = touchPos.y - 240;
		
		return x > this.boundLeft && x < this.boundRight &&
			y > this.boundBottom && y < this.boundTop;
	}

	void OnPressSound(GameObject go, bool isPress) {
		if (isPress) {
			// Stops a second horn sound from starting if a press is reported again before release.
			if(!this.isSoundPressed) {
				this.soundObj = SoundManager.instance.PlaySound("car_horn", true);
				this.isSoundPressed = true;
			}
		} else {
			this.isSoundPressed = false;
			SoundManager.instance.StopSoundWhenStop(this.soundObj);
		}
	}

}
