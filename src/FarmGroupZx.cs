using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The 20 field plots: children "Farm1".."Farm20" (FarmZx, placed and sized by the scene) and their
/// "CubeBuy1".."CubeBuy20" sale plots. Which plots are bought (Global.farmStatus) is saved in this
/// object's JSON file; the first plot is owned from the start.
/// </summary>
public class FarmGroupZx : BaseType {
    public static FarmGroupZx instance;

    public static List<FarmZx> lsActiveFarm = new List<FarmZx>();

    public List<Transform> lsTrCubeBuy;

    /// <summary>
    /// Money1 per field already owned: the second field costs 1000, the third 2000...
    /// </summary>
    private const int FARM_PRICE = 1000;

    /// <summary>
    /// A field counts as near when it lies within this distance.
    /// </summary>
    private const float NEAR_DIS = 30f;

    private List<FarmZx> lsFarm;
    private int curBuyIndex;
    private int curBuyPrice;

    protected override void myawake() {
        base.myawake();
        instance = this;
        lsActiveFarm.Clear();
        lsFarm = new List<FarmZx>();
        lsTrCubeBuy = new List<Transform>();
        for (int i = 1; i <= 20; i++) {
            lsFarm.Add(transform.Find("Farm" + i).GetComponent<FarmZx>());
            lsTrCubeBuy.Add(transform.Find("CubeBuy" + i));
        }
    }

    /// <summary>
    /// Bought plots get their crop cells (read from their saves); the others show their sale plot,
    /// a tap target of the size of the field.
    /// </summary>
    public void Init() {
        if (!readJson()) {
            Global.farmStatus[0] = 1;
        }
        for (int i = 0; i < lsFarm.Count; i++) {
            Transform trCubeBuy = lsTrCubeBuy[i];
            trCubeBuy.position = lsFarm[i].transform.position;
            trCubeBuy.localScale = lsFarm[i].transform.lossyScale;
            trCubeBuy.gameObject.layer = LayerMask.NameToLayer("Far");
            if (Global.farmStatus[i] == 1) {
                activeFarm(i, false);
            } else {
                lsFarm[i].gameObject.active = false;
            }
        }
    }

    private void activeFarm(int index, bool isNew) {
        FarmZx farm = lsFarm[index];
        farm.gameObject.active = true;
        farm.build(isNew);
        lsActiveFarm.Add(farm);
        lsTrCubeBuy[index].gameObject.active = false;
    }

    /// <summary>
    /// Active fields within NEAR_DIS of the point, nearest first.
    /// </summary>
    public List<FarmZx> getNearFarm(Vector3 pos) {
        List<FarmZx> list = new List<FarmZx>();
        for (int i = 0; i < lsActiveFarm.Count; i++) {
            if (getDis(lsActiveFarm[i], pos) < NEAR_DIS) {
                list.Add(lsActiveFarm[i]);
            }
        }
        list.Sort((a, b) => getDis(a, pos).CompareTo(getDis(b, pos)));
        return list;
    }

    private float getDis(FarmZx farm, Vector3 pos) {
        float dx = Mathf.Max(Mathf.Max(farm.minX - pos.x, pos.x - farm.maxX), 0);
        float dz = Mathf.Max(Mathf.Max(farm.minZ - pos.z, pos.z - farm.maxZ), 0);
        return Mh.getLength(dx, dz);
    }

    /// <summary>
    /// The reminder: the crop that ripens last and its time left in ms.
    /// </summary>
    public void GetNtfInfo() {
        long maxLeft = 0;
        for (int i = 0; i < lsActiveFarm.Count; i++) {
            List<Wheat> lsWheat = lsActiveFarm[i].getListWheat();
            for (int j = 0; j < lsWheat.Count; j++) {
                long left = lsWheat[j].GetGrowLeftTime();
                if (left > maxLeft) {
                    maxLeft = left;
                    Global.ntf_wheat_type = lsWheat[j].wheatId;
                }
            }
        }
        Global.ntf_wheat = maxLeft > 0;
        Global.ntf_wheat_time = maxLeft * 1000;
    }

    public void writeToJson() {
        WriteJson();
        for (int i = 0; i < lsActiveFarm.Count; i++) {
            lsActiveFarm[i].WriteJson();
        }
    }

    /// <summary>
    /// A sale plot was tapped: within the level's field limit, confirm and pay.
    /// </summary>
    public void ClickCubeBuy(string strName) {
        Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_FARM_CLICK);
        int count = 0;
        for (int i = 0; i < Global.farmStatus.Length; i++) {
            count += Global.farmStatus[i];
        }
        if (count >= Info.getExpInfoByExp(Global.xp).farmLimit) {
            DialogInfo.instance.openDialog("Level up to buy more fields.");
            return;
        }
        curBuyIndex = int.Parse(strName.Substring("CubeBuy".Length)) - 1;
        curBuyPrice = FARM_PRICE * count;
        MainContainer.instance.OpenDialog("DialogComfirm");
        DialogComfirm.instance.OpenDialog(DialogComfirm.COMFIRM_TYPE.PAYMONEY1, BuyFarm, "Buy this field?", curBuyPrice);
    }

    /// <summary>
    /// A bought field starts harvested, waiting for the cultivator.
    /// </summary>
    private void BuyFarm() {
        if (Global.money1 < curBuyPrice) {
            DialogInfo.instance.openDialog("Not enough cash.");
            Global.NotEnoughMoney(Cons.PayType.MONEY1);
            return;
        }
        Global.AddMoney1(-curBuyPrice);
        Global.farmStatus[curBuyIndex] = 1;
        activeFarm(curBuyIndex, true);
        WriteJson();
        SoundManager.instance.PlaySound("UI_buildingPurchase", false);
    }

    /// <summary>
    /// {status:"1,0,0,..."}, one flag a plot.
    /// </summary>
    protected override string getJson() {
        StringBuilder sb = new StringBuilder();
        sb.Append("{\nstatus:\"");
        for (int i = 0; i < Global.farmStatus.Length; i++) {
            if (i > 0) {
                sb.Append(",");
            }
            sb.Append(Global.farmStatus[i]);
        }
        sb.Append("\"\n}\n");
        return sb.ToString();
    }

    protected override void readJsonData(string strData) {
        string[] array = JSONNode.Parse(strData)["status"].Value.Split(',');
        for (int i = 0; i < array.Length && i < Global.farmStatus.Length; i++) {
            Global.farmStatus[i] = int.Parse(array[i]);
        }
    }
}
