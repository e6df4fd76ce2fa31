/*
 * Mission board dialog with six mission notes on the left and a detail panel on the right. Opening
 * it fills each visible note from BoardA's missions. Picking a note highlights it, shows the
 * mission in BoardRight, and enables the gain button only when that mission reports complete.
 * Deleting or collecting the selected mission updates it, clears the selection and saves BoardA to
 * JSON. The static instance is set in myawake, so other code can reach the board only after it has
 * awoken.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionBoard:BaseDialog
{
	public static MissionBoard instance;

	Transform trBoardRight;
	Transform trBtnClose;
	Transform trBtnDelete;
	Transform trBtnGain;
	Transform trBtnGainOk;
	Transform trNPC;

	UISprite spBtnGain;
	UISprite spBtnGainOk;

	List<Transform> lsTrNote;
	public List<MissionANote> lsMissionANote;

	BoardRight boardRight;

	MissionA curMissionA;

	public MissionBoard ()
	{
	}

	/// <summary>
	/// Sets the static instance before initItem, so the notes wired in initItem belong to the board
	/// that instance points to.
	/// </summary>
	protected override void myawake ()
	{
		base.myawake ();
		instance = this;
		initItem(); 
	}

	/// <summary>
	/// Looks up the six notes MissionNote/Note1..Note6 and tells each its index, so note i shows
	/// mission i of BoardA. The NPC sprite starts hidden, and the gain and close buttons are tagged
	/// with tutorial guide steps.
	/// </summary>
	void initItem(){
		lsTrNote = new List<Transform>();
		for(int i=0;i<6;i++){
			lsTrNote.Add(transform.Find ("MissionNote/Note"+(i+1)));
		}

		trBoardRight = transform.Find ("BoardRight");
		trBtnClose = transform.Find ("Background/SpriteClose");

		trBtnDelete = transform.Find ("BtnDelete");
		trBtnGain = transform.Find("BtnGet");
		trBtnGainOk = trBtnGain.Find ("SpriteIcon");
		spBtnGain = trBtnGain.GetComponent<UISprite>();
		spBtnGainOk = trBtnGainOk.GetComponent<UISprite>();

		trNPC = transform.Find ("SpriteNPC");
		trNPC.gameObject.SetActiveRecursively(false);
		UIEventListener.Getf (trNPC.Find("Widget").gameObject).onClick = OnNPCClick;

		UIEventListener.Get (trBtnDelete.gameObject).onClick = clickDel;
		UIEventListener.Get (trBtnGain.gameObject,Guide.GUIDE_STEP_54_MISSION_ACCEPT).onClick = OnGainClick;
		UIEventListener.Get( trBtnClose.gameObject,Guide.GUIDE_STEP_56_MISSION_CLOSE).onClick = clickClose;
		boardRight = trBoardRight.GetComponent<BoardRight> ();
		lsMissionANote = new List<MissionANote>();

		for(int i=0;i<lsTrNote.Count;i++){

			MissionANote missionANote = lsTrNote[i].GetComponent<MissionANote>();

			lsMissionANote.Add(missionANote);

			missionANote.setBoard(this,i);
		}
	}

	/// <summary>
	/// Rebuilds the notes each time the board opens and clears the right panel, so no mission stays
	/// selected between openings.
	/// </summary>
	public void showBoard(){
		openScale();
		boardRight.Clear();
		for(int i=0;i<lsTrNote.Count;i++){
			// Below level 5 only the first note is shown; notes 1 to 5 are hidden and not filled.
			if(i>0 && Global.curLevel<5){
				lsMissionANote[i].gameObject.SetActiveRecursively(false);
				continue;
			}
			lsMissionANote[i].gameObject.SetActiveRecursively(true);
			lsMissionANote[i].setMissionA(BoardA.instance.getMissionA(i));
			lsMissionANote[i].Sync();
			lsMissionANote[i].ChangeBg(false);
		}
		SoundManager.instance.PlaySound ("Order_Lists_active");
	}

	public void closeBoard(){
		closeScale();
	}

	/// <summary>
	/// Called from a note when it is picked; only that note gets the highlighted background.
	/// </summary>
	public void SetMissionA(MissionANote m){

		curMissionA = m.getMissionA();
		boardRight.setMissionA(curMissionA);
		for(int i=0;i<lsMissionANote.Count;i++){
			if(lsMissionANote[i]==m){
				m.ChangeBg(true);
			}else{
				lsMissionANote[i].ChangeBg(false);
			}
		}


		// An incomplete mission grays the gain button and turns off its collider, so the click
		// never reaches OnGainClick.
		if(curMissionA.CheckComplete()){
			trBtnGain.collider.enabled = true;
			spBtnGain.color = Color.white;
			spBtnGainOk.color = Color.white;
		}else{
			trBtnGain.collider.enabled = false;
			spBtnGain.color = Color.gray;
			spBtnGainOk.color = Color.gray;
			
		}
		
	}

	void clickClose(GameObject go){
		closeBoard();
	}

	void clickDel(GameObject go){
		// Does nothing when no mission is selected; otherwise the mission is set back to
		// refreshing and the change is saved.
		if(curMissionA!=null){
			curMissionA.setRefreshing();
			boardRight.Clear();
			curMissionA = null;
			BoardA.instance.WriteJson();
			SoundManager.instance.PlaySound ("UI_order_del");
		}
	}

	void OnGainClick(GameObject go){

		if(curMissionA!=null){
			// Completeness is checked again here because the mission's state can change while it
			// stays selected.
			if(curMissionA.CheckComplete()){
				// The reward is collected before the mission is marked delivered, then the board
				// is saved and the tutorial is told the mission was accepted.
				curMissionA.GainMission();
				curMissionA.setDeliver();
				boardRight.Clear();
				curMissionA = null;
				BoardA.instance.WriteJson();
				Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_MISSION_ACCEPT);
				SoundManager.instance.PlaySound ("UI_order_done");
			}
		}
	}

	/// <summary>
	/// Hides the NPC again and lets the tutorial move to its next step.
	/// </summary>
	void OnNPCClick(GameObject go){
		trNPC.gameObject.SetActiveRecursively(false);
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_MISSION_SHOW_WOMAN);
	}

	/// <summary>
	/// Shows the NPC sprite; clicking it runs OnNPCClick.
	/// </summary>
	public void ShowWoman(int money,int exp){
		if(instance!=null)
			trNPC.gameObject.SetActiveRecursively(true);
	}

	protected override void AfterClose ()
	{
	}

	protected override void BeforeClose ()
	{
	}
}
