using UnityEngine;

public class DialogGuide : MonoBehaviour {

	public static DialogGuide instance;

	public Transform trNPC;

	public Transform trFinger;
	public Transform trLabel;
	public Transform trLabelBg;

	public Transform trWidget;
	public Transform trSteelGuide;

	private UILabel labelText;

	private UISprite spriteNPC;

	private TweenPosition tpFinger;

	private bool bHintShowing=false;

	enum VISTYPE
	{
		NPC_LABEL1,
		FINGER,
		STEEL,
		EMPTY
	}

	
	void Awake()
	{
		// Other scripts reach this component through the static instance, so only one DialogGuide
		// is expected in the scene.
		instance = this;
		// The label, NPC and finger transforms must carry UILabel, UISprite and TweenPosition, or
		// the later uses of these fields fail.
		labelText = trLabel.GetComponent<UILabel>();

		spriteNPC = trNPC.GetComponent<UISprite>();

		// Clicks on the dialog widget are routed to OnClick.
		UIEventListener.Getf(trWidget.gameObject).onClick = OnClick;

		tpFinger = trFinger.GetComponent<TweenPosition>();
	}

	/// <summary>
	/// Shows the visuals for tutorial step msg. An unknown msg changes nothing, so whatever was
	/// visible before stays.
	/// </summary>
	public void Init(int msg)
	{
		switch(msg)
		{
		case 10001:
			SetVisibility(VISTYPE.FINGER);
			// PingPong over 0.8 s with ease-in/out tangents makes the finger bob 20 units up and
			// down above the target.
			createFinger(new Vector3(274f,-212f,0f),new Vector3(274f,-192f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			// Only the 10001–10003 hints set this flag, and any step shown after clears it, so
			// CloseHint hides only these hints and leaves regular steps alone.
			bHintShowing=true;
			break;
		case 10002:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(277f,-146f,0f),new Vector3(277f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			bHintShowing=true;
			break;
		case 10003:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(277f,-146f,0f),new Vector3(277f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			bHintShowing=true;
			break;
		case 1:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Hey, I'll help you to get started at your farm!";
			break;
		case 2:
			SetVisibility(VISTYPE.FINGER);
			// This Loop curve holds the finger at the start for the first 30% of the 3 s cycle
			// (0.9 s). It moves 167 units up over the next 1.5 s and holds at the end for the last
			// 0.6 s.
			createFinger(new Vector3(360f,-202f,0f),new Vector3(360f,-35f,0f),UITweener.Style.Loop,3f,new AnimationCurve(new Keyframe(0,  0, 0, 0), new Keyframe(0.3f,  0, 0, 0), new Keyframe(0.8f, 1, 0, 0),  new Keyframe(1,  1, 0, 0)));
			break;
		case 3:
			SetVisibility(VISTYPE.STEEL);
			break;
		case 4:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(274f,-212f,0f),new Vector3(274f,-192f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 5:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Ok, as you've learned how to [fff000]drive[-], let's start harvesting your [fff000]wheat[-].";
			break;
		case 6:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Well done! The wheat will be stored in your [fff000]Warehouse[-].";
			break;
		case 7:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="We need to [fff000]cultivate[-] the land before sowing. [fff000]Switch[-] to your [00ff00]Tractor[-] first, and then begin to work.";
			break;
		case 8:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(277f,-279f,0f),new Vector3(277f,-259f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 9:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(277f,-146f,0f),new Vector3(277f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 10:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Nicely done, you are really one of a kind farmer! Now, it's time to sow some wheat seeds.";
			break;
		case 11:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-280f,121f,0f),new Vector3(-280f,141f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 12:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-34f,50f,0f),new Vector3(-34f,70f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 13:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(256f,-240f,0f),new Vector3(256f,-220f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 15:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-48f,-266f,0f),new Vector3(-48f,-246f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 16:
		case 117:
		case 56:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-316f,120f,0f),new Vector3(-316f,140f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 17:
			// Switch to machine 102 before the label appears, so the player is on that machine
			// when the text says they are ready.
			Machines.instance.SwitchToMachine(102);
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="The land is ready to be sown. You're all set. GO.";
			break;
		case 18:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(277f,-146f,0f),new Vector3(277f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 19:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Finish sowing.";
			break;
		case 51:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="You've got some Orders from the [00ff00]Grocery Store[-] on the town. Finish it to gain [fff000]Coins[-] and [fff000]Exp[-].";
			break;
		case 52:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-146f,123f,0f),new Vector3(-146f,143f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 53:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-290f,-38f,0f),new Vector3(-290f,-18f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 54:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(311f,-231f,0f),new Vector3(311f,-211f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 116:
		case 55:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(20f,-242f,0f),new Vector3(20f,-222f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 57:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(275f,-215f,0f),new Vector3(275f,-195f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 58:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Nice job! You've finished the order.";
			break;
		case 101:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Congratulations! You've unlocked your [00ff00]Cattle Ranch[-]. Let's pay a visit to the cows.";
			break;
		case 102:
		case 202:
		case 402:
		case 502:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-228f,126f,0f),new Vector3(-228f,146f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 103:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-43f,49f,0f),new Vector3(-43f,69f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 104:
		case 204:
		case 404:
		case 504:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(325f,-230f,0f),new Vector3(325f,-210f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 105:
		case 205:
		case 405:
		case 505:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(20f,-88f,0f),new Vector3(20f,-68f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 107:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Buy a cow to produce milk.";
			break;
		case 108:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-142f,35f,0f),new Vector3(-142f,54f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 109:
		case 113:
		case 208:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-60f,-146f,0f),new Vector3(-60f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 110:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Drag the cow feed over the cow to feed it.";
			break;
		case 111:
			SetVisibility(VISTYPE.FINGER);
			// This is a Loop, not a PingPong. The finger repeatedly travels one way from the first
			// point to the second to show a drag.
			createFinger(new Vector3(-62f,44f,0f),new Vector3(-298f,-28f,0f),UITweener.Style.Loop,1.5f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 112:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-251f,-80f,0f),new Vector3(-251f,-60f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 114:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(250f,-150f,0f),new Vector3(250f,-130f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 118:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-322f,52f,0f),new Vector3(-322f,72f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 119:
		case 213:
			// These steps leave nothing on screen. The tutorial waits for something outside this
			// class.
			SetVisibility(VISTYPE.EMPTY);
			break;
		case 201:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="[00ff00]Dairy[-] factory is now unlocked. Let's try to produce some Cream with your milk!";
			break;
		case 203:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-275f,-234f,0f),new Vector3(-275f,-214f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 206:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-237f,18f,0f),new Vector3(-46f,-258f,0f),UITweener.Style.Loop,2f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 207:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-42f,-216f,0f),new Vector3(-42f,-196f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 209:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(17f,-111f,0f),new Vector3(17f,-91f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 506:
			SetVisibility(VISTYPE.EMPTY);
			break;
		case 501:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="You can own more Farm land now. Buy a new one to plant more crop.";
			break;
		case 503:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-31f,-55f,0f),new Vector3(-31f,-35f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 401:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="[00ff00]Freight Train[-] has arrived! They want to buy tons of products with a great price!";
			break;
		case 403:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-60f,-262f,0f),new Vector3(-60f,-242f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 406:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="The train is almost full. Hurry up, sell your wheat.";
			break;
		case 407:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-302f,-40f,0f),new Vector3(-302f,-20f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 408:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(260f,-242f,0f),new Vector3(260f,-222f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 409:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="All boxes are packed up and ready to go. And you'll get some extra bonus.";
			break;
		case 410:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(24f,-275f,0f),new Vector3(24f,-255f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case 411:
			SetVisibility(VISTYPE.EMPTY);
			break;
		}
	}

	public void SendNotification(int note)
	{
		// Read the step once, so every branch below tests the step as it was when the notification
		// arrived, even if Guide.instance.SendMessage changes Global.curGuideStep.
		int step = Global.curGuideStep;
		// Each notification moves the tutorial on only when the current step is the one that waits
		// for it. At any other step it is dropped, so repeated or late notifications do nothing.
		switch(note)
		{
		case 1000:
			if(step == 2)
			{
				Guide.instance.SendMessage(3);
			}
			break;
		case 1001:
			if(step == 3)
			{
				Guide.instance.SendMessage(4);
			}
			break;
		case 1002:
			if(step == 4)
			{
				// Hide the finger while the camera rotates. The tutorial moves to step 5 only
				// after the 3-second delay, when the camera has rotated back.
				SetVisibility(VISTYPE.EMPTY);
				// Rotate the camera away, and rotate it back in the delayed action below.
				MainCamera.instance.RotateCamera(true);

				MyDelayAction.Add(gameObject,3,()=>{
					MainCamera.instance.RotateCamera(false);
					Guide.instance.SendMessage(5);
					DialogInfo.instance.openDialog("Harvester activated.");
				});
			}
			else if(step == 9)
			{
				SetVisibility(VISTYPE.EMPTY);
				DialogInfo.instance.openDialog("Tractor activated.");
			}
			else if(step == 18)
			{
				SetVisibility(VISTYPE.EMPTY);
			}
			break;
		case 1003:
			if(step == 5)
			{
				Guide.instance.SendMessage(6);
			}
			break;
		case 1014:
			if(step == 8)
			{
				Guide.instance.SendMessage(9);
			}
			break;
		case 1016:
			if(step == 9)
			{
				Guide.instance.SendMessage(10);
			}
			break;
		case 1017:
			if(step == 11)
			{
				Guide.instance.SendMessage(12);
			}
			break;
		case 1018:
			if(step == 12)
			{
				// If machine 122 is already owned, step 13 is skipped and the tutorial goes
				// straight to 15.
				if(Global.dicMachineOwn[122]==1){
					Guide.instance.SendMessage(15);
				}
				else{
					Guide.instance.SendMessage(13);
				}
			}
			break;
		case 1019:
			if(step == 13)
			{
				Guide.instance.SendMessage(15);
			}
			break;
		case 1020:
			if(step == 15)
			{
				Guide.instance.SendMessage(16);
			}
			break;
		case 1021:
			if(step == 16)
			{
				Guide.instance.SendMessage(17);
			}
			break;
		case 1022:
			if(step == 18)
			{
				Guide.instance.SendMessage(19);
			}
			break;
		case 1023:
			if(step == 52)
			{
				// Hide first, then advance after 0.5 s. The next hint appears only after the UI
				// opened by this tap has had time to show.
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(53);
				});
			}
			break;
		case 1024:
			if(step == 53)
			{
				Guide.instance.SendMessage(54);
			}
			break;
		case 1025:
			if(step == 54)
			{
				SetVisibility(VISTYPE.EMPTY);
			}
			break;
		// At step 54 this notification jumps to 56, skipping 55. Note 1025 at the same step only
		// hides the finger.
		case 1043:
			if(step == 54)
			{
				Guide.instance.SendMessage(56);
			}
			break;
		case 1042:
			if(step == 57)
			{
				Guide.instance.SendMessage(58);
			}
			break;
		case 1036:
			if(step == 116)
			{
				Guide.instance.SendMessage(117);
			}
			break;
		case 1004:
			if(step == 102)
			{
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(103);
				});
			}else if(step == 202)
			{
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(203);
				});
			}else if(step == 502)
			{
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(503);
				});
			}else if(step == 402){
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(403);
				});
			}
			break;
		case 1005:
			if(step == 103)
			{
				Guide.instance.SendMessage(104);
			}
			break;
		case 1006:
			if(step == 104)
			{
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(105);
				});
			}else if(step == 204){
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(205);
				});
			}else if(step == 504){
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(505);
				});
			}else if(step == 404){
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(405);
				});
			}
			break;
		case 1007:
			if(step == 105)
			{
				SetVisibility(VISTYPE.EMPTY);
				// Hide the finger before moving to 106. Step 106 has no visuals of its own in Init
				// and waits for 1008.
				Guide.instance.SendMessage(106);
			}
			break;
		case 1008:
			if(step == 106)
			{
				// Step 106 branches on the state of the first ranch controller. If none of these
				// cases match, the step stays at 106 until the next 1008.
				RanchController rc = CowshedHouse.instance.getController(0);
				if(rc.GetStatus()==RanchController.RanchStatus.Empty){
					Guide.instance.SendMessage(107);
				}else if(rc.GetStatus()==RanchController.RanchStatus.Collecting)
				{
					Guide.instance.SendMessage(110);
				}else if(rc.GetStatus()==RanchController.RanchStatus.Eating)
				{
					Guide.instance.SendMessage(112);
				}else if(rc.getPressCount()==0)
				{
					Guide.instance.SendMessage(114);
				}
			}
			break;
		case 1009:
			if(step == 108)
			{
				Guide.instance.SendMessage(109);
			}
			break;
		case 1010:
			if(step == 109)
			{
				Guide.instance.SendMessage(110);
			}
			break;
		case 1011:
			if(step == 111)
			{
				Guide.instance.SendMessage(112);
			}
			break;
		case 1012:
			if(step == 112)
			{
				Guide.instance.SendMessage(113);
			}
			break;
		case 1035:
			if(step == 112)
			{
				Guide.instance.SendMessage(114);
			}
			break;
		case 1013:
			if(step == 114)
			{
				SetVisibility(VISTYPE.EMPTY);
			}
			break;
		case 1026:
			if(step == 203)
			{
				Guide.instance.SendMessage(204);
			}
			break;
		case 1027:
			if(step == 205)
			{
				// The order of checks matters. Finished items win, then an empty queue, then a
				// first item that is producing. Any other state leaves the step at 205.
				if(MilkHouse.instance.getListItemFinished().Count>0)
				{
					Guide.instance.SendMessage(209);
				}
				else if(MilkHouse.instance.getListItemTo().Count==0)
				{
					Guide.instance.SendMessage(206);
				}
				else if(MilkHouse.instance.getListItemTo()[0].getState()==Cons.ProduceState.Producing)
				{
					Guide.instance.SendMessage(207);
				}
					
			}
			break;
		case 1028:
			if(step == 206)
			{
				Guide.instance.SendMessage(207);
			}
			break;
		case 1029:
			if(step == 207)
			{
				Guide.instance.SendMessage(208);
			}
			break;
		case 1030:
			if(step == 209)
			{
				Guide.instance.SendMessage(213);
			}
			break;
		case 1031:
			if(step == 503)
			{
				Guide.instance.SendMessage(504);
			}
			break;
		case 1032:
			if(step == 505)
			{
				Guide.instance.SendMessage(506);
			}
			break;
		case 1033:
			if(step == 403)
			{
				Guide.instance.SendMessage(404);
			}
			break;
		case 1034:
			if(step == 405)
			{
				Guide.instance.SendMessage(406);
			}
			break;
		// These are two separate ifs, not else-if. Because the step was read once, only one of
		// them can match.
		case 1037:
			if(step == 56)
			{
				// At step 56 the tutorial goes to 57 only when the current machine is 102. With
				// any other machine it skips ahead to 58.
				if(Machines.instance.getCurMachine().machineID==102){
					Guide.instance.SendMessage(57);
				}
				else{
					Guide.instance.SendMessage(58);
				}
			}
			if(step == 117)
			{
				Guide.instance.SendMessage(118);
			}
			break;
		case 1038:
			if(step == 407)
			{
				Guide.instance.SendMessage(408);
			}
			break;
		case 1039:
			if(step == 408)
			{
				Guide.instance.SendMessage(409);
			}
			break;
		case 1040:
			if(step == 410)
			{
				Guide.instance.SendMessage(411);
			}
			break;
		case 1041:
			if(step == 118)
			{
				Guide.instance.SendMessage(119);
			}
			break;
		case 1044:
			if(step == 112)
			{
				Guide.instance.SendMessage(114);
			}else if(step == 113)
			{
				Guide.instance.SendMessage(114);
				// Close any confirm dialog left open from step 113, so it does not cover the next
				// hint.
				if(DialogComfirm.instance.IsOpen())
				{
					DialogComfirm.instance.closeScale();
				}
			}
			break;
		case 1045:
			if(step == 207)
			{
				Guide.instance.SendMessage(209);
			}else if(step == 208)
			{
				Guide.instance.SendMessage(209);
				// Close any confirm dialog left open from step 208 in the same way.
				if(DialogComfirm.instance.IsOpen())
				{
					DialogComfirm.instance.closeScale();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Turns on exactly one of the NPC/label, finger or steel guide and turns off the rest. EMPTY
	/// turns off all of them.
	/// </summary>
	private void SetVisibility(VISTYPE type)
	{
		bHintShowing = false;
		
		switch(type)
		{
		case VISTYPE.NPC_LABEL1:
			trNPC.gameObject.SetActiveRecursively(true);
			// trWidget carries the click listener, so dialog taps reach OnClick only while the NPC
			// label is showing.
			trWidget.gameObject.SetActiveRecursively(true);

			trFinger.gameObject.SetActiveRecursively(false);
			trSteelGuide.gameObject.SetActiveRecursively(false);

			// Reset the flip and positions every time, so the NPC and label always appear in this
			// fixed layout whatever state they were left in.
			spriteNPC.flip = UISprite.Flip.Nothing;
			trNPC.localPosition = new Vector3(165f,-103f,0f);
			trLabel.localPosition = new Vector3(-403f,-55f,0f);
			trLabelBg.localPosition = new Vector3(-165f,-55f,0f);
			break;
		case VISTYPE.FINGER:
			trNPC.gameObject.SetActiveRecursively(false);
			trWidget.gameObject.SetActiveRecursively(false);

			trFinger.gameObject.SetActiveRecursively(true);
			trSteelGuide.gameObject.SetActiveRecursively(false);
			break;
		case VISTYPE.STEEL:
			trNPC.gameObject.SetActiveRecursively(false);
			trWidget.gameObject.SetActiveRecursively(false);

			trFinger.gameObject.SetActiveRecursively(false);
			trSteelGuide.gameObject.SetActiveRecursively(true);
			break;
		case VISTYPE.EMPTY:
			trNPC.gameObject.SetActiveRecursively(false);
			trWidget.gameObject.SetActiveRecursively(false);

			trFinger.gameObject.SetActiveRecursively(false);
			trSteelGuide.gameObject.SetActiveRecursively(false);
			break;
		}	
	}
	
	/// <summary>
	/// Taps on the NPC dialog advance the steps that wait for a tap. Steps not listed here ignore
	/// taps.
	/// </summary>
	void OnClick(GameObject go){
		switch(Global.curGuideStep)
		{
		case 1:
			Guide.instance.SendMessage(2);
			break;
		case 5:
			// At step 5 a tap only hides the dialog. The tutorial waits for notification 1003 to
			// move to 6.
			SetVisibility(VISTYPE.EMPTY);

			break;
		case 58:
		{
			SetVisibility(VISTYPE.EMPTY);
			// Open the dialog before calling openScale on it.
			MainContainer.instance.OpenDialog("RatePanel");
			RatePanel.instance.openScale();
		}
		break;
		case 6:
			Guide.instance.SendMessage(7);
			break;
		case 7:
			Guide.instance.SendMessage(8);
			break;
		case 10:
			Guide.instance.SendMessage(11);
			break;
		case 17:
			Guide.instance.SendMessage(18);
			break;
		case 19:
			Guide.instance.SendMessage(51);
			break;
		case 51:
			Guide.instance.SendMessage(52);
			break;
		case 101:
			// Clear the pending unlocked building before moving on, so its unlock is not shown
			// again.
			Global.curUnlockBuildingId=-1;
			Guide.instance.SendMessage(102);
			break;
		case 107:
			Guide.instance.SendMessage(108);
			break;
		case 110:
			Guide.instance.SendMessage(111);
			break;
		case 201:
			Global.curUnlockBuildingId=-1;
			Guide.instance.SendMessage(202);
			break;
		case 501:
			Guide.instance.SendMessage(502);
			break;
		case 401:
			Global.curUnlockBuildingId=-1;
			Guide.instance.SendMessage(402);
			break;
		case 406:
			// If isFakeLoad is false, the tap only hides the dialog and the step stays at 406.
			if(!MissionBig.isFakeLoad())
			{
				SetVisibility(VISTYPE.EMPTY);
			}else{
				Guide.instance.SendMessage(407);
			}
			break;
		case 409:
			Guide.instance.SendMessage(410);
			break;
		}
	}

	private void createFinger(Vector3 fromPos,Vector3 toPos,UITweener.Style style,float duration,AnimationCurve curve)
	{
		trFinger.localPosition = fromPos;
		// Place the finger at the start point before retuning the tween, so it does not flash at
		// the previous step's position for a frame.
		tpFinger.from = fromPos;
		tpFinger.to = toPos;
		tpFinger.style = style;
		tpFinger.duration = duration;
		tpFinger.animationCurve = curve;
		// Restart the tween from its start with the new settings. Without this, a tween that has
		// already run would keep its old timing.
		tpFinger.ResetToBeginning();
	}

	/// <summary>
	/// Hides only the hints that set bHintShowing, and only once per hint.
	/// </summary>
	public void CloseHint()
	{
		if(bHintShowing)
		{
			SetVisibility(VISTYPE.EMPTY);
			bHintShowing = false;
		}
	}

}
