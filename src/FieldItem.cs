using UnityEngine;

/// <summary>
/// The ground of one field cell. The marks a tool head leaves on it are only drawn, so nothing is
/// kept here; the crop cell (Wheat) keeps the state.
/// </summary>
public class FieldItem {

    private float minX;
    private float maxX;
    private float minZ;
    private float maxZ;

    public FieldItem(Vector3 center, float size) {
        minX = center.x - size / 2;
        maxX = center.x + size / 2;
        minZ = center.z - size / 2;
        maxZ = center.z + size / 2;
    }

    public bool isContainPoint(Vector3 point) {
        return point.x >= minX && point.x < maxX && point.z >= minZ && point.z < maxZ;
    }

    public void setCultivatePoint(Vector3 point) {
    }

    public void setSeedPoint(Vector3 point) {
    }

    public void setFertilizePoint(Vector3 point) {
    }
}
