/*
 * Runs the on-screen tutorial overlay, using four display modes: NPC with a text label, an
 * animated pointing finger, a steel guide, or nothing. Init(msg) maps a step or hint constant to
 * one of these modes, and for finger steps it aims and restarts the finger's position tween
 * through createFinger. SendNotification handles gameplay events and OnClick handles taps on the
 * label widget. Both read Global.curGuideStep and pass a next step to Guide.instance.SendMessage
 * only when the current step matches, so events that arrive out of order have no effect.
 * SetVisibility is the one place that toggles the four overlay objects, and it also clears the
 * hint flag that CloseHint reads. Awake has to run before Init, because Init writes to the label
 * and tween that Awake caches.
 */
using UnityEngine;

public class DialogGuide : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it holds whichever copy awoke last and stays null until then.
	/// </summary>
	public static DialogGuide instance;

	/// <summary>
	/// NPC sprite. It is shown and repositioned only in NPC_LABEL1 mode.
	/// </summary>
	public Transform trNPC;

	/// <summary>
	/// Pointing finger. Its local position is driven by tpFinger, and it is active only in FINGER
	/// mode.
	/// </summary>
	public Transform trFinger;
	public Transform trLabel;
	public Transform trLabelBg;

	/// <summary>
	/// Tap target whose click runs OnClick. It is active only in NPC_LABEL1 mode, so taps can
	/// advance only steps that show a label.
	/// </summary>
	public Transform trWidget;
	/// <summary>
	/// Shown by itself in STEEL mode, which Init uses for GUIDE_STEP_3_STEEL alone.
	/// </summary>
	public Transform trSteelGuide;

	private UILabel labelText;

	private UISprite spriteNPC;

	/// <summary>
	/// A single tween that createFinger reconfigures for every finger step, rather than one tween
	/// per step.
	/// </summary>
	private TweenPosition tpFinger;

	/// <summary>
	/// True only while one of the three HINT_* overlays is up. CloseHint reads it.
	/// </summary>
	private bool bHintShowing=false;

	/// <summary>
	/// Overlay layouts that exclude one another. In each mode SetVisibility turns every other
	/// object off, and EMPTY turns all of them off.
	/// </summary>
	enum VISTYPE
	{
		NPC_LABEL1,
		FINGER,
		STEEL,
		EMPTY
	}

	
	void Awake()
	{
		instance = this;
		// These cached components are used by Init and SetVisibility. Calling Init before Awake
		// would hit null references.
		labelText = trLabel.GetComponent<UILabel>();

		spriteNPC = trNPC.GetComponent<UISprite>();

		// Assigning onClick replaces any handler already on the widget's listener rather than
		// adding to it.
		UIEventListener.Getf(trWidget.gameObject).onClick = OnClick;

		tpFinger = trFinger.GetComponent<TweenPosition>();
	}

	/// <summary>
	/// msg is a hint or step constant. A value without a case leaves the overlay exactly as it was;
	/// GUIDE_STEP_106_CATTLE_RANCH_CONFIRM is one such value. Finger cases always call
	/// SetVisibility before createFinger, and most of them bob the finger 20 units up and back.
	/// </summary>
	public void Init(int msg)
	{
		switch(msg)
		{
		case Guide.HINT_HARVEST_WORK:
			SetVisibility(VISTYPE.FINGER);
			// Example: the finger starts at (274,-212) and tweens to (274,-192), then returns.
			// PingPong makes each leg last 0.8, and the curve's outer tangents ease the start and
			// end of each leg.
			createFinger(new Vector3(274f,-212f,0f),new Vector3(274f,-192f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			// Only the 10001–10003 hints set this flag, and any step shown after clears it, so
			// CloseHint hides only these hints and leaves regular steps alone.
			bHintShowing=true;
			break;
		case Guide.HINT_CULTIVATE_WORK:
			SetVisibility(VISTYPE.FINGER);
			// Same finger position as GUIDE_STEP_9_WORK, GUIDE_STEP_18_WORK and the seed hint
			// below.
			createFinger(new Vector3(277f,-146f,0f),new Vector3(277f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			bHintShowing=true;
			break;
		case Guide.HINT_SEED_WORK:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(277f,-146f,0f),new Vector3(277f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			bHintShowing=true;
			break;
		case Guide.GUIDE_STEP_1_INIT:
			SetVisibility(VISTYPE.NPC_LABEL1);
			// Label text is assigned after SetVisibility has activated and positioned the NPC
			// layout.
			labelText.text="Hey, I'll help you to get started at your farm!";
			break;
		case Guide.GUIDE_STEP_2_VSLIDER:
			SetVisibility(VISTYPE.FINGER);
			// The finger slides 167 units upward, from y=-202 to y=-35, on a 3-unit Loop. The
			// curve holds at 0 for the first 30% (0.9), rises between 30% and 80% (1.5), holds at
			// the top for the last 0.6, and then jumps back to the start.
			createFinger(new Vector3(360f,-202f,0f),new Vector3(360f,-35f,0f),UITweener.Style.Loop,3f,new AnimationCurve(new Keyframe(0,  0, 0, 0), new Keyframe(0.3f,  0, 0, 0), new Keyframe(0.8f, 1, 0, 0),  new Keyframe(1,  1, 0, 0)));
			break;
		case Guide.GUIDE_STEP_3_STEEL:
			// No finger setup here, because only trSteelGuide is shown.
			SetVisibility(VISTYPE.STEEL);
			break;
		case Guide.GUIDE_STEP_4_WORK:
			SetVisibility(VISTYPE.FINGER);
			// Same finger placement and motion as the harvest hint.
			createFinger(new Vector3(274f,-212f,0f),new Vector3(274f,-192f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_5_GO_TO_HARVEST:
			SetVisibility(VISTYPE.NPC_LABEL1);
			// The [fff000]…[-] tags are NGUI color markup. [rrggbb] starts a color and [-] goes
			// back to the previous one.
			labelText.text="Ok, as you've learned how to [fff000]drive[-], let's start harvesting your [fff000]wheat[-].";
			break;
		case Guide.GUIDE_STEP_6_HARVEST_ALL:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Well done! The wheat will be stored in your [fff000]Warehouse[-].";
			break;
		case Guide.GUIDE_STEP_7_START_SEED:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="We need to [fff000]cultivate[-] the land before sowing. [fff000]Switch[-] to your [00ff00]Tractor[-] first, and then begin to work.";
			break;
		case Guide.GUIDE_STEP_8_SWITCH_MACHINE:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(277f,-279f,0f),new Vector3(277f,-259f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_9_WORK:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(277f,-146f,0f),new Vector3(277f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_10_CULTVATION_FINISH:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Nicely done, you are really one of a kind farmer! Now, it's time to sow some wheat seeds.";
			break;
		case Guide.GUIDE_STEP_11_STORE:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-280f,121f,0f),new Vector3(-280f,141f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_12_CHOOSE_SEEDER:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-34f,50f,0f),new Vector3(-34f,70f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_13_BUY_SEEDER:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(256f,-240f,0f),new Vector3(256f,-220f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_15_LOAD_SEEDER:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-48f,-266f,0f),new Vector3(-48f,-246f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		// Three close-button steps from different flows share one finger position.
		case Guide.GUIDE_STEP_16_QUIT_STORE:
		case Guide.GUIDE_STEP_117_CATTLE_RANCH_CLOSE:
		case Guide.GUIDE_STEP_56_MISSION_CLOSE:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-316f,120f,0f),new Vector3(-316f,140f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_17_NEED_SEED:
			// This case changes game state as well as the display: it switches to machine 102
			// every time step 17 is shown. The dialog-close branch of SendNotification tests that
			// same ID.
			Machines.instance.SwitchToMachine(102);
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="The land is ready to be sown. You're all set. GO.";
			break;
		case Guide.GUIDE_STEP_18_WORK:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(277f,-146f,0f),new Vector3(277f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_19_SEED_FINISH:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Finish sowing.";
			break;
		case Guide.GUIDE_STEP_51_START_MISSION:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="You've got some Orders from the [00ff00]Grocery Store[-] on the town. Finish it to gain [fff000]Coins[-] and [fff000]Exp[-].";
			break;
		case Guide.GUIDE_STEP_52_MISSION:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-146f,123f,0f),new Vector3(-146f,143f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_53_MISSION_CHOOSE:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-290f,-38f,0f),new Vector3(-290f,-18f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_54_MISSION_ACCEPT:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(311f,-231f,0f),new Vector3(311f,-211f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_116_CATTLE_RANCH_UPGRADE:
		// The ranch upgrade and mission upgrade steps point at the same spot.
		case Guide.GUIDE_STEP_55_MISSION_UPGRADE:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(20f,-242f,0f),new Vector3(20f,-222f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_57_SWITCH_TOOL:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(275f,-215f,0f),new Vector3(275f,-195f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_58_MISSION_FINISH:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Nice job! You've finished the order.";
			break;
		case Guide.GUIDE_STEP_101_CATTLE_RANCH_START:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Congratulations! You've unlocked your [00ff00]Cattle Ranch[-]. Let's pay a visit to the cows.";
			break;
		// The map step of all four building flows uses one finger position. The matching overview
		// and building-click steps below are shared the same way.
		case Guide.GUIDE_STEP_102_CATTLE_RANCH_MAP:
		case Guide.GUIDE_STEP_202_MILK_MILL_MAP:
		case Guide.GUIDE_STEP_402_TRAIN_MAP:
		case Guide.GUIDE_STEP_502_FARM_MAP:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-228f,126f,0f),new Vector3(-228f,146f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_103_CATTLE_RANCH_MAP_CATTLE:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-43f,49f,0f),new Vector3(-43f,69f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_104_CATTLE_RANCH_MAP_CATTLE_OVERVIEW:
		case Guide.GUIDE_STEP_204_MILK_MILL_MAP_OVERVIEW:
		case Guide.GUIDE_STEP_404_TRAIN_MAP_OVERVIEW:
		case Guide.GUIDE_STEP_504_FARM_MAP_OVERVIEW:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(325f,-230f,0f),new Vector3(325f,-210f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_105_CATTLE_RANCH_OVERVIEW:
		case Guide.GUIDE_STEP_205_MILK_MILL_CLICK_BUILDING:
		case Guide.GUIDE_STEP_405_TRAIN_CLICK_BUILDING:
		case Guide.GUIDE_STEP_505_FARM_CLICK_BUILDING:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(20f,-88f,0f),new Vector3(20f,-68f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_107_CATTLE_RANCH_NEED_COW:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Buy a cow to produce milk.";
			break;
		case Guide.GUIDE_STEP_108_CATTLE_RANCH_ADD_COW:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-142f,35f,0f),new Vector3(-142f,54f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_109_CATTLE_RANCH_COMFIRM_ADD:
		// One confirm-button position serves adding a cow, the ranch accelerate confirm, and the
		// milk accelerate confirm.
		case Guide.GUIDE_STEP_113_CATTLE_RANCH_COMFIRM_ACCELERATE:
		case Guide.GUIDE_STEP_208_MILK_MILL_COMFIRM_ACC:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-60f,-146f,0f),new Vector3(-60f,-126f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_110_CATTLE_RANCH_NEED_FEED:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="Drag the cow feed over the cow to feed it.";
			break;
		case Guide.GUIDE_STEP_111_CATTLE_RANCH_DRAG_FEED:
			SetVisibility(VISTYPE.FINGER);
			// A drag gesture on a 1.5 Loop. The finger moves 236 units left and 72 down, from
			// (-62,44) to (-298,-28), then restarts from the first point.
			createFinger(new Vector3(-62f,44f,0f),new Vector3(-298f,-28f,0f),UITweener.Style.Loop,1.5f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_112_CATTLE_RANCH_ACCELERATE:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-251f,-80f,0f),new Vector3(-251f,-60f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_114_CATTLE_RANCH_TAP_1:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(250f,-150f,0f),new Vector3(250f,-130f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_118_CATTLE_RANCH_QUIT:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-322f,52f,0f),new Vector3(-322f,72f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_119_CATTLE_RANCH_FINISH:
		case Guide.GUIDE_STEP_213_MILK_MILL_FINISH:
			// Finish steps hide the whole overlay. Nothing in this file shows anything after them.
			SetVisibility(VISTYPE.EMPTY);
			break;
		case Guide.GUIDE_STEP_201_MILK_MILL_START:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="[00ff00]Dairy[-] factory is now unlocked. Let's try to produce some Cream with your milk!";
			break;
		case Guide.GUIDE_STEP_203_MILK_MILL_MAP_ICON:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-275f,-234f,0f),new Vector3(-275f,-214f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_206_MILK_MILL_DRAG:
			SetVisibility(VISTYPE.FINGER);
			// Drag loop lasting 2, from (-237,18) down and right to (-46,-258).
			createFinger(new Vector3(-237f,18f,0f),new Vector3(-46f,-258f,0f),UITweener.Style.Loop,2f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_207_MILK_MILL_ACC:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-42f,-216f,0f),new Vector3(-42f,-196f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_209_MILK_MILL_GAIN:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(17f,-111f,0f),new Vector3(17f,-91f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_506_FARM_FINISH:
			SetVisibility(VISTYPE.EMPTY);
			break;
		case Guide.GUIDE_STEP_501_FARM_START:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="You can own more Farm land now. Buy a new one to plant more crop.";
			break;
		case Guide.GUIDE_STEP_503_FARM_MAP_ICON:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-31f,-55f,0f),new Vector3(-31f,-35f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_401_TRAIN_START:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="[00ff00]Freight Train[-] has arrived! They want to buy tons of products with a great price!";
			break;
		case Guide.GUIDE_STEP_403_TRAIN_MAP_ICON:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-60f,-262f,0f),new Vector3(-60f,-242f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_406_TRAIN_DESC:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="The train is almost full. Hurry up, sell your wheat.";
			break;
		case Guide.GUIDE_STEP_407_TRAIN_BOX1:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(-302f,-40f,0f),new Vector3(-302f,-20f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_408_TRAIN_BOX1_GAIN:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(260f,-242f,0f),new Vector3(260f,-222f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_409_TRAIN_DESC2:
			SetVisibility(VISTYPE.NPC_LABEL1);
			labelText.text="All boxes are packed up and ready to go. And you'll get some extra bonus.";
			break;
		case Guide.GUIDE_STEP_410_TRAIN_DELIVER:
			SetVisibility(VISTYPE.FINGER);
			createFinger(new Vector3(24f,-275f,0f),new Vector3(24f,-255f,0f),UITweener.Style.PingPong,0.8f,new AnimationCurve(new Keyframe(0,  0, 0, 1), new Keyframe(1,  1, 1, 0)));
			break;
		case Guide.GUIDE_STEP_411_TRAIN_FINISH:
			SetVisibility(VISTYPE.EMPTY);
			break;
		}
	}

	/// <summary>
	/// note is a gameplay event. step is read once at the top, and every branch compares against
	/// it, so a notification that does not fit the current step is ignored. When a branch matches,
	/// it usually passes the next step to Guide.instance.SendMessage.
	/// </summary>
	public void SendNotification(int note)
	{
		int step = Global.curGuideStep;
		switch(note)
		{
		case Guide.GUIDE_NOTIFICATION_VSLIDER:
			if(step == Guide.GUIDE_STEP_2_VSLIDER)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_3_STEEL);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_STEEL:
			if(step == Guide.GUIDE_STEP_3_STEEL)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_4_WORK);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_WORK:
			if(step == Guide.GUIDE_STEP_4_WORK)
			{
				// Step 4 does not advance right away. It hides the overlay, rotates the camera,
				// and queues a callback on this gameObject with MyDelayAction using a delay of 3.
				// The callback rotates the camera back, sends step 5 and opens the info dialog.
				// The callback does not check the step again.
				SetVisibility(VISTYPE.EMPTY);
				MainCamera.instance.RotateCamera(true);

				MyDelayAction.Add(gameObject,3,()=>{
					MainCamera.instance.RotateCamera(false);
					Guide.instance.SendMessage(Guide.GUIDE_STEP_5_GO_TO_HARVEST);
					DialogInfo.instance.openDialog("Harvester activated.");
				});
			}
			else if(step == Guide.GUIDE_STEP_9_WORK)
			{
				// Step 9 only hides the overlay and shows a message here. The move to step 10
				// comes later, from GUIDE_NOTIFICATION_CULTIVATE_ALL.
				SetVisibility(VISTYPE.EMPTY);
				DialogInfo.instance.openDialog("Tractor activated.");
			}
			else if(step == Guide.GUIDE_STEP_18_WORK)
			{
				// Step 18 also just hides the overlay. GUIDE_NOTIFICATION_SEED_ALL moves it on to
				// step 19.
				SetVisibility(VISTYPE.EMPTY);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_HARVEST_ALL:
			if(step == Guide.GUIDE_STEP_5_GO_TO_HARVEST)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_6_HARVEST_ALL);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_SWITCH_MACHINE:
			if(step == Guide.GUIDE_STEP_8_SWITCH_MACHINE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_9_WORK);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_CULTIVATE_ALL:
			if(step == Guide.GUIDE_STEP_9_WORK)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_10_CULTVATION_FINISH);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_STORE:
			if(step == Guide.GUIDE_STEP_11_STORE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_12_CHOOSE_SEEDER);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_STORE_CHOOSE_SEEDER:
			if(step == Guide.GUIDE_STEP_12_CHOOSE_SEEDER)
			{
				// An owned value of 1 skips the buy step: 12 goes straight to 15. Any other value
				// goes through step 13 first.
				if(Global.dicMachineOwn[122]==1){
					Guide.instance.SendMessage(Guide.GUIDE_STEP_15_LOAD_SEEDER);
				}
				else{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_13_BUY_SEEDER);
				}
			}
			break;
		case Guide.GUIDE_NOTIFICATION_STORE_BUY_SEEDER:
			if(step == Guide.GUIDE_STEP_13_BUY_SEEDER)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_15_LOAD_SEEDER);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_STORE_LOAD_SEEDER:
			if(step == Guide.GUIDE_STEP_15_LOAD_SEEDER)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_16_QUIT_STORE);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_STORE_QUIT:
			if(step == Guide.GUIDE_STEP_16_QUIT_STORE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_17_NEED_SEED);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_SEED_ALL:
			if(step == Guide.GUIDE_STEP_18_WORK)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_19_SEED_FINISH);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_MISSION_CLICK:
			if(step == Guide.GUIDE_STEP_52_MISSION)
			{
				// The overlay is hidden at once and step 53 follows after a 0.5 delay. The delayed
				// callback does not check the step again.
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_53_MISSION_CHOOSE);
				});
			}
			break;
		case Guide.GUIDE_NOTIFICATION_MISSION_NOTE_CLICK:
			if(step == Guide.GUIDE_STEP_53_MISSION_CHOOSE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_54_MISSION_ACCEPT);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_MISSION_ACCEPT:
			if(step == Guide.GUIDE_STEP_54_MISSION_ACCEPT)
			{
				// Accepting at step 54 only hides the overlay and keeps the step at 54.
				// GUIDE_NOTIFICATION_MISSION_SHOW_WOMAN, also checked against 54, is what moves to
				// step 56.
				SetVisibility(VISTYPE.EMPTY);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_MISSION_SHOW_WOMAN:
			if(step == Guide.GUIDE_STEP_54_MISSION_ACCEPT)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_56_MISSION_CLOSE);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_SWITCH_TOOL:
			if(step == Guide.GUIDE_STEP_57_SWITCH_TOOL)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_58_MISSION_FINISH);
			}
			break;
		case Guide.GUIDE_SUPPLY_NOTIFICATION_MISSION_UPGRADE:
			if(step == Guide.GUIDE_STEP_116_CATTLE_RANCH_UPGRADE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_117_CATTLE_RANCH_CLOSE);
			}
			break;
		// The same map event serves four flows. Each one hides the overlay and then sends its own
		// map-icon step after a 0.5 delay.
		case Guide.GUIDE_NOTIFICATION_MAP:
			if(step == Guide.GUIDE_STEP_102_CATTLE_RANCH_MAP)
			{
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_103_CATTLE_RANCH_MAP_CATTLE);
				});
			}else if(step == Guide.GUIDE_STEP_202_MILK_MILL_MAP)
			{
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_203_MILK_MILL_MAP_ICON);
				});
			}else if(step == Guide.GUIDE_STEP_502_FARM_MAP)
			{
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_503_FARM_MAP_ICON);
				});
			}else if(step == Guide.GUIDE_STEP_402_TRAIN_MAP){
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_403_TRAIN_MAP_ICON);
				});
			}
			break;
		case Guide.GUIDE_NOTIFICATION_MAP_CATTLE:
			if(step == Guide.GUIDE_STEP_103_CATTLE_RANCH_MAP_CATTLE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_104_CATTLE_RANCH_MAP_CATTLE_OVERVIEW);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_MAP_OVERVIEW:
			if(step == Guide.GUIDE_STEP_104_CATTLE_RANCH_MAP_CATTLE_OVERVIEW)
			{
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_105_CATTLE_RANCH_OVERVIEW);
				});
			}else if(step == Guide.GUIDE_STEP_204_MILK_MILL_MAP_OVERVIEW){
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_205_MILK_MILL_CLICK_BUILDING);
				});
			}else if(step == Guide.GUIDE_STEP_504_FARM_MAP_OVERVIEW){
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_505_FARM_CLICK_BUILDING);
				});
			}else if(step == Guide.GUIDE_STEP_404_TRAIN_MAP_OVERVIEW){
				SetVisibility(VISTYPE.EMPTY);
				MyDelayAction.Add(gameObject,0.5f,()=>{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_405_TRAIN_CLICK_BUILDING);
				});
			}
			break;
		case Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_CLICK:
			if(step == Guide.GUIDE_STEP_105_CATTLE_RANCH_OVERVIEW)
			{
				// Step 106 has no Init case, so the overlay stays hidden until the dialog-open
				// notification chooses the next step.
				SetVisibility(VISTYPE.EMPTY);
				Guide.instance.SendMessage(Guide.GUIDE_STEP_106_CATTLE_RANCH_CONFIRM);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_OPEN:
			if(step == Guide.GUIDE_STEP_106_CATTLE_RANCH_CONFIRM)
			{
				// The ranch state of controller 0 chooses the branch, checked in this order: Empty
				// goes to 107 (need a cow), Collecting goes to 110 (feed), Eating goes to 112
				// (accelerate), and a press count of 0 goes to 114 (tap). In any other state the
				// step stays at 106 and the overlay stays hidden.
				RanchController rc = CowshedHouse.instance.getController(0);
				if(rc.GetStatus()==RanchController.RanchStatus.Empty){
					Guide.instance.SendMessage(Guide.GUIDE_STEP_107_CATTLE_RANCH_NEED_COW);
				}else if(rc.GetStatus()==RanchController.RanchStatus.Collecting)
				{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_110_CATTLE_RANCH_NEED_FEED);
				}else if(rc.GetStatus()==RanchController.RanchStatus.Eating)
				{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_112_CATTLE_RANCH_ACCELERATE);
				}else if(rc.getPressCount()==0)
				{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_114_CATTLE_RANCH_TAP_1);
				}
			}
			break;
		case Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_ADD_CLICK:
			if(step == Guide.GUIDE_STEP_108_CATTLE_RANCH_ADD_COW)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_109_CATTLE_RANCH_COMFIRM_ADD);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_COMFIRM:
			if(step == Guide.GUIDE_STEP_109_CATTLE_RANCH_COMFIRM_ADD)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_110_CATTLE_RANCH_NEED_FEED);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_FEED:
			if(step == Guide.GUIDE_STEP_111_CATTLE_RANCH_DRAG_FEED)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_112_CATTLE_RANCH_ACCELERATE);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_ACCELERATE:
			if(step == Guide.GUIDE_STEP_112_CATTLE_RANCH_ACCELERATE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_113_CATTLE_RANCH_COMFIRM_ACCELERATE);
			}
			break;
		// When acceleration fails, the confirm step 113 is skipped and the flow goes directly to
		// the tap step.
		case Guide.GUIDE_SUPPLY_NOTIFICATION_CATTLE_RANCH_DIALOG_ACCELERATE_FAIL:
			if(step == Guide.GUIDE_STEP_112_CATTLE_RANCH_ACCELERATE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_114_CATTLE_RANCH_TAP_1);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_TAP:
			if(step == Guide.GUIDE_STEP_114_CATTLE_RANCH_TAP_1)
			{
				SetVisibility(VISTYPE.EMPTY);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_MAP_MILK:
			if(step == Guide.GUIDE_STEP_203_MILK_MILL_MAP_ICON)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_204_MILK_MILL_MAP_OVERVIEW);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_DIALOG_PRODUCE_MILK_OPEN:
			if(step == Guide.GUIDE_STEP_205_MILK_MILL_CLICK_BUILDING)
			{
				// Checked in order: finished items lead to the gain step 209; an empty queue leads
				// to the drag step 206; a first queued item that is producing leads to the
				// accelerate step 207. The [0] index is reached only after the Count==0 test has
				// failed. If none of these match, the step stays at 205.
				if(MilkHouse.instance.getListItemFinished().Count>0)
				{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_209_MILK_MILL_GAIN);
				}
				else if(MilkHouse.instance.getListItemTo().Count==0)
				{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_206_MILK_MILL_DRAG);
				}
				else if(MilkHouse.instance.getListItemTo()[0].getState()==Cons.ProduceState.Producing)
				{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_207_MILK_MILL_ACC);
				}
					
			}
			break;
		case Guide.GUIDE_NOTIFICATION_DIALOG_PRODUCE_DRAG:
			if(step == Guide.GUIDE_STEP_206_MILK_MILL_DRAG)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_207_MILK_MILL_ACC);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_DIALOG_PRODUCE_ACC:
			if(step == Guide.GUIDE_STEP_207_MILK_MILL_ACC)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_208_MILK_MILL_COMFIRM_ACC);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_DIALOG_PRODUCE_GAIN:
			if(step == Guide.GUIDE_STEP_209_MILK_MILL_GAIN)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_213_MILK_MILL_FINISH);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_MAP_FARM:
			if(step == Guide.GUIDE_STEP_503_FARM_MAP_ICON)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_504_FARM_MAP_OVERVIEW);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_FARM_CLICK:
			if(step == Guide.GUIDE_STEP_505_FARM_CLICK_BUILDING)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_506_FARM_FINISH);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_MAP_TRAIN:
			if(step == Guide.GUIDE_STEP_403_TRAIN_MAP_ICON)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_404_TRAIN_MAP_OVERVIEW);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_TRAIN_CLICK:
			if(step == Guide.GUIDE_STEP_405_TRAIN_CLICK_BUILDING)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_406_TRAIN_DESC);
			}
			break;
		case Guide.GUIDE_SUPPLY_NOTIFICATION_DIALOG_CLOSE:
			if(step == Guide.GUIDE_STEP_56_MISSION_CLOSE)
			{
				// At step 56, if the current machine's ID is 102 (the machine that step 17
				// switches to), the tool-switch step 57 comes next. Otherwise the flow jumps to
				// the mission finish step 58.
				if(Machines.instance.getCurMachine().machineID==102){
					Guide.instance.SendMessage(Guide.GUIDE_STEP_57_SWITCH_TOOL);
				}
				else{
					Guide.instance.SendMessage(Guide.GUIDE_STEP_58_MISSION_FINISH);
				}
			}
			// This is a separate if, not an else. The current step holds a single value, so at
			// most one of the two blocks can run.
			if(step == Guide.GUIDE_STEP_117_CATTLE_RANCH_CLOSE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_118_CATTLE_RANCH_QUIT);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_TRAIN_BOX_CLICK:
			if(step == Guide.GUIDE_STEP_407_TRAIN_BOX1)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_408_TRAIN_BOX1_GAIN);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_TRAIN_BOX_GAIN:
			if(step == Guide.GUIDE_STEP_408_TRAIN_BOX1_GAIN)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_409_TRAIN_DESC2);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_TRAIN_BOX_DELIVER:
			if(step == Guide.GUIDE_STEP_410_TRAIN_DELIVER)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_411_TRAIN_FINISH);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_HOUSE_MODE_QUIT:
			if(step == Guide.GUIDE_STEP_118_CATTLE_RANCH_QUIT)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_119_CATTLE_RANCH_FINISH);
			}
			break;
		case Guide.GUIDE_NOTIFICATION_COW_FULL:
			// Cow full at step 112 or 113 both lead to the tap step. At step 113, the confirm
			// dialog that step 113 pointed at is also closed if it is still open.
			if(step == Guide.GUIDE_STEP_112_CATTLE_RANCH_ACCELERATE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_114_CATTLE_RANCH_TAP_1);
			}else if(step == Guide.GUIDE_STEP_113_CATTLE_RANCH_COMFIRM_ACCELERATE)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_114_CATTLE_RANCH_TAP_1);
				if(DialogComfirm.instance.IsOpen())
				{
					DialogComfirm.instance.closeScale();
				}
			}
			break;
		case Guide.GUIDE_NOTIFICATION_CREAM_FINISH:
			// Same pattern for the milk flow: cream that finishes during the accelerate step or
			// its confirm step leads to the gain step 209, and at step 208 the confirm dialog is
			// closed as well.
			if(step == Guide.GUIDE_STEP_207_MILK_MILL_ACC)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_209_MILK_MILL_GAIN);
			}else if(step == Guide.GUIDE_STEP_208_MILK_MILL_COMFIRM_ACC)
			{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_209_MILK_MILL_GAIN);
				if(DialogComfirm.instance.IsOpen())
				{
					DialogComfirm.instance.closeScale();
				}
			}
			break;
		}
	}

	/// <summary>
	/// The flag is cleared first. Init's hint cases therefore set bHintShowing after this call;
	/// setting it before would leave it false.
	/// </summary>
	private void SetVisibility(VISTYPE type)
	{
		bHintShowing = false;
		
		switch(type)
		{
		case VISTYPE.NPC_LABEL1:
			trNPC.gameObject.SetActiveRecursively(true);
			trWidget.gameObject.SetActiveRecursively(true);

			trFinger.gameObject.SetActiveRecursively(false);
			trSteelGuide.gameObject.SetActiveRecursively(false);

			// Flip and positions are reset every time, so the NPC layout does not depend on what
			// an earlier mode changed. The NPC sits at x=165, and the label and its background at
			// x=-403 and x=-165.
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
	/// Reached only through trWidget, which is active only in NPC_LABEL1 mode. Label steps without
	/// a case here, such as 107's siblings in the milk flow, stay on screen after a tap.
	/// </summary>
	void OnClick(GameObject go){
		switch(Global.curGuideStep)
		{
		case Guide.GUIDE_STEP_1_INIT:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_2_VSLIDER);
			break;
		case Guide.GUIDE_STEP_5_GO_TO_HARVEST:
			// A tap at step 5 only hides the label. The move to step 6 comes from
			// GUIDE_NOTIFICATION_HARVEST_ALL.
			SetVisibility(VISTYPE.EMPTY);

			break;
		case Guide.GUIDE_STEP_58_MISSION_FINISH:
		{
			SetVisibility(VISTYPE.EMPTY);
			// The panel is opened through MainContainer first, and then
			// RatePanel.instance.openScale is called.
			MainContainer.instance.OpenDialog("RatePanel");
			RatePanel.instance.openScale();
		}
		break;
		case Guide.GUIDE_STEP_6_HARVEST_ALL:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_7_START_SEED);
			break;
		case Guide.GUIDE_STEP_7_START_SEED:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_8_SWITCH_MACHINE);
			break;
		case Guide.GUIDE_STEP_10_CULTVATION_FINISH:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_11_STORE);
			break;
		case Guide.GUIDE_STEP_17_NEED_SEED:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_18_WORK);
			break;
		case Guide.GUIDE_STEP_19_SEED_FINISH:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_51_START_MISSION);
			break;
		case Guide.GUIDE_STEP_51_START_MISSION:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_52_MISSION);
			break;
		case Guide.GUIDE_STEP_101_CATTLE_RANCH_START:
			// curUnlockBuildingId is set to -1 before moving on. The ranch, milk and train start
			// cases do this; the GUIDE_STEP_501_FARM_START case does not.
			Global.curUnlockBuildingId=-1;
			Guide.instance.SendMessage(Guide.GUIDE_STEP_102_CATTLE_RANCH_MAP);
			break;
		case Guide.GUIDE_STEP_107_CATTLE_RANCH_NEED_COW:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_108_CATTLE_RANCH_ADD_COW);
			break;
		case Guide.GUIDE_STEP_110_CATTLE_RANCH_NEED_FEED:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_111_CATTLE_RANCH_DRAG_FEED);
			break;
		case Guide.GUIDE_STEP_201_MILK_MILL_START:
			Global.curUnlockBuildingId=-1;
			Guide.instance.SendMessage(Guide.GUIDE_STEP_202_MILK_MILL_MAP);
			break;
		case Guide.GUIDE_STEP_501_FARM_START:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_502_FARM_MAP);
			break;
		case Guide.GUIDE_STEP_401_TRAIN_START:
			Global.curUnlockBuildingId=-1;
			Guide.instance.SendMessage(Guide.GUIDE_STEP_402_TRAIN_MAP);
			break;
		case Guide.GUIDE_STEP_406_TRAIN_DESC:
			// When MissionBig.isFakeLoad() is false, the tap only hides the label and the step
			// stays at 406. When it is true, the flow continues to the box step 407.
			if(!MissionBig.isFakeLoad())
			{
				SetVisibility(VISTYPE.EMPTY);
			}else{
				Guide.instance.SendMessage(Guide.GUIDE_STEP_407_TRAIN_BOX1);
			}
			break;
		case Guide.GUIDE_STEP_409_TRAIN_DESC2:
			Guide.instance.SendMessage(Guide.GUIDE_STEP_410_TRAIN_DELIVER);
			break;
		}
	}

	/// <summary>
	/// Every tween field is written on each call, so no duration, style or curve carries over from
	/// the previous finger step.
	/// </summary>
	private void createFinger(Vector3 fromPos,Vector3 toPos,UITweener.Style style,float duration,AnimationCurve curve)
	{
		// The finger is moved to the start point before the tween restarts, so it does not show at
		// the previous step's position on the first frame.
		trFinger.localPosition = fromPos;
		tpFinger.from = fromPos;
		tpFinger.to = toPos;
		tpFinger.style = style;
		tpFinger.duration = duration;
		tpFinger.animationCurve = curve;
		// Restarts the tween from its beginning so the new from/to and curve take effect right
		// away.
		tpFinger.ResetToBeginning();
	}

	/// <summary>
	/// Hides the overlay only when one of the three hints is showing. A regular tutorial step on
	/// screen is left alone.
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
