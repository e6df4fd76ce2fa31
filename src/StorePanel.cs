/*
 * Vehicle store panel. Start sorts Info's vehicle list into machines grouped by type, shown as
 * tabs, and parts grouped by the id of the machine they belong to. Tabs and arrow buttons move
 * typeIndex, choiceIndex and partIndex, which always index into those groups. chooseMachine and
 * choosePart set curStatusVehicle and curStatusPart and call chooseStatus to show one of buy,
 * equip or owned. Purchases take money1, set the id to 1 in Global.dicMachineOwn and are saved
 * through PrefHandle. Owned tools can be attached to owned tractors, and closing destroys the
 * panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StorePanel:MonoBehaviour
{
	const int intervalSelectionBg = 18;

	public static StorePanel instance;

	List<UISprite> lsTypeSelection;
	Dictionary<string,List<VehicleInfo>> dicTypeVehicle;
	Dictionary<int,List<VehicleInfo>> dicMachinePart;
	
	Transform trLeftButton;
	Transform trRightButton;
	Transform trPartLeft;
	Transform trPartRight;
	Transform trPartNameBg;
	Transform trHelp;
	Transform trPartHelp;

	/// <summary>
	/// Type names in the order they first appear in the vehicle list; index i names tab i.
	/// </summary>
	List<string> lsDicKeys;

	UILabel uiLabelMachineName;
	UILabel uiLabelPartName;

	UILabel labelMachineDesc;

	/// <summary>
	/// Index of the shown machine within the list for the current type.
	/// </summary>
	int choiceIndex;
	/// <summary>
	/// Index of the selected type tab, into both lsDicKeys and lsTypeSelection.
	/// </summary>
	int typeIndex;
	/// <summary>
	/// Index of the shown part within the current machine's part list.
	/// </summary>
	int partIndex;

	Transform trButtonLabel;
	Transform trButtonMachine;
	Transform trButtonPart;
	UILabel uiButtonLabel;
	UILabel uiButtonMachineLabel;

	/// <summary>
	/// Machine currently shown; help and buying use it.
	/// </summary>
	VehicleInfo curStatusVehicle;
	/// <summary>
	/// Part currently shown, or null when the machine has no parts or is not owned. OnBuyMachine
	/// buys this part when it is set, and the machine otherwise.
	/// </summary>
	VehicleInfo curStatusPart;
	Transform trSpriteClose;

	Transform trToolsEquipGroup;
	Transform[] trBtnAttached; 
	UISprite[] spriteBtnAttachedBg;
	Transform[] trBtnAttachedYes;
	/// <summary>
	/// Tractor ids in the same order as the blue, green and red attach buttons.
	/// </summary>
	int[] tractorId = new int[]{101,102,103}; 

	void Awake ()
	{
		instance = this;
		lsTypeSelection = new List<UISprite>();
		// Five type tabs exist, and Start indexes them by type, so the vehicle list must hold at
		// most five types.
		for(int i=0;i<5;i++){
			Transform trCur = transform.Find("SpriteSelectionBg/SpriteStoreTypeBg"+(i+1));

			lsTypeSelection.Add(trCur.GetComponent<UISprite>());
		}

		trLeftButton = transform.Find("SpriteLeftButton");
		trRightButton = transform.Find("SpriteRightButton");
		// Both arrows share a handler that tells them apart by comparing the clicked transform
		// with trLeftButton.
		UIEventListener.Get(trLeftButton.gameObject).onClick = OnMachineArrowClick;
		UIEventListener.Get(trRightButton.gameObject).onClick = OnMachineArrowClick;

		uiLabelMachineName = transform.Find("SpriteDescBg/LabelMachineName").GetComponent<UILabel>();
		labelMachineDesc = transform.Find("SpriteDescBg/LabelDesc").GetComponent<UILabel>();

		trPartNameBg = transform.Find ("LabelPartName");
		uiLabelPartName = trPartNameBg.GetComponent<UILabel>();
		trPartLeft = trPartNameBg.Find("SpritePartLeftButton");
		trPartRight = trPartNameBg.Find("SpritePartRightButton");
		UIEventListener.Get(trPartLeft.gameObject).onClick = OnPartArrowClick;
		UIEventListener.Get(trPartRight.gameObject).onClick = OnPartArrowClick;

		trButtonLabel = transform.Find("SpriteDescBg/SpriteButton/Label");
		trButtonMachine = transform.Find("SpriteDescBg/SpriteButton/MachineButton");
		trButtonPart = transform.Find("SpriteDescBg/SpriteButton/PartButton");

		uiButtonLabel = trButtonLabel.GetComponent<UILabel>();
		uiButtonMachineLabel = trButtonMachine.Find("LabelButton").GetComponent<UILabel>();

		UIEventListener.Get(trButtonMachine.gameObject,Guide.GUIDE_STEP_13_BUY_SEEDER).onClick = OnBuyMachine;
		UIEventListener.Get (trButtonPart.gameObject).onClick = OnEquipPart;

		dicTypeVehicle = new Dictionary<string, List<VehicleInfo>> ();
		
		lsDicKeys = new List<string>();

		dicMachinePart = new Dictionary<int, List<VehicleInfo>>();

		trSpriteClose = transform.Find ("Background/SpriteClose");
		UIEventListener.Get (trSpriteClose.gameObject,Guide.GUIDE_STEP_16_QUIT_STORE).onClick = closeBoard;

		trToolsEquipGroup = transform.Find ("ToolsEquipGroup");
		trBtnAttached = new Transform[3];
		trBtnAttached[0] = trToolsEquipGroup.Find("BtnTractorBlue");
		trBtnAttached[1] = trToolsEquipGroup.Find("BtnTractorGreen");
		trBtnAttached[2] = trToolsEquipGroup.Find("BtnTractorRed");

		spriteBtnAttachedBg = new UISprite[3];
		trBtnAttachedYes = new Transform[3];
		for(int i=0;i<3;i++){
			spriteBtnAttachedBg[i] = trBtnAttached[i].Find("SpriteBg").GetComponent<UISprite>();
			trBtnAttachedYes[i] = trBtnAttached[i].Find("SpriteYes");
		}
		UIEventListener.Get(trBtnAttached[0].gameObject).onClick = OnEquipTools;
		UIEventListener.Get (trBtnAttached [1].gameObject,Guide.GUIDE_STEP_15_LOAD_SEEDER).onClick = OnEquipTools;
		UIEventListener.Get (trBtnAttached [2].gameObject).onClick = OnEquipTools;

		trHelp = transform.Find ("SpriteDescBg/SpriteHelp");
		UIEventListener.Get (trHelp.gameObject).onClick = OnHelp;

		trPartHelp = transform.Find ("LabelPartName/SpriteHelp");
		UIEventListener.Get (trPartHelp.gameObject).onClick = OnPartHelp;
	}

	void Start ()
	{
		// Vehicles with an empty type are parts, grouped under parentId; all others are machines,
		// grouped under their type.
		List<VehicleInfo> lsVehicle = Info.getVehicleList ();
		for(int i=0;i<lsVehicle.Count;i++){
			VehicleInfo vehicleInfo = lsVehicle[i];
			if(vehicleInfo.type.Equals(string.Empty)){
				List<VehicleInfo> list;
				if(!dicMachinePart.ContainsKey(vehicleInfo.parentId)){
					list = new List<VehicleInfo>();
					dicMachinePart.Add(vehicleInfo.parentId,list);
				}else{
					list = dicMachinePart[vehicleInfo.parentId];
				}
				list.Add(vehicleInfo);
			}else{
				List<VehicleInfo> lsVehicleInfo;
				if(!dicTypeVehicle.ContainsKey(vehicleInfo.type)){
					lsVehicleInfo = new List<VehicleInfo>();
					dicTypeVehicle.Add(vehicleInfo.type,lsVehicleInfo);
					lsDicKeys.Add(vehicleInfo.type);
				}else{
					lsVehicleInfo = dicTypeVehicle[vehicleInfo.type];
				}
				lsVehicleInfo.Add(vehicleInfo);
			}

		}

		// Only tabs that have a type get a label and a click listener; tab 2 also carries the
		// tutorial step for choosing the seeder.
		for(int i=0;i<lsDicKeys.Count;i++){
			Transform tr = lsTypeSelection[i].transform;
			if(i==2){
				UIEventListener.Get(tr.gameObject,Guide.GUIDE_STEP_12_CHOOSE_SEEDER).onClick = ClickType;
			}else{
				UIEventListener.Get(tr.gameObject).onClick = ClickType;
			}

			Transform trLabelTitle = tr.Find("Label");
			UILabel uiLabelTitle = trLabelTitle.GetComponent<UILabel>();
			uiLabelTitle.text = lsDicKeys[i];
		}

		// Opens on the first tab, which needs at least one machine type with at least one machine.
		initTypeSelection (lsTypeSelection[0].transform);




	}

	void Update ()
	{

	}

	/// <summary>
	/// Highlights the matching tab, darkens the rest, resets choiceIndex to 0 and shows the first
	/// machine of the type.
	/// </summary>
	void initTypeSelection(Transform tr){

		for(int i=0;i<lsTypeSelection.Count;i++){

			if(lsTypeSelection[i].transform == tr){
				typeIndex = i;
				choiceIndex = 0;
				lsTypeSelection[i].spriteName = "UI_mostly_connect";
				List<VehicleInfo> lsVehicleInfo = dicTypeVehicle[lsDicKeys[i]];
				chooseMachine(lsVehicleInfo[0]);

				if(i==2)
					Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_STORE_CHOOSE_SEEDER);
			}else{
				lsTypeSelection[i].spriteName = "UI_mostly_connect_dark";
			}
		}
	}

	void ClickType(GameObject go){

		initTypeSelection(go.transform);
	}

	void OnMachineArrowClick(GameObject go){
		
		List<VehicleInfo> lsVehicleInfo = dicTypeVehicle[lsDicKeys[typeIndex]];

		// Wraps around: with 3 machines, left from 0 sets 3 and then 2, and right from 2 sets -1
		// and then 0.
		if(go.transform == trLeftButton){
			if(choiceIndex == 0){
				choiceIndex = lsVehicleInfo.Count;
			}
			choiceIndex--;
		}else{
			if(choiceIndex == (lsVehicleInfo.Count -1)){
				choiceIndex = -1;
			}
			choiceIndex ++;
		}
		
		chooseMachine(lsVehicleInfo[choiceIndex]);
	}



	/// <summary>
	/// Reachable only while the part row is visible, which chooseMachine allows only when the
	/// current machine has parts and is owned.
	/// </summary>
	void OnPartArrowClick(GameObject go){

		List<VehicleInfo> lsVehicleInfo = dicTypeVehicle[lsDicKeys[typeIndex]];

		List<VehicleInfo> lsVehiclePart = dicMachinePart[lsVehicleInfo[choiceIndex].id];

		if(go.transform == trPartLeft){
			if(partIndex == 0){
				partIndex = lsVehiclePart.Count;
			}
			partIndex --;
		}else{
			// Wraps the same way as the machine arrows, within the current machine's part list.
			if(partIndex == lsVehiclePart.Count - 1){
				partIndex = -1;
			}
			partIndex ++;
		}

		choosePart(lsVehiclePart[partIndex]);
	}




	void OnBuyMachine(GameObject go){

		// The tutorial is notified for vehicle 122 before the money check, so it is notified even
		// if the purchase fails.
		if (curStatusVehicle.id == 122) {
			Guide.instance.SendGuideNotification (Guide.GUIDE_NOTIFICATION_STORE_BUY_SEEDER);
		}

		if (curStatusPart != null) {
			if (curStatusPart.price <= Global.money1) {
				Global.AddMoney1(-curStatusPart.price);
				
				Global.dicMachineOwn[curStatusPart.id] = 1;

				// Showing the part again turns the buy button into the equip button.
				choosePart(curStatusPart);

				PrefHandle.WriteVehicles();
				UnityInterface.logEvent ("Game","Vehicle","VID_"+curStatusPart.id);
			}else{
				DialogInfo.instance.openDialog("Not enough cash.");
				Global.NotEnoughMoney(Cons.PayType.MONEY1);
			}
		} else {

			if(curStatusVehicle.price<=Global.money1){
				Global.AddMoney1(-curStatusVehicle.price);

				Global.dicMachineOwn[curStatusVehicle.id] = 1;
				if(curStatusVehicle.cls==1){
					// Buying machine 104, 108 or 112 also grants the part with the next id and
					// equips it; buying 108, for example, owns 109 and records 109 as equipped on
					// 108.
					if(curStatusVehicle.id==112 || curStatusVehicle.id == 108 || curStatusVehicle.id == 104){
						Global.dicMachineOwn[curStatusVehicle.id+1] = 1;
						Global.dicHarvesterPartEquip[curStatusVehicle.id] = curStatusVehicle.id+1;
						PrefHandle.WriteEquips();
					}
					// Class 1 machines are also spawned in the world as soon as they are bought.
					Machines.instance.initMachine(curStatusVehicle.id,true);
					chooseMachine(curStatusVehicle);
				}else{
					chooseMachine(curStatusVehicle);
				}

				PrefHandle.WriteVehicles();
				UnityInterface.logEvent ("Game","Vehicle","VID_"+curStatusVehicle.id);
			}else{
				DialogInfo.instance.openDialog("Not enough cash.");
				Global.NotEnoughMoney(Cons.PayType.MONEY1);
			}
		}
	}

	void OnEquipPart(GameObject go){
		// Only an owned part can be equipped. The part is recorded under its parent machine, and
		// that machine is cast to BaseHarvester to change its front head.
		if(Global.dicMachineOwn[curStatusPart.id] == 1){
			Global.dicHarvesterPartEquip[curStatusPart.parentId] = curStatusPart.id;
			choosePart(curStatusPart);
			BaseHarvester harvester = (BaseHarvester)Machines.instance.getMachineById(curStatusPart.parentId);
			harvester.setFrontHeadLevel(curStatusPart.id);
			PrefHandle.WriteEquips();
		}
	}

	/// <summary>
	/// Resets partIndex on every machine change so the part arrows start from the first part.
	/// </summary>
	void chooseMachine(VehicleInfo info){
		curStatusVehicle = info;
		uiLabelMachineName.text = info.name;
		labelMachineDesc.text = info.info;
		WareHouse.instance.ShowMachine (info.id);
		if(dicMachinePart.ContainsKey (info.id)){
			partIndex = 0;
			List<VehicleInfo> lsVehicleInfo = dicMachinePart[info.id];
			// An unowned machine with parts previews its first part but keeps curStatusPart null
			// and shows the machine's own buy status.
			if(Global.dicMachineOwn[info.id]==0){
				trPartNameBg.gameObject.SetActiveRecursively(false);
				choosePartUnavailable(lsVehicleInfo[0]);
				chooseStatus(info);
			}else{
				trPartNameBg.gameObject.SetActiveRecursively(true);
				choosePart(lsVehicleInfo[0]);
			}
		}else{
			trPartNameBg.gameObject.SetActiveRecursively(false);
			chooseStatus(info);
			curStatusPart = null;
		}
	}

	/// <summary>
	/// Hides every status control first, then shows one control by cls. Classes 1 and 3 are
	/// machines, class 2 is parts, and any other class leaves all hidden.
	/// </summary>
	void chooseStatus(VehicleInfo info){

		trButtonLabel.gameObject.SetActiveRecursively (false);
		trButtonMachine.gameObject.SetActiveRecursively (false);
		trButtonPart.gameObject.SetActiveRecursively (false);

		trToolsEquipGroup.gameObject.SetActiveRecursively (false);
		switch(info.cls){
		case 1:
		case 3:
			if(Global.dicMachineOwn[info.id]==1){
				trButtonLabel.gameObject.SetActiveRecursively (true);
				uiButtonLabel.text = "Owned";
				// Only an owned class 3 tool shows the tractor attach buttons.
				if(info.cls==3)
				{
					trToolsEquipGroup.gameObject.SetActiveRecursively (true);
					RefreshButtonAttached(info);
				}
			}else{
				trButtonMachine.gameObject.SetActiveRecursively (true);
				uiButtonMachineLabel.text = info.price.ToString();
			}
			break;
		case 2:
			if(Global.dicMachineOwn[info.id]==1){
				// An owned part shows "Equiped" when it is the one recorded for its parent, and
				// otherwise shows the equip button.
				if(Global.dicHarvesterPartEquip[info.parentId] == info.id){
					trButtonLabel.gameObject.SetActiveRecursively (true);
					uiButtonLabel.text = "Equiped";
				}else{
					trButtonPart.gameObject.SetActiveRecursively (true);
				}
			}else{
				trButtonMachine.gameObject.SetActiveRecursively (true);
				uiButtonMachineLabel.text = info.price.ToString();
			}
			break;
		}
	}

	void RefreshButtonAttached(VehicleInfo info){
		// Stays -1 when the tool is not active, so no tractor button is marked as carrying it.
		int machineID = -1;
		if (Tools.instance.isToolActive (info.id)) {
			BaseTool bt = Tools.instance.getToolById (info.id);
			BaseMachine bm = bt.getTractor ();
			machineID = bm.machineID;
		}
		for (int i = 0; i<3; i++) {
			// Unowned tractors get no button; the tractor that carries this tool gets a green tint
			// and the check mark.
			if (Global.dicMachineOwn[tractorId[i]]==1) {
				trBtnAttached[i].gameObject.SetActiveRecursively(true);
				if (tractorId[i] == machineID) {
					spriteBtnAttachedBg[i].color = new Color(0.6f,0.88f,0.27f,0.6f);
					trBtnAttachedYes[i].gameObject.active = true;
				}else{
					spriteBtnAttachedBg[i].color = new Color(1f,1f,1f,0.6f);
					trBtnAttachedYes[i].gameObject.active = false;
				}
			}else{
				trBtnAttached[i].gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Shows the part model without selecting it, so the buy button still buys the machine.
	/// </summary>
	void choosePartUnavailable(VehicleInfo info){
		curStatusPart = null;
		WareHouse.instance.ShowPart (info.id);
	}

	void choosePart(VehicleInfo info){
		curStatusPart = info;
		
		WareHouse.instance.ShowPart (info.id);
		uiLabelPartName.text = info.name;
		chooseStatus (info);
	}

	void OnEquipTools(GameObject go){
		List<VehicleInfo> lsVehicleInfo = dicTypeVehicle[lsDicKeys[typeIndex]];
		VehicleInfo info = lsVehicleInfo [choiceIndex];
		for(int i=0;i<3;i++){
			if(go == trBtnAttached[i].gameObject){
				if (Global.dicMachineOwn[tractorId[i]]==1) {
					BaseMachine bm = Machines.instance.getMachineById(tractorId[i]);
					BaseTool bt = bm.GetTool();
					
					// Toggles: a tractor with no tool or another tool loads this one, while a
					// tractor already carrying it unloads it.
					if (bt == null || bt.toolID != info.id) {
						Tools.instance.LoadTool (info.id, tractorId [i],false);
					} else {
						bm.unloadAndDestroyDevice();
					}

					RefreshButtonAttached(info);

					// Index 1 is the green tractor, which the tutorial uses to load the seeder.
					if(i==1)
						Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_STORE_LOAD_SEEDER);
				}
				break;
			}
		}
	}

	void OnHelp(GameObject go){
		MainContainer.instance.OpenDialog ("PanelHelp");
		HelpPanel.instance.OpenDialog (curStatusVehicle.name,curStatusVehicle.help);
	}

	void OnPartHelp(GameObject go){
		MainContainer.instance.OpenDialog ("PanelHelp");
		HelpPanel.instance.OpenDialog (curStatusPart.name,curStatusPart.help);
	}

	/// <summary>
	/// Shows the panel by moving it to its parent's origin.
	/// </summary>
	public void showBoard(){
		transform.localPosition = Vector3.zero;
	}

	void closeBoard(GameObject go){
		
		CloseDialog();
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the warehouse close and asset unload that
	/// follow still run.
	/// </summary>
	public void CloseDialog(){
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_STORE_QUIT);
		Global.exitHideMode ();
		GameObject.Destroy (this.gameObject);
		WareHouse.instance.Close ();
		Resources.UnloadUnusedAssets ();
	}
}
