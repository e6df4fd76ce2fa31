/*
 * Opens a ranch dialog for one of four animal types. openDialog scales the panel in, then
 * InitDialog loads that type's model and picks the building id whose name becomes the title; the
 * mission panel and model are shown after that. The help button reads the same building id. On
 * close, BeforeClose hides the model and mission, and AfterClose clears the static instance and
 * hides the model background that myawake showed.
 */
using UnityEngine;

public class DialogRanch : BaseDialog {

	public static DialogRanch instance;

	private Transform trClose;
	private Transform trHelp;
	private MissionRanch mission;

	private Cons.RanchType curType;
	
	private UIRanch ranchModel;
	
	private UILabel labelTitle;
	private int curBuildingId;

	protected override void myawake()
	{
		base.myawake ();
		instance = this;
		isAfterShow = true;
		trClose = transform.Find("Background/SpriteClose");
		mission = transform.Find("PanelMission").GetComponent<MissionRanch>();
		UIEventListener.Get(trClose.gameObject,Guide.GUIDE_STEP_117_CATTLE_RANCH_CLOSE).onClick = clickHandle;
		trHelp = transform.Find("Background/SpriteHelp");
		UIEventListener.Get(trHelp.gameObject).onClick = clickHelp;
		
		labelTitle = transform.Find("Background/LabelTitle").GetComponent<UILabel>();
		UIModelShow.instance.ShowBg();
	}
	
	private void InitDialog(Cons.RanchType type)
	{
		curType = type;
		
		ranchModel = UIModelShow.instance.LoadModel(type);

		// Each type maps to a fixed building id (Cow 104, Hen 105, Pig 106, Sheep 107), used for
		// the title here and for the help text in clickHelp. Only Cow sends a guide notification.
		switch(type)
		{
		case Cons.RanchType.Cow:
			curBuildingId = 104;
			labelTitle.text = Info.getBuildingInfoById(104).name;
			Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_OPEN);
			break;
		case Cons.RanchType.Hen:
			curBuildingId = 105;
			labelTitle.text = Info.getBuildingInfoById(105).name;
			break;
		case Cons.RanchType.Pig:
			curBuildingId = 106;
			labelTitle.text = Info.getBuildingInfoById(106).name;
			break;
		case Cons.RanchType.Sheep:
			curBuildingId = 107;
			labelTitle.text = Info.getBuildingInfoById(107).name;
			break;
		}
	}

	private void clickHandle(GameObject go)
	{
		closeScale();
	}
	
	private void clickHelp(GameObject go)
	{
		BuildingInfo info = Info.getBuildingInfoById(curBuildingId);
		
		MainContainer.instance.OpenDialog("PanelHelp");
		HelpPanel.instance.OpenDialog(info.name,info.desc);
	}
	
	public void openDialog(Cons.RanchType type)
	{
		openScale();
		// InitDialog must run before the next two calls, because it sets curType and ranchModel,
		// which they read.
		InitDialog(type);
		mission.ShowMission(curType);
		ranchModel.show();
	}
	
	protected override void AfterClose()
	{
		mission.CloseMission();
		instance = null;
		UIModelShow.instance.HideBg();
	}

	/// <summary>
	/// Runs before AfterClose, so the model and mission are hidden before the mission is closed and
	/// the background is hidden.
	/// </summary>
	protected override void BeforeClose()
	{
		ranchModel.hide();
		mission.HideMission();
	}
}
