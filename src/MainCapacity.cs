/*
 * Shows warehouse fill as item total over capacity for the current warehouse level, turning red
 * and blinking at or above capacity. It refreshes only at Start or when Sync is called from
 * elsewhere. A click opens the storage dialog from level 2.
 */
using UnityEngine;

public class MainCapacity : MonoBehaviour {
	public static MainCapacity instance;
	private UILabel labelNum;
	private TweenAlpha ta;
	void Awake(){
		instance = this;
		labelNum = transform.Find("LabelNum").GetComponent<UILabel>();
		UIEventListener.Get(gameObject).onClick = OnClickCapacity;
		ta = transform.Find("LabelNum").GetComponent<TweenAlpha>();
		ta.enabled = false;
	}
	// Use this for initialization
	void Start () {
		Sync();
	}
	
	public void Sync(){
		int cap = Global.GetWarehouseCapacity(Global.WareHouseLevel);
		// Full counts as at capacity: 50 items with a capacity of 50 already shows red.
		if(Info.itemTotalNum >= cap){
			labelNum.text = "[ff0000]"+Info.itemTotalNum +"[-][000000]/"+ cap + "[-]";
			ta.enabled = true;
		}else{
			labelNum.text = "[000000]"+Info.itemTotalNum +"/"+ cap + "[-]";
			ta.enabled = false;
		}
	}
	
	private void OnClickCapacity(GameObject go){
		if(Global.curLevel < 2){
			string str = "The Building is locked, unlock at level " + 2;
			DialogInfo.instance.openDialog(str);
		}else{
			MainContainer.instance.OpenDialog("DialogStorage");
			DialogStorage.instance.openDialog();
		}
	}
}
