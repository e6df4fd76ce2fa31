using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The parking places for new machines: this object's children, in the same frame as Machines.
/// </summary>
public class VehicleParkingControl : MonoBehaviour {

    public static VehicleParkingControl instance;

    /// <summary>
    /// A place is taken when a machine stands within this distance of it.
    /// </summary>
    private const float PARK_DIS = 4f;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// The first free place, or the last place when all are taken.
    /// </summary>
    public Transform GetAvailParking() {
        List<BaseMachine> lsMachine = Machines.instance.GetListMachine();
        for (int i = 0; i < transform.childCount; i++) {
            Transform parking = transform.GetChild(i);
            bool isFree = true;
            for (int j = 0; j < lsMachine.Count; j++) {
                Vector3 po = lsMachine[j].transform.localPosition;
                if (Mh.getLength(po.x - parking.localPosition.x, po.z - parking.localPosition.z) < PARK_DIS) {
                    isFree = false;
                }
            }
            if (isFree) {
                return parking;
            }
        }
        return transform.GetChild(transform.childCount - 1);
    }
}
