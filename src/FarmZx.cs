using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One field: its place and size are the object's position and scale (the collider's box). Once
/// bought it is filled with a grid of crop cells (children "Wheat1".., each with its ground cell),
/// which are saved to its JSON file.
/// </summary>
public class FarmZx : BaseType {
    /// <summary>
    /// Side of one cell.
    /// </summary>
    public const float CELL = 2f;

    public float minX;
    public float maxX;
    public float minZ;
    public float maxZ;

    private List<Wheat> lsWheat = new List<Wheat>();
    private List<FieldItem> lsField = new List<FieldItem>();

    protected override void myawake() {
        base.myawake();
        Bounds bounds = collider.bounds;
        minX = bounds.min.x;
        maxX = bounds.max.x;
        minZ = bounds.min.z;
        maxZ = bounds.max.z;
    }

    /// <summary>
    /// Makes the cells. A field just bought starts harvested; otherwise the saved cells are read,
    /// and with no save (a new game) the crop is ripe wheat.
    /// </summary>
    public void build(bool isNew) {
        int countX = (int)((maxX - minX) / CELL);
        int countZ = (int)((maxZ - minZ) / CELL);
        for (int i = 0; i < countZ; i++) {
            for (int j = 0; j < countX; j++) {
                Vector3 center = new Vector3(minX + (j + 0.5f) * CELL, transform.position.y, minZ + (i + 0.5f) * CELL);
                GameObject go = new GameObject("Wheat" + (lsWheat.Count + 1));
                go.transform.parent = transform;
                go.transform.position = center;
                Wheat wheat = go.AddComponent<Wheat>();
                wheat.setFarm(this);
                lsWheat.Add(wheat);
                lsField.Add(new FieldItem(center, CELL));
            }
        }
        if (isNew) {
            WriteJson();
        } else if (!readJson()) {
            for (int i = 0; i < lsWheat.Count; i++) {
                lsWheat[i].setRipe();
            }
        }
    }

    public List<Wheat> getListWheat() {
        return lsWheat;
    }

    public List<FieldItem> getListField() {
        return lsField;
    }

    /// <summary>
    /// True when the box lies over the field (x and z), if only in part: a knife past the field's
    /// side still works the cells under it.
    /// </summary>
    public bool isContainBounds(Bounds bounds) {
        return bounds.max.x >= minX && bounds.min.x <= maxX && bounds.max.z >= minZ && bounds.min.z <= maxZ;
    }

    public bool isContainPoint(Vector3 point) {
        return point.x >= minX && point.x <= maxX && point.z >= minZ && point.z <= maxZ;
    }

    public bool isAnyWheatYellow() {
        for (int i = 0; i < lsWheat.Count; i++) {
            if (lsWheat[i].isRipe()) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Any cell cultivated and waiting for seed.
    /// </summary>
    public bool isAnyWheatCultivated() {
        for (int i = 0; i < lsWheat.Count; i++) {
            if (lsWheat[i].isCultivateState()) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Any cell harvested and waiting for the cultivator.
    /// </summary>
    public bool isAnyWheatCanCultivate() {
        for (int i = 0; i < lsWheat.Count; i++) {
            if (lsWheat[i].getWheatLevel() == Wheat.WheatLevel.Harvest) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// When the whole field has been harvested, cultivated or sown, the guide is told (1003, 1016,
    /// 1022).
    /// </summary>
    public void onWheatChange(Wheat.WheatLevel level) {
        for (int i = 0; i < lsWheat.Count; i++) {
            if (lsWheat[i].getWheatLevel() != level) {
                return;
            }
        }
        if (level == Wheat.WheatLevel.Harvest) {
            Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_HARVEST_ALL);
        } else if (level == Wheat.WheatLevel.Cultivate) {
            Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_CULTIVATE_ALL);
        } else {
            Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_SEED_ALL);
        }
    }

    /// <summary>
    /// The crop cells, in order: {cells:["level,type,seedTime,growTime,fertilized",...]}.
    /// </summary>
    protected override string getJson() {
        StringBuilder sb = new StringBuilder();
        sb.Append("{\ncells:[");
        for (int i = 0; i < lsWheat.Count; i++) {
            if (i > 0) {
                sb.Append(",");
            }
            sb.Append("\"").Append(lsWheat[i].getJson()).Append("\"");
        }
        sb.Append("]\n}\n");
        return sb.ToString();
    }

    protected override void readJsonData(string strData) {
        JSONNode cells = JSONNode.Parse(strData)["cells"];
        for (int i = 0; i < cells.Count && i < lsWheat.Count; i++) {
            lsWheat[i].readJson(cells[i].Value);
        }
    }
}
