using UnityEngine;

/// <summary>
/// The ground of one field cell, marked where a tool head last passed (cultivated, seeded or
/// fertilized).
/// </summary>
public class FieldItem {

    public enum Mark {
        None,
        Cultivate,
        Seed,
        Fertilize
    }

    private float minX;
    private float maxX;
    private float minZ;
    private float maxZ;

    private Mark mark;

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
        mark = Mark.Cultivate;
    }

    public void setSeedPoint(Vector3 point) {
        mark = Mark.Seed;
    }

    public void setFertilizePoint(Vector3 point) {
        mark = Mark.Fertilize;
    }

    public Mark getMark() {
        return mark;
    }
}
