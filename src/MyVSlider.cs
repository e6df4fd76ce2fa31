/*
 * A vertical slider the player drags to set a signed value around a rest point, with a background
 * bar that follows the knob, plus a label showing the current machine's speed. A press picks the
 * touch inside the knob, stops the machine's auto move and auto work, and records the start
 * positions. Each drag moves the knob by the vertical touch offset, then recomputes the value and
 * the background position. Release recentres the slider unless it is near full up after the early
 * guide steps.
 */
using UnityEngine;

public class MyVSlider : MonoBehaviour {
	//movable rang
	private const float MIN_Y = -193.5f;
	private const float MAX_Y = 22.5f;
	private const float CEN_Y = -141.5f;
	
	private const float MIN_Y_BG = -191.5f;
	private const float MAX_Y_BG = -2.5f;
	private const float CEN_Y_BG = -145.5f;
	
	public static MyVSlider instance;
	
	private Transform trMove;
	private Transform trMoveBg;

	private UILabel labelSpeed;
	private int showSpeed;
	
	private float VSliderValue;
	
	private float boundLeft;
	private float boundRight;
	private float boundTop;
	private float boundBottom;
	
	private float sizeX;
	private float sizeY;
	
	private Vector3 startTranPos;
	private Vector3 startTouchPos;
	private int touchIndex;
	
	void Awake () {
		instance = this;
		this.trMove = base.transform.Find("SpriteMove");
		this.trMoveBg = base.transform.Find("SpriteDown");
		
		this.labelSpeed = base.transform.Find("LabelSpeed").GetComponent<UILabel>();

		this.sizeX = this.trMove.collider.bounds.size.x / base.transform.lossyScale.x;
		this.sizeY = this.trMove.collider.bounds.size.y / base.transform.lossyScale.y;
		
		UIEventListener.Get (this.trMove.gameObject).onPress = this.pressHandle;
		UIEventListener.Get (this.trMove.gameObject).onDrag = this.dragHandle;
	}

	void Start () {
		this.restore ();
	}
	
	// Update is called once per frame
	void Update () {
		this.setSpeed ();
	}

	void pressHandle(GameObject go, bool isPress) {
		if(isPress) {
			this.touchIndex = this.getTouchIndex();
			
			this.startTranPos = this.trMove.localPosition;
			this.startTouchPos = Global.getTouchPos(this.touchIndex);

			if (Machines.instance.getCurMachine () != null) {
				Machines.instance.getCurMachine ().stopAutoMove ();
				Machines.instance.getCurMachine ().stopAutoWork ();
			}
		} else {
			// Below 0.98 the slider springs back. It stays put only when the value is 0.98 or more
			// and the guide step is past the seed-finish step.
			if(this.getVSliderValue () < 0.98f || Global.curGuideStep <= Guide.GUIDE_STEP_19_SEED_FINISH) {
				this.restore();
			}
		} 
	}
	
	void dragHandle(GameObject go, Vector2 delta) {
		Vector3 curTouchPos = Global.getTouchPos(this.touchIndex);
		float deltaY = curTouchPos.y - this.startTouchPos.y;
		
		Vector3 curTranPos = this.startTranPos + Vector3.up * deltaY;
		
		// Allows 3 units past each end, so the value can slightly exceed the range: y 25.5 gives
		// 167 / 164 ≈ 1.02. Moves outside this band are dropped, not clamped.
		if(curTranPos.y >= MIN_Y - 3 && curTranPos.y <= MAX_Y + 3) {
			this.trMove.localPosition = curTranPos;
			this.SetVSliderValue();
			this.SetMoveBgPosition();

			Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_VSLIDER);
		}
	}
	
	void SetVSliderValue() {
		float nowPos = this.trMove.localPosition.y;
		this.VSliderValue = 0;
		const float topDis = MAX_Y - CEN_Y; //164
		const float downDis = MIN_Y - CEN_Y; // -52
		
		// Two scales split at the centre: y -115.5 gives 26 / 164 ≈ 0.16, and y -167.5 gives -26 /
		// 52 = -0.5.
		if(nowPos > CEN_Y) {
			this.VSliderValue = (nowPos - CEN_Y) / topDis; 
		} else if(nowPos < CEN_Y) {
			this.VSliderValue = (nowPos - CEN_Y) / (-downDis);
		}
	}
	
	void SetMoveBgPosition() {
		float y = 0;
		if(this.VSliderValue > 0) {
			// Maps the value onto the background's own range, for example 0.5 * 143 - 145.5 = -74.
			y = this.VSliderValue * (MAX_Y_BG - CEN_Y_BG) + CEN_Y_BG;
		} else if(this.VSliderValue < 0) {
			y = this.VSliderValue * (CEN_Y_BG - MIN_Y_BG) + CEN_Y_BG;
		}
		
		this.trMoveBg.localPosition = new Vector3(this.trMoveBg.localPosition.x, y, 0);
	}
	
	public float getVSliderValue() {
		return this.VSliderValue;
	}
	
	public void restore() {
		// The value drops to 0 at once while the knob is still tweening, so getVSliderValue reads
		// 0 during the 0.5 second return.
		this.VSliderValue = 0;
		Vector3 destTranPos = new Vector3 (this.trMove.localPosition.x, CEN_Y, 0);
		TweenPosition.Begin (this.trMove.gameObject, 0.5f, destTranPos);
		
		Vector3 destBgPos = new Vector3 (this.trMoveBg.localPosition.x, CEN_Y_BG, 0);
		TweenPosition.Begin (this.trMoveBg.gameObject, 0.5f, destBgPos);
	}
	
	//Update Speed
	void setSpeed() {

		int speed = Mathf.RoundToInt( Machines.instance.getCurMachine().getSpeed());
		// The label is rewritten only when the rounded speed changes, and it shows four times that
		// speed: 12.6 rounds to 13 and shows 52.
		if (speed != this.showSpeed) {
			this.showSpeed = speed;
			this.labelSpeed.text = (this.showSpeed * 4).ToString();
		}
	}
	
	/// <summary>
	/// Returns -1 when no touch is inside the knob.
	/// </summary>
	private int getTouchIndex() {
		for (int i = 0; i < Input.touchCount; i++) {
			Vector3 touchPos = Global.getTouchPos(i);
			if(this.isInside(touchPos)) {
				return i;
			}
		}
		return -1;
	}
	
	public bool isInside(Vector3 touchPos) {
		// The box is rebuilt from the knob's current position on each call, because the knob moves
		// as it is dragged.
		this.boundLeft = this.trMove.localPosition.x - this.sizeX/2;
		this.boundBottom = this.trMove.localPosition.y - this.sizeY/2;
		this.boundRight = this.trMove.localPosition.x + this.sizeX/2;
		this.boundTop = this.trMove.localPosition.y + this.sizeY/2;
		
		float x = touchPos.x - 400;
		float y = touchPos.y - 240;
		
		return x > this.boundLeft && x < this.boundRight &&
			y > this.boundBottom && y < this.boundTop;
	}
	
}
