/*
 * While attached to a harvester and working, checks each frame which wheat of the farm under the
 * knife to cut. The farm is cached and only searched again once the knife collider's bounds leave
 * it; every wheat whose center lies in those bounds is cut, with a flag saying whether its farm
 * type is in AbleType. Work and idle tween the body's tilt, and going idle saves the cached farm.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseKnife : BaseKnifeType {
    protected BaseHarvester harvester;
    protected List<Cons.ProType> lsWheatType;
    public Transform knife;

    public Transform body;

    /// <summary>
    /// Harvestable types; must be assigned before cutting starts, since each check reads its
    /// length.
    /// </summary>
    protected Cons.ProType[] AbleType;

    protected FarmZx curFarm;

    protected override void mystart() {
        base.mystart();
        lsWheatType = new List<Cons.ProType>();
    }

    protected override void myupdate() {
        base.myupdate();
        if (!isValid()) {
            return;
        }
        checkWheatCollision();
    }

    public void addWheatType(Cons.ProType type) {
        lsWheatType.Add(type);
    }

    private bool isWheatTypeOK(Cons.ProType type) {
        return lsWheatType.Contains(type);
    }

    private bool isValid() {
        if (harvester != null && isWorked) {
            return true;
        }
        return false;
    }

    private void checkWheatCollision() {
        FarmZx curFarm = getCurFarm();
        if (curFarm != null) {
            List<Wheat> lsWheat = curFarm.getListWheat();
            Bounds bound = knife.collider.bounds;
            for (int i = 0; i < lsWheat.Count; i++) {
                Wheat wheat = lsWheat[i];
                if (bound.Contains(wheat.getCenter())) {
                    // Types outside AbleType are still passed to cutByHarvester, with false.
                    wheat.cutByHarvester(isHarvestableByWheatType(wheat.getFarmType()));
                }
            }
        }
    }

    public void setHarvester(BaseHarvester harvester) {
        this.harvester = harvester;
    }


    protected virtual void frontCylinderRotate(float hValue, float vValue) {
    }

    protected bool isHarvestableByWheatType(Cons.ProType type) {
        for (int i = 0; i < AbleType.Length; i++) {
            if (AbleType[i] == type) {
                return true;
            }
        }
        return false;
    }

    public override void setWork() {
        base.setWork();
        // Work tweens the body to x -5 over 1; idle tweens it to x -20 over 0.5.
        TweenRotation.RotateCrossZero(body.gameObject, 1, new Vector3(-5, 0, 0));
    }


    public override void setIdle() {
        base.setIdle();
        TweenRotation.RotateCrossZero(body.gameObject, 0.5f, new Vector3(-20, 0, 0));
        if (curFarm != null) {
            // The farm is the one last cached by setCurFarm and may be null.
            curFarm.WriteJson();
        }
    }



    public FarmZx getCurFarm() {
        setCurFarm();
        return curFarm;
    }



    /// <summary>
    /// First active farm in list order whose isContainBounds accepts the knife bounds, else null.
    /// </summary>
    public FarmZx findCurFarm() {
        FarmZx farm = null;
        for (int i = 0; i < FarmGroupZx.lsActiveFarm.Count; i++) {
            FarmZx temp = FarmGroupZx.lsActiveFarm[i];
            if (temp.isContainBounds(knife.collider.bounds)) {
                farm = temp;
                break;
            }
        }
        return farm;
    }

    /// <summary>
    /// Keeps the cached farm while the knife bounds still lie over it and only searches all active
    /// farms when they do not; may end up null.
    /// </summary>
    protected void setCurFarm() {
        if (curFarm == null || !curFarm.isContainBounds(knife.collider.bounds)) {
            curFarm = findCurFarm();
        }
    }

}
