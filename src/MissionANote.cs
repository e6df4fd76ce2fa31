/*
 * A note on the order board tied to one MissionA. Sync switches the note between a refresh view,
 * which is a countdown clock or an animated truck, and a ready view with gold and experience
 * rewards plus a completed mark. While isSyncing is set, Update redraws the countdown only when
 * its value changes and flips the truck sprite every 0.2 seconds. setMissionA links note and
 * mission both ways, and setBoard must run before the note is clicked.
 */
using UnityEngine;

public class MissionANote : MonoBehaviour
{
	
	private Transform Clock;
	private Transform Note;
	private Transform trTruck;
	public Transform ClockNum;
	public Transform GoldNum;
	public Transform ExpNum;
	public Transform CompleteSigh;
	private MissionA missionA;
	
	private UILabel clockLabel;
	private UILabel goldLabel;
	private UILabel expLabel;
	private UILabel nameLabel;
	private UISprite noteSprite;
	private UISprite spriteTruck;
	
	private int lastRefreshTime;
	private MissionBoard board;
	
	private bool isSyncing;
	
	private int curIndex;
	
	private float truckTime;
	private float truckIndex;
	private void Awake()
	{
		Clock = transform.Find ("Clock");
		Note = transform.Find ("Note");
		CompleteSigh = transform.Find ("Complete");
		trTruck = transform.Find("Truck");
		spriteTruck = trTruck.GetComponent<UISprite>();
		
		clockLabel = ClockNum.GetComponent<UILabel>();
		goldLabel = GoldNum.GetComponent<UILabel>();
		expLabel = ExpNum.GetComponent<UILabel>();
		nameLabel = Note.Find("Name").GetComponent<UILabel>();
		noteSprite = this.transform.GetComponent<UISprite>();
		
		// -1 is the "nothing drawn yet" value, so the first countdown value read afterwards is
		// drawn.
		lastRefreshTime = -1;
		isSyncing = false;
	}

	private void Update()
	{
		
		if (isSyncing && missionA != null && missionA.isRefreshing())
		{
			if (missionA.isRefreshType())
			{
				int leftTime = missionA.getRefreshLeftTime();
				if (leftTime != lastRefreshTime)
				{
					clockLabel.text = Mh.formatTime(leftTime);
					lastRefreshTime = leftTime;
				}
			}else
			{
				// Frame time accumulates; each time it passes 0.2 s the truck alternates between
				// its two sprites, about five swaps per second.
				truckTime += Time.deltaTime;
				if(truckTime>0.2f)
				{
					truckTime = 0;
					ChangeTruck();
				}
			}
		}
	}
	
	public void setBoard(MissionBoard br, int index)
	{
		board = br;
		curIndex = index;
		
		// Only the note at index 0 is registered under the BtnClick.MISSION_TRUCK_CLICK id; the
		// others use a plain listener.
		if (index == 0)
		{
			UIEventListener.Get(this.gameObject, BtnClick.MISSION_TRUCK_CLICK).onClick = noteHandle;
		}
		else
		{
			UIEventListener.Get(this.gameObject).onClick = noteHandle;
		}
	}
	
	public void setMissionA(MissionA mission)
	{
		missionA = mission;
		mission.setMissionANote(this);
	}
	
	public MissionA getMissionA()
	{
		return missionA;
	}
	
	public void Sync()
	{
		isSyncing = true;
		// Sync picks the view once, while Update only refreshes the clock text or the truck frame,
		// so Sync must be called again whenever the mission starts or stops refreshing.
		if (missionA.isRefreshing())
		{
			Note.gameObject.SetActiveRecursively(false);
			
			if (missionA.isRefreshType())
			{
				Clock.gameObject.SetActiveRecursively(true);
				trTruck.gameObject.SetActiveRecursively(false);
			}
			else
			{
				Clock.gameObject.SetActiveRecursively(false);
				trTruck.gameObject.SetActiveRecursively(true);
				truckTime = 0;
				truckIndex = 0;
				spriteTruck.spriteName = "UI_truck1";
			}
			// Makes the next Update redraw the clock and drops the selected background while the
			// note is refreshing.
			lastRefreshTime = -1;
			ChangeBg(false);
			CompleteSigh.gameObject.active = false;
		}
		else
		{
			Clock.gameObject.SetActiveRecursively(false);
			Note.gameObject.SetActiveRecursively(true);
			trTruck.gameObject.SetActiveRecursively(false);			
			goldLabel.text = string.Empty+missionA.getGoldReward();
			expLabel.text = string.Empty+missionA.getExpReward();
			CheckComplete();
		}
	}
	
	private void ChangeTruck()
	{
		if(truckIndex==0)
		{
			truckIndex = 1;
			spriteTruck.spriteName = "UI_truck2";
		}else
		{
			truckIndex = 0;
			spriteTruck.spriteName = "UI_truck1";
		}
	}
	
	private void CheckComplete()
	{
		bool complete = false;
		
		if (missionA != null)
		{
			complete = missionA.CheckComplete();
		}
		
		if (complete)
		{
			CompleteSigh.gameObject.active = true;
		}else
		{
			CompleteSigh.gameObject.active = false;
		}
	}
	
	public void ChangeBg(bool isSelected)
	{
		if(isSelected)
		{
			noteSprite.spriteName = "UI_mission_wood_duty1";
		}else
		{
			noteSprite.spriteName = "UI_mission_wood_duty";
		}
	}

	public void stopSync()
	{
		isSyncing = false;
	}

	private void noteHandle(GameObject go)
	{
		// A refreshing mission cannot be selected, but the guide notification is sent either way.
		if (!missionA.isRefreshing())
		{
			board.SetMissionA(this);
		}
		
		// Guide
		Guide.instance.SendGuideNotification(GuideEvent.MA_NoteClicked);
	}
}
