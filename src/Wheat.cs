using UnityEngine;

/// <summary>
/// One crop cell of a field: harvested (needs cultivation) -> cultivated -> seeded with a crop, which
/// grows on real time (TimeService.nowSec) until it is ripe (yellow) and can be harvested again.
/// </summary>
public class Wheat : MonoBehaviour {

    public enum WheatLevel {
        Cultivate,
        Seed,
        Harvest
    }

    /// <summary>
    /// Seconds to grow wheat, corn, pea and potato.
    /// </summary>
    private static int[] GROW_TIME = { 120, 300, 600, 1200 };

    /// <summary>
    /// Crop items a ripe cell gives.
    /// </summary>
    private const int HARVEST_NUM = 2;

    /// <summary>
    /// The item id of the crop (201 wheat .. 204 potato).
    /// </summary>
    public int wheatId = 201;

    private WheatLevel level = WheatLevel.Harvest;
    private Cons.ProType farmType = Cons.ProType.Wheat;
    private long seedTime;
    private int growTime;
    private bool isFertilized;
    private bool isYellow;

    private FarmZx farm;

    public void setFarm(FarmZx farm) {
        this.farm = farm;
        gameObject.layer = LayerMask.NameToLayer("Wheat");
        setLook();
    }

    void Update() {
        if (level == WheatLevel.Seed && !isYellow && GetGrowLeftTime() == 0) {
            setLook();
        }
    }

    public WheatLevel getWheatLevel() {
        return level;
    }

    public Vector3 getCenter() {
        return transform.position;
    }

    public Cons.ProType getFarmType() {
        return farmType;
    }

    public bool isCultivateState() {
        return level == WheatLevel.Cultivate;
    }

    public bool isAlreadySeeder() {
        return level == WheatLevel.Seed;
    }

    public bool isRipe() {
        return level == WheatLevel.Seed && GetGrowLeftTime() == 0;
    }

    /// <summary>
    /// Seconds until ripe; 0 when ripe or not sown.
    /// </summary>
    public long GetGrowLeftTime() {
        if (level != WheatLevel.Seed) {
            return 0;
        }
        long left = seedTime + growTime - TimeService.nowSec;
        return left > 0 ? left : 0;
    }

    /// <summary>
    /// A ripe crop goes to the warehouse with its xp, if this header may cut it and there is room.
    /// </summary>
    public void cutByHarvester(bool harvestable) {
        if (!harvestable || !isRipe()) {
            return;
        }
        if (Info.addNum(wheatId, HARVEST_NUM)) {
            setLevel(WheatLevel.Harvest);
        }
    }

    public void cutByCultivator() {
        if (level == WheatLevel.Harvest) {
            setLevel(WheatLevel.Cultivate);
        }
    }

    /// <summary>
    /// Sows a cultivated cell with one seed of the crop.
    /// </summary>
    public void cutBySeeder(Cons.ProType type) {
        int seedId = 201 + (int)type;
        if (level != WheatLevel.Cultivate || Info.getItemNum(seedId) <= 0) {
            return;
        }
        Info.subNum(seedId, 1);
        farmType = type;
        wheatId = seedId;
        seedTime = TimeService.nowSec;
        growTime = GROW_TIME[(int)type];
        isFertilized = false;
        setLevel(WheatLevel.Seed);
    }

    /// <summary>
    /// Fertilizer 1, 2 or 3 (items 234-236) takes 25%, 50% or 75% off a growing crop's time left,
    /// once per sowing.
    /// </summary>
    public void cutBySpreader() {
        long left = GetGrowLeftTime();
        if (isFertilized || left == 0 || Info.GetFerNum() <= 0) {
            return;
        }
        Info.subNum(233 + Global.curChooseFert, 1);
        growTime -= (int)(left * Global.curChooseFert / 4);
        isFertilized = true;
    }

    private void setLevel(WheatLevel level) {
        this.level = level;
        setLook();
        farm.onWheatChange(level);
    }

    /// <summary>
    /// Ground brown, growing green, ripe yellow.
    /// </summary>
    private void setLook() {
        isYellow = isRipe();
        if (isYellow) {
            renderer.material.color = Color.yellow;
        } else if (level == WheatLevel.Seed) {
            renderer.material.color = Color.green;
        } else {
            renderer.material.color = new Color(0.5f, 0.35f, 0.2f, 1f);
        }
    }

    /// <summary>
    /// "level,type,seedTime,growTime,fertilized", as FarmZx saves it.
    /// </summary>
    public string getJson() {
        return (int)level + "," + (int)farmType + "," + seedTime + "," + growTime + "," + (isFertilized ? 1 : 0);
    }

    public void readJson(string str) {
        string[] array = str.Split(',');
        farmType = (Cons.ProType)int.Parse(array[1]);
        wheatId = 201 + (int)farmType;
        seedTime = long.Parse(array[2]);
        growTime = int.Parse(array[3]);
        isFertilized = array[4] == "1";
        level = (WheatLevel)int.Parse(array[0]);
        setLook();
    }

    /// <summary>
    /// A ripe wheat crop, as a new field starts.
    /// </summary>
    public void setRipe() {
        readJson((int)WheatLevel.Seed + "," + (int)Cons.ProType.Wheat + ",0,0,0");
    }
}
