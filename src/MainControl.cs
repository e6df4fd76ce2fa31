/*
 * Runs the driving HUD. It wires the HUD buttons and switches which panels are visible for
 * machine, house and hidden-camera modes. Every frame it restacks the action buttons for the
 * current machine: unload, work, auto, crop and fertilizer, in that order upward. Each shown
 * button takes the next slot from getControlPosY, and hidden buttons are parked at y 1000. Clicks
 * go to the shared Machines, Tools and Guide instances. Switching machines saves the current one
 * first when needed and recentres the speed slider.
 */
using System;
using UnityEngine;

public class MainControl : MonoBehaviour {
	private float time;
	private int curFrame;

	public Transform trBtnWork;
	public Transform trBtnMachine;
	public Transform trBtnAuto;
	public Transform trBtnSkip;
	public Transform trBtnChooseCrop;
	public Transform trBtnChooseFert;
	public Transform trBtnClose;
	public Transform trBtnUnload;

	public Transform trVSlider;
	public Transform trConcrolBg;
	private Transform trSteel;
	public Transform trHeadBar;

	public Transform trLabelMachineName;
	private UILabel labelMachineName;

	public static MainControl instance;

	private bool isLoadDevice;


	void Awake () {
		instance = this;
		// Three of the buttons are registered together with a guide step constant.
		UIEventListener.Get (this.trBtnMachine.gameObject, Guide.GUIDE_STEP_8_SWITCH_MACHINE).onClick = this.clickSwitchMachine;
		UIEventListener.Get (this.trBtnClose.gameObject, Guide.GUIDE_STEP_118_CATTLE_RANCH_QUIT).onClick = this.clickClose;
		UIEventListener.Get (this.trBtnUnload.gameObject, Guide.GUIDE_STEP_57_SWITCH_TOOL).onClick = this.clickSwitchTool;
		UIEventListener.Get (this.trBtnSkip.gameObject).onClick = this.clickSkip;

		this.time = 0;
		this.curFrame = 0;

		// Found by name under this HUD; CreateSteel can replace it with a prefab loaded from
		// Resources.
		this.trSteel = base.transform.Find("Steel");

		this.labelMachineName = this.trLabelMachineName.GetComponent<UILabel>();
	}

	void Start () {
		this.enterMachineMode ();
	}

	// Update is called once per frame
	void Update () {
		this.setControlPosition();
	}

