/*
 * Drives the top HUD bar. Awake finds the bar's child widgets by hierarchy path, caches their
 * labels, sprites and tweens, and wires the four buttons through UIEventListener, passing guide
 * step ids to it. Start draws the level and experience display once. After that, Update polls
 * Global.xp every frame. When it changes, the display is redrawn and the current-exp label pulses
 * with its scale tween for a fixed time. Each button click opens a panel or dialog, and the store,
 * map and mission clicks also send a notification to Guide.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeadBar : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake, so other code can reach the bar only after this object has woken; if a second
	/// bar wakes, it replaces the first.
	/// </summary>
	public static HeadBar instance;
	
	private Transform trStoreSet;
	private Transform trCoin;
	private Transform trGold;
	private Transform trExp;
	private Transform trBtnStore;
	private Transform trBtnSet;
	private Transform trBtnMap;
	private Transform trBtnMission;
	
	private Transform trLabelExpCur;
	private Transform trLabelExpTotal;
	private Transform trLabelLevel;
	private Transform trExpProgress;
	
	private TweenAlpha MapTa;
	
	private UILabel labelCoin;
	private UILabel labelGold;
	private UILabel labelLevel;
	private UILabel labelExpCur;
	private UILabel labelExpTotal;
	private UISprite spriteExpProgress;
	private UISprite spriteMap;
	private int showCoinNum = 0;
	private int showGoldNum = 0;
	/// <summary>
	/// The last Global.xp value that was drawn; checkCoinExp treats any difference from it as an
	/// experience change.
	/// </summary>
	private int showExpNum = 0;
	private TweenScale tweenExp;
	/// <summary>
	/// Seconds left in the exp-label pulse; a value of zero or below means no pulse is running.
	/// </summary>
	private float timeExpChange = 0f;
	
	void Awake(){
		instance = this;
		// Every later Find goes through these names, so renaming a child in the prefab makes
		// Transform.Find return null and Awake then throws.
		trStoreSet = transform.Find("StoreSetBg");
		trBtnStore = trStoreSet.Find("BtnStore");
		trBtnSet = trStoreSet.Find("BtnSet");
		trBtnMap = trStoreSet.Find("BtnMap");
		trBtnMission = trStoreSet.Find("BtnMission");
		MapTa = trBtnMap.GetComponent<TweenAlpha>();
		// The map button only blinks after ShowNews(true).
		MapTa.enabled = false;
		spriteMap = trBtnMap.GetComponent<UISprite>();
		
		
		trCoin = transform.Find("SpriteCoin");
		trGold = transform.Find("SpriteGold");
		trExp = transform.Find("SpriteExp");
		trLabelLevel = transform.Find("SpriteExp/LabelLevel");
		trLabelExpCur = transform.Find("SpriteExp/LabelExpCur");
		trLabelExpTotal = transform.Find("SpriteExp/LabelExpTotal");
		tweenExp = trLabelExpCur.GetComponent<TweenScale>();
		// The pulse stays off until checkCoinExp sees an experience change.
		tweenExp.enabled = false;
		labelLevel = trLabelLevel.GetComponent<UILabel>();
		
		labelExpCur = trLabelExpCur.GetComponent<UILabel>();
		labelExpTotal = trLabelExpTotal.GetComponent<UILabel>();
		trExpProgress = transform.Find("SpriteExp/ExpProgress");
		spriteExpProgress = trExpProgress.GetComponent<UISprite>();	
		
		UIEventListener.Get(trBtnStore.gameObject, Guide.GUIDE_STEP_11_STORE).onClick = storeClick;
		UIEventListener.Get(trBtnSet.gameObject).onClick = setClick;
		List<int> lsStep = new List<int>();
		lsStep.Add(Guide.GUIDE_STEP_102_CATTLE_RANCH_MAP);
		lsStep.Add(Guide.GUIDE_STEP_202_MILK_MILL_MAP);
		lsStep.Add(Guide.GUIDE_STEP_502_FARM_MAP);
		lsStep.Add(Guide.GUIDE_STEP_402_TRAIN_MAP);
		// The map button takes a list because several guide steps point at the same button.
		UIEventListener.Get(trBtnMap.gameObject, lsStep).onClick = mapClick;
		UIEventListener.Get(trBtnMission.gameObject, Guide.GUIDE_STEP_52_MISSION).onClick = missionClick;
		
	}
	
	
	
	// Use this for initialization
	void Start () {
		// Besides drawing, this sets showExpNum to the current xp, so the first Update does not
		// count the starting value as a change and pulse.
		refreshExp();
	}
	
	// Update is called once per frame
	void Update () {
		checkCoinExp();
	}
	
	private void storeClick(GameObject go){
		// The warehouse prefab is loaded and parented under HouseFunc before the camera mode
		// switches and StorePanel opens, so the store view has its building in place.
		Object objWarehouse = Resources.Load("Buildings/Warehouse", typeof(GameObject));
		GameObject goWarehouse = Instantiate(objWarehouse) as GameObject;
		goWarehouse.transform.parent = HouseFunc.instance.transform;
		Global.enterHideMode(Cons.CameraMode.WareHouse);
		MainContainer.instance.OpenDialog("StorePanel");
		StorePanel.instance.showBoard();
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_STORE);
	}
	private void setClick(GameObject go){
		Global.QuitGameDialog();
	}
	private void mapClick(GameObject go){
		SmallPic.instance.pullOut();
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_MAP);
	}
	private void missionClick(GameObject go){
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_MISSION_CLICK);
		MainContainer.instance.OpenDialog("MissionBoard");
		MissionBoard.instance.showBoard();
	}
	
	/// <summary>
	/// Shows experience earned within the current level; the table's exp value acts as the
	/// cumulative threshold for each level. Example: previous level exp 100, this level exp 250, xp
	/// 180 gives current 80, total 150 and a bar of about 0.53.
	/// </summary>
	public void refreshExp(){
		ExpInfo expInfo = Info.getExpInfoByExp(Global.xp);
		labelLevel.text = expInfo.level.ToString();
		long currentLevelExp;
		long levelTotalExp;
		// Level 1 has no previous entry, so raw xp and the level's own exp are used as they are.
		if(expInfo.level == 1){
			currentLevelExp = Global.xp;
			levelTotalExp = expInfo.exp;
		}else{
			ExpInfo preLevelInfo = Info.getExpInfoByLevel(expInfo.level - 1);
			currentLevelExp = Global.xp - preLevelInfo.exp;
			levelTotalExp = expInfo.exp - preLevelInfo.exp;
			// Clamped so the label and bar never exceed the level total, even when xp is past this
			// level's threshold.
			if(currentLevelExp > levelTotalExp){
				currentLevelExp = levelTotalExp;
			}
		}
		showExpNum = Global.xp;
		labelExpCur.text = currentLevelExp.ToString();
		labelExpTotal.text = levelTotalExp.ToString();
		// Only the x extent of drawRegion is scaled, which fills the bar from the left.
		spriteExpProgress.drawRegion = new Vector4(0, 0, 1.0f * currentLevelExp / levelTotalExp, 1f);
	}
	
	private void checkCoinExp(){
		if(showExpNum != Global.xp){
			showExpNum = Global.xp;
			refreshExp();
			// The pulse lasts six tween cycles; for example, a 0.5 s tween duration gives 3
			// seconds.
			timeExpChange = tweenExp.duration * 6f;
			tweenExp.enabled = true;
		}
		if(timeExpChange > 0f){
			timeExpChange -= Time.deltaTime;
			if(timeExpChange <= 0f){
				// Disabling the tween leaves the label at whatever scale it had mid-cycle, so the
				// scale is reset to one first.
				trLabelExpCur.localScale = Vector3.one;
				tweenExp.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Turning blinking off also restores full alpha, because the tween would otherwise leave the
	/// sprite partly faded.
	/// </summary>
	public void ShowNews(bool b){
		MapTa.enabled = b;
		if(!b){
			spriteMap.alpha = 1f;
		}
	}
}
