/*
 * Runs the main camera and routes world clicks. Awake initialises Global, and Start then
 * initialises houses, machines and farms in that order. Every FixedUpdate, setPos reads the top of
 * Global.curCameraMode, picks an anchor (trCube) and a target for that mode, and moves the camera
 * to them, easing the rotation in some modes. Update handles the Escape key, a pending full-screen
 * request and the platform tick. checkClick maps the name of a clicked object to a building.
 * Locked buildings go through a level gate and a paid unlock, whose pending state is kept in
 * fields that the confirm callback reads later.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
	public static MainCamera instance = null;
	/// <summary>
	/// Set from outside; Update consumes it once, clearing it before asking PlatformManager to show
	/// the full screen.
	/// </summary>
	public static bool isShowFullScreen = false;
	private GameObject goHit;
	private GameObject goWidgetCenter;
	/// <summary>
	/// Assigned to Camera.layerCullDistances, where each entry is the far cull distance for one
	/// layer and zero means the camera's far plane.
	/// </summary>
	public float[] cullArray;
	void Awake () {
        instance = this;
		Global.CancelNotification();
		goWidgetCenter = GameObject.Find("WidgetCenter");		
		// Because this runs in Awake, Global is ready before any Start in the scene, including the
		// Start below.
		Global.init();
        Debug.Log("maincamera awake");
	}
	/// <summary>
	/// Stays false until Start finishes, so losing focus during startup neither saves nor schedules
	/// notifications.
	/// </summary>
	private bool isInit = false;
	void Start(){
		
		HouseFunc.instance.Init();
		Machines.instance.init();
		FarmGroupZx.instance.Init();
		camera.layerCullDistances = cullArray;
		lastY = transform.rotation.y;
		SoundManager.instance.StartMusic();
		Resources.UnloadUnusedAssets();
		isInit = true;
	}
	
	void Update(){
			if(isShowFullScreen){
                Debug.Log("isShowFullScreen true");
				isShowFullScreen = false;
				PlatformManager.ShowFullScreenTime(true);
			}
		if(Input.GetKeyUp(KeyCode.Escape)){
			OnEscape();
		}
		PlatformManager.Update(Time.deltaTime);
	}
	void LateUpdate(){
		
	}
	private float lastY = 0;
	public Transform trCube = null;
	public Transform trTarget = null;
	private int lastHouseId = 0;
	private int lastMachineId = 0;
	
	void FixedUpdate(){
		// Called from FixedUpdate, where Time.deltaTime returns the fixed timestep, so the easing
		// below advances per physics step.
		setPos();
	}
	/// <summary>
	/// Escape is handled with this priority: ignore it while guide input is disabled, then close
	/// full screen, then close the top dialog, and only then act on the camera mode.
	/// </summary>
	void OnEscape(){
		if(!UIEventListener.isGuideEnable){
			return;
		}
		if(UnityInterface.isFullScreenShowing()){
			UnityInterface.CloseFullScreen();
			return;
		}
		if(MainContainer.instance.CountDialog() > 0){
			BaseDialog topDialog = MainContainer.instance.PeekDialog();
			// Only the topmost dialog closes per press; with no dialogs open, the press falls
			// through to the camera mode.
			topDialog.closeScale();
		}else{
			Cons.CameraMode cameraMode = Global.curCameraMode.Peek();
			//如果现在是在农机模式，返回退出对话框
			if(cameraMode == Cons.CameraMode.Machine){
				if(SmallPic.isOpen){
					SmallPic.instance.pullIn();
				}else{
					Global.QuitGameDialog();
				}
			}else if(cameraMode == Cons.CameraMode.House){
				Global.enterMachineMode();
			}else if(cameraMode == Cons.CameraMode.WareHouse){
				StorePanel.instance.CloseDialog();
			}else if(cameraMode == Cons.CameraMode.Ship){
				Ship.instance.ForceDeliverFinish();
			}else if(cameraMode == Cons.CameraMode.Train){
				Train.instance.ForceDeliverFinish();
			}
		}
	}
	
	/// <summary>
	/// Turns the anchor a third of a circle around the target's vertical axis, so three presses in
	/// the same direction return it to the start. trCube and trTarget must be set, and they are
	/// null in Dialog mode.
	/// </summary>
	public void RotateCamera(bool ispos){

			if(ispos)
				trCube.RotateAround(trTarget.position,Vector3.up,120);
			else
				trCube.RotateAround(trTarget.position,Vector3.up,-120);
	}

	void OnApplicationFocus(bool focus) {
		// Saves on focus loss, which is how leaving the game is detected here; notifications are
		// cancelled again when focus returns.
		if(!focus && isInit){//游戏退出，要保存游戏数据
            Global.SaveGame();
		}
		if(focus){
			Global.CancelNotification();
		}else{
			if(isInit)
				Global.SetNotification();
		}
	}
	
	private void setPos(){
		Cons.CameraMode camMode = Global.curCameraMode.Peek();
		if(camMode == Cons.CameraMode.House){
			int houseId = Global.getCurHouse().houseId;
			// The building sound plays only on the frame the house id changes. Ids outside 102 to
			// 113 change lastHouseId silently.
			if(houseId != lastHouseId){
				if(houseId == 102){
					SoundManager.instance.PlaySound("Dairy_active", false);
				}else if(houseId == 103){
					SoundManager.instance.PlaySound("Bakery_active", false);
				}else if(houseId == 104){
					SoundManager.instance.PlaySound("Cattle_Ranch_active", false);
				}else if(houseId == 105){
					SoundManager.instance.PlaySound("Chicken_Ranch_active", false);
				}else if(houseId == 106){
					SoundManager.instance.PlaySound("Pig_Ranch_active", false);
				}else if(houseId == 107){
					SoundManager.instance.PlaySound("Sheep_Ranch_active", false);
				}else if(houseId == 108){
					SoundManager.instance.PlaySound("Feed_Mill_active", false);
				}else if(houseId == 109){
					SoundManager.instance.PlaySound("Windmill_active", false);
				}else if(houseId == 110){
					SoundManager.instance.PlaySound("Grill_Truck_active", false);
				}else if(houseId == 111){
					SoundManager.instance.PlaySound("Fertilizer_Factory_active", false);
				}else if(houseId == 112){
					SoundManager.instance.PlaySound("Textile_Factory_active", false);
				}else if(houseId == 113){
					SoundManager.instance.PlaySound("Grocery_Store_active", false);
				}
			}
			lastHouseId = houseId;
			trCube = Global.getCurHouse().getCubeCamera();
			trTarget = Global.getCurHouse().getBody();
		}else if(camMode == Cons.CameraMode.Machine){
			int machineId = Machines.instance.getCurMachine().machineID;
			lastMachineId = machineId;
			// The anchor is refreshed only when the current machine's cube differs, so checkSound
			// and the name label update once per machine switch, not every step.
			if(trCube != Machines.instance.getCurMachine().getCubeCamera()){
				trCube = Machines.instance.getCurMachine().getCubeCamera();
				trTarget = Machines.instance.getCurMachine().transform;
				Machines.instance.getCurMachine().checkSound();
                MainControl.instance.SetMachineName(Machines.instance.getCurMachine().GetMachineName());
			}
		}else if(camMode == Cons.CameraMode.Train){
			trCube = Train.instance.getCubeCamera();
			trTarget = Train.instance.getTarget();
		}else if(camMode == Cons.CameraMode.Ship){
			trCube = Ship.instance.getCubeCamera();
			trTarget = Ship.instance.getTarget();
		}else if(camMode == Cons.CameraMode.WareHouse){
			trCube = WareHouse.instance.getCubeCamera();
			trTarget = WareHouse.instance.getBody();
		}else if(camMode == Cons.CameraMode.Dialog){
			// Dialog mode clears the anchor and returns before the field of view or position is
			// touched, so the camera stays where it was.
			trCube = null;
			trTarget = null;
			return;
		}
		
		if(camMode == Cons.CameraMode.WareHouse){
			camera.fieldOfView = 45;
		}else{
			camera.fieldOfView = 60;
		}
		//先初步计算几个状态
		if(CenterTouch.isCastDrag || camMode == Cons.CameraMode.WareHouse){
			transform.position = trCube.position;
			transform.eulerAngles = trCube.eulerAngles;
		}else{
			float angleDeltaY =Mh.getAngle180( trCube.eulerAngles.y - transform.eulerAngles.y);
			float angleDeltaX = Mh.getAngle180(trCube.eulerAngles.x - transform.eulerAngles.x);
			float camY,camX;
			// Ship and Train take the anchor's angles directly; all other modes ease toward them.
			if(camMode == Cons.CameraMode.Ship || camMode == Cons.CameraMode.Train){
				camY = trCube.eulerAngles.y;
				camX = trCube.eulerAngles.x;
			}else{
				// Each step moves smooth × deltaTime of the remaining angle. Example: smooth 5 and
				// a 0.02 s step cover 10 % of the gap, so a 90° gap closes by 9°.
				float smooth = getSmooth(camMode);
				camY = transform.eulerAngles.y + angleDeltaY * smooth * Time.deltaTime;
				camX = transform.eulerAngles.x + angleDeltaX * smooth * Time.deltaTime;	
			}
			// In machine mode, the position is rebuilt from the eased yaw rather than copied. The
			// distance comes from the anchor's local x and z and the height from the anchor, so
			// the camera swings around the machine with its rotation.
			if(camMode == Cons.CameraMode.Machine){
				float camHypotenuse = Mh.getLength(trCube.localPosition.x,trCube.localPosition.z);
				float camX1 = trTarget.position.x - camHypotenuse * Mh.sinDeg(camY);
				float camY1 = trCube.position.y;
					float camZ1 = trTarget.position.z - camHypotenuse * Mh.cosDeg(camY);
					transform.position = new Vector3(camX1,camY1,camZ1);
				transform.eulerAngles = new Vector3(camX,camY,0.0f);
			}else{
				transform.position = trCube.position;
				transform.eulerAngles = new Vector3(camX,camY,0.0f);		
			}
			
		}
	}
	
	private bool isRotateCamera = false;
	private bool isRotateX = false;
	private bool isSetDirect = false;
	/// <summary>
	/// The mode argument is ignored: the camera eases at 15 while the player rotates it and at 5
	/// otherwise.
	/// </summary>
	private float getSmooth(Cons.CameraMode mode){
		return (CenterTouch.isRotateCamera) ? 15f : 5f;
	}
	private float getRotateSpeed(){
		float fReturn = 0f;
		if(Application.platform == RuntimePlatform.WindowsPlayer){
			fReturn = 300;
			Debug.Log("windows player");
		}else if(Application.platform == RuntimePlatform.WindowsEditor){
			fReturn = 300;
			Debug.Log("windows editor");
		}else if(Application.platform == RuntimePlatform.Android){
			fReturn = 50;
		}
		return fReturn;
	}
	public static bool isCastDrag = false;
	
	private bool isMachine(string strName){
		if(strName == null)return false;
		if(strName.Equals("HarvesterGreen") ||
		   strName.Equals("HarvesterYellow") ||
		   strName.Equals("TractorRed") ||
		   strName.Equals("TractorGreen")){
			return true;
		}
		return false;
	}
	private bool isBoard(string strName){
		if(strName == null)return false;
		if(strName.Contains("Board")) return true;
		return false;
	}
	//补充设置其他的建筑及农田的点击事件
	private BuildingInfo curUnlockBuildingInfo = null;
	private BaseProduceHouse curUnlockHouse = null;
	private DeleType.VoidDele curUnlockOpenDele = null;
	private Cons.RanchType curUnlockRanchType = Cons.RanchType.Cow;
	/// <summary>
	/// This is the confirm callback. It rechecks cash, deducts the price, marks the building level
	/// 1, persists the levels and opens the building's dialog. With a price of 500 and money1 at
	/// 300, it only shows the message.
	/// </summary>
	public void UnlockBuilding(){
		if(Global.money1 < curUnlockBuildingInfo.lv0Price){
			DialogInfo.instance.openDialog("Not enough cash.");
			Global.NotEnoughMoney(Cons.PayType.MONEY1);
			return;
		}
		Global.AddMoney1(-curUnlockBuildingInfo.lv0Price);
		Global.dicBuildingLevel[curUnlockBuildingInfo.id] = 1;
		PrefHandle.WriteBuildings();
		curUnlockOpenDele();
		SoundManager.instance.PlaySound("UI_buildingPurchase", false);
		UnityInterface.logEvent("Game","Building","BID_"+curUnlockBuildingInfo.id+"_"+1);
	}
	/// <summary>
	/// Checks happen in order: the level gate first, then whether the building is unowned (level
	/// 0). An unowned building asks for payment, except building 102 at guide step 205, which is
	/// unlocked for free. An owned building opens directly.
	/// </summary>
	private void HandleClickBuilding(int buidlingId, DeleType.VoidDele openDele){
		BuildingInfo bInfo = Info.getBuildingInfoById(buidlingId);
		if(Global.curLevel < bInfo.unlockLevel){
			string str = "The Building is locked, unlock at level "+bInfo.unlockLevel;
			DialogInfo.instance.openDialog(str);
			return;
		}
		if(Global.dicBuildingLevel[buidlingId] == 0){
			if(Global.curGuideStep == Guide.GUIDE_STEP_205_MILK_MILL_CLICK_BUILDING && buidlingId == 102) {//引导过程中，解锁第一个建筑时候不用扣钱
				Global.dicBuildingLevel[bInfo.id] = 1;
				PrefHandle.WriteBuildings();
				openDele();
			}else{
				curUnlockBuildingInfo = bInfo;
				curUnlockOpenDele = openDele;
				MainContainer.instance.OpenDialog("DialogComfirm");
				DialogComfirm.instance.OpenDialog(DialogComfirm.COMFIRM_TYPE.PAYMONEY1, UnlockBuilding, "Unlock this building?", bInfo.lv0Price);
			}
		}else{
			openDele();
		}
	}
	private void OpenDialogProduce(){
		MainContainer.instance.OpenDialog("DialogProduce");
		// curUnlockHouse must be set by checkClick before this delegate runs.
		ProduceDialog.instance.InitDialog(curUnlockHouse);
		ProduceDialog.instance.openScale();
	}
	private void OpenDialogRanch(){
		MainContainer.instance.OpenDialog("DialogRanch");
		DialogRanch.instance.openDialog(curUnlockRanchType);
	}
	/// <summary>
	/// When guide input is disabled, clicks pass only during the four building-click guide steps.
	/// The branches test names in order and the first substring match wins. The button sound plays
	/// only when a name matched.
	/// </summary>
	public void checkClick(string strName){
		if(!UIEventListener.isGuideEnable && Global.curGuideStep != Guide.GUIDE_STEP_105_CATTLE_RANCH_OVERVIEW && Global.curGuideStep != Guide.GUIDE_STEP_205_MILK_MILL_CLICK_BUILDING
			&& Global.curGuideStep != Guide.GUIDE_STEP_505_FARM_CLICK_BUILDING && Global.curGuideStep != Guide.GUIDE_STEP_405_TRAIN_CLICK_BUILDING){
			return;
		}
		
		if(strName.Contains("BreadHouse")){
			curUnlockHouse = BreadHouse.instance;
			HandleClickBuilding(103, OpenDialogProduce);
		}else if(strName.Contains("BBQ")){
			curUnlockHouse = BBQ.instance;
			HandleClickBuilding(110,OpenDialogProduce);
		}else if(strName.Contains("MilkHouse")){
			curUnlockHouse = MilkHouse.instance;
			HandleClickBuilding(102,OpenDialogProduce);
		}else if(strName.Contains("FeedMill")){
			curUnlockHouse = FeedMill.instance;
			HandleClickBuilding(108,OpenDialogProduce);
		}else if(strName.Contains("FertilizerMill")){
			curUnlockHouse = FertilizerMill.instance;
			HandleClickBuilding(111, OpenDialogProduce);
		}else if(strName.Contains("WindHouse")){
			curUnlockHouse = WindMill.instance;
			HandleClickBuilding(109,OpenDialogProduce);
		}else if(strName.Contains("Textile")){
			curUnlockHouse = Textile.instance;
			HandleClickBuilding(112,OpenDialogProduce);
		}else if(strName.Contains("Storage")){
			// The level 2 storage gate is hard-coded here, and the same rule appears in
			// MainCapacity.
			if(Global.curLevel < 2){
				string str = "The Building is locked, unlock at level " + 2;
				DialogInfo.instance.openDialog(str);
			}else{
				MainContainer.instance.OpenDialog("DialogStorage");
				DialogStorage.instance.openDialog();
			}
		}else if(strName.Contains("BoardB")){
			// The boards use building info only for the unlock level; they are never bought.
			BuildingInfo bInfo = Info.getBuildingInfoById(115);
			if(Global.curLevel < bInfo.unlockLevel){
				string str = "The Building is locked, unlock at level "+bInfo.unlockLevel;
				DialogInfo.instance.openDialog(str);
			}else{
				Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_TRAIN_CLICK);
				MainContainer.instance.OpenDialog("MissionBig");
				MissionBig.instance.showBoard(Cons.MissionBigType.Train);
			}
		}else if(strName.Contains("BoardC")){
			BuildingInfo bInfo = Info.getBuildingInfoById(116);
			if(Global.curLevel < bInfo.unlockLevel){
				string str = "The Building is locked, unlock at level "+bInfo.unlockLevel;
				DialogInfo.instance.openDialog(str);
			}else{
				MainContainer.instance.OpenDialog("MissionBig");
				MissionBig.instance.showBoard(Cons.MissionBigType.Ship);
			}
		}else if(strName.Equals("CowshedHouseCube")){
			Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_CLICK);
			curUnlockRanchType = Cons.RanchType.Cow;
			HandleClickBuilding(104,OpenDialogRanch);
		}else if(strName.Contains("HenHouse")){
			curUnlockRanchType = Cons.RanchType.Hen;
			HandleClickBuilding(105,OpenDialogRanch);
		}else if(strName.Contains("SheepHouse")){
			curUnlockRanchType = Cons.RanchType.Sheep;
			HandleClickBuilding(107, OpenDialogRanch);
		}else if(strName.Contains("PigHouse")){
			curUnlockRanchType = Cons.RanchType.Pig;
			HandleClickBuilding(106, OpenDialogRanch);
		}else if(strName.Contains("ShopHouse")){
			BuildingInfo bInfo = Info.getBuildingInfoById(113);
			if(Global.curLevel < bInfo.unlockLevel){
				string str = "The Building is locked, unlock at level "+bInfo.unlockLevel;
				DialogInfo.instance.openDialog(str);
			}else{
				MainContainer.instance.OpenDialog("DailyShopPanel");
				DailyShopPanel.instance.showBoard();
			}
		}else if(strName.Contains("CubeBuy")){
			// The full object name is passed on, so FarmGroupZx can tell which plot was clicked.
			FarmGroupZx.instance.ClickCubeBuy(strName);
		}else{
			return;
		}
        SoundManager.instance.PlaySound("UI_button", false);
    }
}
