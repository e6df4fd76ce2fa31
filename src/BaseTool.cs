using UnityEngine;

/// <summary>
/// A tractor implement (seeder 122-124, spreader 125-127, cultivator 128-130). Its id and level come
/// from its prefab name, e.g. "ToolSeeder2" is tool 123 at level 2.
/// </summary>
public class BaseTool : BaseType {
    public int toolID;
    public int toolLevel;

    protected BaseToolKnife knife;
    protected BaseTractor tractor;

    protected override void myawake() {
        base.myawake();
        string strName = name.Replace("(Clone)", "");
        toolLevel = strName[strName.Length - 1] - '0';
        if (strName.StartsWith("ToolSeeder")) {
            toolID = 121 + toolLevel;
        } else if (strName.StartsWith("ToolSpreader")) {
            toolID = 124 + toolLevel;
        } else {
            toolID = 127 + toolLevel;
        }
    }

    public virtual void setIdle() {
        knife.setIdle();
    }

    public virtual void setWork() {
        knife.setWork();
    }

    /// <summary>
    /// A seeder or spreader that runs out of stock while working stops the tractor and says why.
    /// </summary>
    public virtual void toolHandle(float hValue, float vValue) {
        if (tractor == null || !tractor.IsWork()) {
            return;
        }
        if (isSeeder() && Info.GetSeedNum() <= 0) {
            stopWork("Not enough seeds.");
        } else if (isFertilizer() && Info.GetFerNum() <= 0) {
            stopWork("Not enough fertilizer.");
        }
    }

    private void stopWork(string strHint) {
        tractor.stopAutoWork();
        tractor.setIdle();
        DialogInfo.instance.openDialog(strHint);
    }

    public virtual float getRotate2MoveLength() {
        return 0;
    }

    public int getToopType() {
        return toolID;
    }

    public string getName() {
        return Info.getVehicleInfoById(toolID).name;
    }

    public BaseTractor getTractor() {
        return tractor;
    }

    public void loadMachine(BaseTractor tractor) {
        this.tractor = tractor;
    }

    public bool isSeeder() {
        return toolID >= 122 && toolID <= 124;
    }

    public bool isFertilizer() {
        return toolID >= 125 && toolID <= 127;
    }

    public bool isCultivator() {
        return toolID >= 128 && toolID <= 130;
    }

    public Vector3 GetTail() {
        return transform.Find("Tail").position;
    }
}