	// unload device and load next device to the machine
	void clickSwitchTool(GameObject go) {
		BaseMachine machine = Machines.instance.getCurMachine ();
		// Only acts when a tool is attached, because the next tool is chosen by the loaded tool's
		// type.
		if (!machine.IsLoadDevice ()) {
			return;
		}

		int toolType = machine.GetTool ().getToopType ();
		int toolId = Tools.instance.getNextToolId (toolType);
		// If getNextToolId returns the type itself, no other tool is treated as available, and the
		// current tool stays loaded.
		if(toolId == toolType) {
			DialogInfo.instance.openDialog("All tools are in use, or no other tools owned.");
			return;
		}

		// The old device is destroyed before the new one is loaded onto the same machine id.
		machine.unloadAndDestroyDevice();
		Tools.instance.LoadTool(toolId, machine.machineID, false);
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_SWITCH_TOOL);
	}

	void clickSwitchMachine(GameObject go) {
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_SWITCH_MACHINE);

		// write machine JSON data files, run of switch from current machine
		BaseMachine machine = Machines.instance.getCurMachine ();
		// Saved before NextMachine, so the data written belongs to the machine being left.
		if(machine.NeedSave()) {
			machine.WriteJson ();
		}

		Machines.instance.NextMachine ();
		// Sets the slider value to 0 and tweens the slider to centre for the next machine.
		MyVSlider.instance.restore ();
	}

	void clickClose(GameObject go) {
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_HOUSE_MODE_QUIT);
		Global.enterMachineMode ();
	}

	void clickSkip(GameObject go) {
		// Peek reads the current camera mode. Skip exits hide mode only for Train and Ship, the
		// same modes for which hide shows this button.
		if (Global.curCameraMode.Peek()==Cons.CameraMode.Train ||
		    Global.curCameraMode.Peek() == Cons.CameraMode.Ship) {
			Global.exitHideMode();
		}
	}

	bool isBtnAutoVisible() {
		return true;
	}

	/// <summary>
	/// Centre of the slot for the count-th button: 65 + 68 * count + 34. For example, count 0 gives
	/// 99 and count 2 gives 235.
	/// </summary>
	float getControlPosY(int count) {
		float y = 65;
		float dis = 68;
		return y + dis * count + dis/2;
	}

	void setControlPosition() {
		BaseMachine machine = Machines.instance.getCurMachine ();
		
		bool isTractor = machine.isTractor ();
		bool isHarvester = machine.isHarvester ();

		bool isLoadedTool = machine.IsLoadDevice ();

		int count = 0;

		// count grows only for buttons that are shown, so the visible buttons pack together with
		// no gaps.
		if (isLoadedTool) {
			this.trBtnUnload.localPosition = new Vector3(0, getControlPosY(count), 0);
			count++;
		} else {
			// Hidden buttons are moved to y 1000 rather than deactivated.
			this.trBtnUnload.localPosition = new Vector3(0, 1000, 0);
		}

		// Harvesters get the work button even without a tool, and BtnWork's state is synced with
		// the machine every frame.
		if (isLoadedTool || isHarvester) {
			this.trBtnWork.localPosition = new Vector3(0, getControlPosY(count), 0);
			count++;
			if(machine.IsWork()) {
				BtnWork.instance.setWorkState();
			} else {
				BtnWork.instance.setIdleState();
			}
		} else {
			this.trBtnWork.localPosition = new Vector3(0, 1000, 0);
		}

		if (BtnAuto.instance.getValid () || machine.IsAutoWork()) {	// can AutoWork work or auto-work is in work now
			this.trBtnAuto.localPosition = new Vector3(0, getControlPosY(count), 0);
			count++;
			
			BtnAuto.instance.checkAutoState();
		} else {
			this.trBtnAuto.localPosition = new Vector3(0, 1000, 0);
		}

		// Seeder and fertilizer each take their own slot, so a tool that is both shows both choice
		// buttons.
		if (isLoadedTool) {
			if(machine.tool.isSeeder()) {
				this.trBtnChooseCrop.localPosition = new Vector3(0, getControlPosY(count), 0);
				BtnChooseCrop.instance.Show();
				count++;
			} else {
				this.trBtnChooseCrop.localPosition = new Vector3(0, 1000, 0);
				BtnChooseCrop.instance.Hide();
			}

			if(machine.tool.isFertilizer()) {
				this.trBtnChooseFert.localPosition = new Vector3(0, getControlPosY(count), 0);
				BtnChooseFert.instance.Show();
				count++;
			} else {
				this.trBtnChooseFert.localPosition = new Vector3(0, 1000, 0);
				BtnChooseFert.instance.Hide();
			}
		} else {
			this.trBtnChooseCrop.localPosition = new Vector3(0, 1000, 0);
			this.trBtnChooseFert.localPosition = new Vector3(0, 1000, 0);
			BtnChooseCrop.instance.Hide();
			BtnChooseFert.instance.Hide();
		}
	}

	/// <summary>
	/// House mode keeps the head bar and close button and hides the driving controls;
	/// enterMachineMode reverses this, except that the head bar stays on in both.
	/// </summary>
	public void enterHouseMode() {
		this.trConcrolBg.gameObject.SetActiveRecursively (false);
		this.trVSlider.gameObject.SetActiveRecursively (false);
		this.trSteel.gameObject.SetActiveRecursively (false);
		this.trHeadBar.gameObject.SetActiveRecursively (true);
		this.trBtnClose.gameObject.SetActiveRecursively (true);
		this.trBtnSkip.gameObject.SetActiveRecursively(false);
		this.trLabelMachineName.gameObject.SetActiveRecursively (false);
	}

	public void enterMachineMode() {
		this.trConcrolBg.gameObject.SetActiveRecursively (true);
		this.trVSlider.gameObject.SetActiveRecursively (true);
		this.trSteel.gameObject.SetActiveRecursively (true);
		this.trHeadBar.gameObject.SetActiveRecursively (true);
		this.trBtnClose.gameObject.SetActiveRecursively (false);
		this.trBtnSkip.gameObject.SetActiveRecursively(false);
		this.trLabelMachineName.gameObject.SetActiveRecursively (true);

	}

	/// <summary>
	/// Hides everything, the head bar included; skip is shown only for Train and Ship, so clickSkip
	/// can leave those modes.
	/// </summary>
	public void hide(Cons.CameraMode mode) {
		this.trConcrolBg.gameObject.SetActiveRecursively (false);
		this.trVSlider.gameObject.SetActiveRecursively (false);
		this.trSteel.gameObject.SetActiveRecursively (false);
		this.trHeadBar.gameObject.SetActiveRecursively (false);
		this.trBtnClose.gameObject.SetActiveRecursively (false);

		if (mode == Cons.CameraMode.Train || mode == Cons.CameraMode.Ship) {
			this.trBtnSkip.gameObject.SetActiveRecursively (true);
		} else {
			this.trBtnSkip.gameObject.SetActiveRecursively(false);
		}
		this.trLabelMachineName.gameObject.SetActiveRecursively (false);
	}

	void CreateSteel(String name) {
		// Loads a prefab from the UI folder of Resources and reparents it. Its prefab local
		// position and a unit scale are then restored, so reparenting does not change them.
		UnityEngine.Object o = Resources.Load ("UI/"+name);
		GameObject go = Instantiate (o) as GameObject;
		Vector3 orginalPos = go.transform.localPosition;
		go.transform.parent = transform;
		go.transform.localPosition = orginalPos;
		go.transform.localScale = Vector3.one;
		trSteel = go.transform;
	}

	public void SetMachineName(String name) {
		this.labelMachineName.text = name;
	}

}
