using System.Collections.Generic;
using System.Text;

/// <summary>
/// A ranch building: MAX_COUNT animal slots (one RanchItem each on the ranch screen), saved as the
/// house's json.
/// </summary>
public class BaseRanchHouse : BaseHouse {

	public const int MAX_COUNT = 6;

	/// <summary>
	/// The item an animal gives (milk, egg, bacon, wool), as MissionRanch names it.
	/// </summary>
	protected int productId;

	private List<RanchController> lsController;

	protected override void myawake() {
		base.myawake();
		lsController = new List<RanchController>();
		for(int i = 0; i < MAX_COUNT; i++) {
			lsController.Add(new RanchController(this));
		}
	}

	public virtual void Init() {
		readJson();
	}

	public int GetHouseId() {
		return houseId;
	}

	public int getProductId() {
		return productId;
	}

	public List<RanchController> getListController() {
		return lsController;
	}

	public RanchController getController(int index) {
		return lsController[index];
	}

	public override bool isNote() {
		for(int i = 0; i < MAX_COUNT; i++) {
			if(lsController[i].GetStatus() == RanchController.RanchStatus.Full) {
				return true;
			}
		}
		return false;
	}

	protected override string getJson() {
		StringBuilder sb = new StringBuilder();
		sb.Append("{\nslots:[");
		for(int i = 0; i < MAX_COUNT; i++) {
			sb.Append(lsController[i].getJson()).Append(",");
		}
		sb.Append("],\n}");
		return sb.ToString();
	}

	protected override void readJsonData(string strData) {
		JSONNode ls = JSONNode.Parse(strData)["slots"];
		for(int i = 0; i < ls.Count; i++) {
			lsController[i].readJson(ls[i]);
		}
	}
}
