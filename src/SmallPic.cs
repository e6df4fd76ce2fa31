using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The map panel. Each house has a HouseIcon child named "Icon" + house id (the farm land, which
/// has no building id, is 0). A tap on an icon picks its house, "BtnGo" takes the camera there,
/// a tap on the panel closes it. While closed it lies off screen and still keeps the icons' news
/// and the map button's blink going.
/// </summary>
public class SmallPic : MonoBehaviour {

	public static SmallPic instance;
	public static bool isOpen = false;

	// The houses the guide leads to on the map (cattle ranch, dairy, train station, farm land),
	// the step at which each icon answers and the notification a tap on it sends.
	private static int[] GUIDE_HOUSE = {104, 102, 115, 0};
	private static int[] GUIDE_STEP = {Guide.GUIDE_STEP_103_CATTLE_RANCH_MAP_CATTLE, Guide.GUIDE_STEP_203_MILK_MILL_MAP_ICON, Guide.GUIDE_STEP_403_TRAIN_MAP_ICON, Guide.GUIDE_STEP_503_FARM_MAP_ICON};
	private static int[] GUIDE_NOTE = {Guide.GUIDE_NOTIFICATION_MAP_CATTLE, Guide.GUIDE_NOTIFICATION_MAP_MILK,
		Guide.GUIDE_NOTIFICATION_MAP_TRAIN, Guide.GUIDE_NOTIFICATION_MAP_FARM};

	private List<HouseIcon> lsIcon;
	private List<BaseHouse> lsHouse;
	private Transform trBtnGo;
	private BaseHouse curHouse;
	private bool isNews = false;

	void Awake() {
		instance = this;
		isOpen = false;
		transform.localPosition = new Vector3(0, 1000, 0);
		lsIcon = new List<HouseIcon>();
		for(int i = 0; i < transform.childCount; i++) {
			HouseIcon icon = transform.GetChild(i).GetComponent<HouseIcon>();
			if(icon != null) {
				lsIcon.Add(icon);
			}
		}
		trBtnGo = transform.Find("BtnGo");
		trBtnGo.gameObject.active = false;
		for(int i = 0; i < lsIcon.Count; i++) {
			int k = System.Array.IndexOf(GUIDE_HOUSE, getHouseId(lsIcon[i]));
			if(k >= 0) {
				UIEventListener.Get(lsIcon[i].gameObject, GUIDE_STEP[k]).onClick = iconClick;
			} else {
				UIEventListener.Get(lsIcon[i].gameObject).onClick = iconClick;
			}
		}
		List<int> lsStep = new List<int>();
		lsStep.Add(Guide.GUIDE_STEP_104_CATTLE_RANCH_MAP_CATTLE_OVERVIEW);
		lsStep.Add(Guide.GUIDE_STEP_204_MILK_MILL_MAP_OVERVIEW);
		lsStep.Add(Guide.GUIDE_STEP_404_TRAIN_MAP_OVERVIEW);
		lsStep.Add(Guide.GUIDE_STEP_504_FARM_MAP_OVERVIEW);
		UIEventListener.Get(trBtnGo.gameObject, lsStep).onClick = goClick;
		UIEventListener.Get(gameObject).onClick = closeClick;
	}

	void Start() {
		lsHouse = new List<BaseHouse>();
		for(int i = 0; i < lsIcon.Count; i++) {
			BaseHouse house = HouseFunc.instance.getHouse(getHouseId(lsIcon[i]));
			lsIcon[i].setProduceHouse(house);
			lsHouse.Add(house);
		}
	}

	void Update() {
		bool news = false;
		for(int i = 0; i < lsIcon.Count; i++) {
			lsIcon[i].myupdate();
			news = news || lsIcon[i].isShowNewsing();
		}
		if(news != isNews) {
			isNews = news;
			HeadBar.instance.ShowNews(news);
		}
	}

	private int getHouseId(HouseIcon icon) {
		return int.Parse(icon.name.Substring("Icon".Length));
	}

	public bool isOpened() {
		return isOpen;
	}

	public void pullOut() {
		isOpen = true;
		transform.localPosition = Vector3.zero;
		curHouse = null;
		trBtnGo.gameObject.active = false;
		for(int i = 0; i < lsIcon.Count; i++) {
			lsIcon[i].SmallPicShow();
		}
		UnityInterface.CloseFeatureView();
	}

	public void pullIn() {
		isOpen = false;
		transform.localPosition = new Vector3(0, 1000, 0);
		Global.TryShowFeatureViewForSmallPic();
	}

	private void iconClick(GameObject go) {
		curHouse = lsHouse[lsIcon.IndexOf(go.GetComponent<HouseIcon>())];
		trBtnGo.gameObject.active = true;
		int k = System.Array.IndexOf(GUIDE_HOUSE, curHouse.houseId);
		if(k >= 0) {
			Guide.instance.SendGuideNotification(GUIDE_NOTE[k]);
		}
	}

	private void goClick(GameObject go) {
		pullIn();
		curHouse.enter();
		Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_MAP_OVERVIEW);
	}

	private void closeClick(GameObject go) {
		pullIn();
	}
}
