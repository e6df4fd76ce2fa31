/*
 * Registry of the player's machines. init walks the vehicle list, instantiates each owned class-1
 * vehicle from a Resources prefab chosen by id, and keeps it in listMachine with the id-104
 * harvester moved to the front. When Global.LimitGreenHarvester is 1, a one-time grant marks
 * machine 112 and part 113 owned, equips the part, places the machine at a free parking spot and
 * saves prefs. init only raises shouldRead; on the next Update, readJson runs on every machine.
 * curMachineIndex picks the machine getCurMachine hands to the buttons and camera code.
 */
using System.Collections.Generic;
using UnityEngine;


public class Machines : MonoBehaviour {


    public static Machines instance;

    List<BaseMachine> listMachine;

    int curMachineIndex;

    /// <summary>
    /// Maps vehicle ids to prefab names under Resources/Cars. An id missing here makes the lookup
    /// in initMachine throw KeyNotFoundException.
    /// </summary>
    Dictionary<int, string> dicIdMachineName;

    bool shouldRead;

	// Use this for initialization
	void Awake () {

        instance = this;
        listMachine = new List<BaseMachine>();

        dicIdMachineName = new Dictionary<int, string>();
        dicIdMachineName.Add(101, "TractorBlue");
        dicIdMachineName.Add(102, "TractorGreen");
        dicIdMachineName.Add(103, "TractorRed");
        dicIdMachineName.Add(104, "HarvesterYellow");
        dicIdMachineName.Add(108, "HarvesterRed");
        dicIdMachineName.Add(112, "HarvesterGreen");

        shouldRead = false;
	}


    void Update()
    {
        if (shouldRead)
        {
            shouldRead = false;
            readFromJson();
        }
    }


    public void init()
    {
        List<VehicleInfo> list = Info.getVehicleList();
        for (int i = 0; i < list.Count; i++)
        {
            VehicleInfo vehicle = list[i];
            if (vehicle.cls == 1)
            {
                // This branch runs whenever the limit flag is 1, even if 112 is already owned; in
                // that case it loads without placement but still clears the flag.
                if(vehicle.id == 112 && Global.LimitGreenHarvester == 1)
                {
                    if (Global.dicMachineOwn[vehicle.id] != 1)
                    {
                        Global.dicMachineOwn[112] = 1;
                        Global.dicMachineOwn[113] = 1;

                        Global.dicHarvesterPartEquip[112] = 113;
                        
                        initMachine(vehicle.id, true);

                        PrefHandle.WriteVehicles();
                        PrefHandle.WriteEquips();
                    }
                    else
                    {
                        initMachine(vehicle.id, false);
                    }

                    // Clearing and saving the flag sends later init calls to the normal ownership
                    // check.
                    Global.LimitGreenHarvester = 0;
                    PrefHandle.WriteLimit();

                }else if (Global.dicMachineOwn[vehicle.id] == 1)
                {
                    initMachine(vehicle.id, false);
                }
            }
        }

        shouldRead = true;

    }

    /// <summary>
    /// After each add, the id-104 machine, or the last one if there are several, is moved to index
    /// 0. Every machine ahead of it shifts by one.
    /// </summary>
    private void AddMachine(BaseMachine bm)
    {
        listMachine.Add(bm);

        BaseMachine harvesterYellow = null;
        for (int i = 0; i < listMachine.Count; i++)
        {
            if (listMachine[i].machineID == 104)
            {
                harvesterYellow = listMachine[i];
            }
        }

        if (harvesterYellow != null)
        {
            listMachine.Remove(harvesterYellow);
            listMachine.Insert(0, harvesterYellow);
        }
    }

    public List<BaseMachine> GetListMachine()
    {
        return listMachine;
    }

    /// <summary>
    /// When initial is true, the new machine is placed at a free parking slot and its JSON is
    /// written. When false, the prefab's own position is kept.
    /// </summary>
    public void initMachine(int id, bool initial)
    {
        Object res = Resources.Load("Cars/" + dicIdMachineName[id], typeof(GameObject));
        GameObject goMachine = Instantiate(res) as GameObject;
        goMachine.transform.parent = transform;
        BaseMachine machine = goMachine.GetComponent<BaseMachine>();
        AddMachine(machine);

        if (initial)
        {
            Transform parking = VehicleParkingControl.instance.GetAvailParking();
            // Only x and z come from the parking slot; the prefab's height is kept.
            goMachine.transform.localPosition = new Vector3(parking.localPosition.x, goMachine.transform.localPosition.y, parking.localPosition.z);

            // The parking rotation is added to the prefab's rotation instead of replacing it.
            goMachine.transform.localEulerAngles = parking.localEulerAngles + goMachine.transform.localEulerAngles;

            machine.WriteJson();
        }

        res = null;
    }

    public bool isMachineActive(int machineId)
    {
        if (getMachineById(machineId) != null)
        {
            return true;
        }
        return false;
    }

    public BaseMachine getCurMachine()
    {
        // An out-of-range index resets to 0. With an empty list, the indexing still throws
        // ArgumentOutOfRangeException.
        if (curMachineIndex >= listMachine.Count)
        {
            curMachineIndex = 0;   
        }

        return listMachine[curMachineIndex];
    }

    public BaseMachine getMachineById(int id)
    {
        for (int i = 0; i < listMachine.Count; i++)
        {
            if (listMachine[i].machineID == id)
            {
                return listMachine[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns Vector3.zero when no machine has the id, which looks the same as a machine at the
    /// origin.
    /// </summary>
    public Vector3 getMachinePosition(int machineId)
    {
        BaseMachine bm = getMachineById(machineId);
        if (bm != null)
        {
            return bm.transform.position;
        }

        return Vector3.zero;
    }

    public void NextMachine()
    {
        // Wraps around, e.g. index 2 of 3 machines goes to 0. An empty list makes the modulo throw
        // DivideByZeroException.
        curMachineIndex = (curMachineIndex + 1) % listMachine.Count;
    }

    /// <summary>
    /// An unknown id leaves the index unchanged; with duplicate ids, the last match wins.
    /// </summary>
    public void SwitchToMachine(int id)
    {
        for (int i = 0; i < listMachine.Count; i++)
        {
            if (listMachine[i].machineID == id)
            {
                curMachineIndex = i;
            }
        }
    }

    public void writeToJson()
    {
        for (int i = 0; i < listMachine.Count; i++)
        {
            listMachine[i].WriteJson();
        }
    }

    public void readFromJson()
    {
        for (int i = 0; i < listMachine.Count; i++)
        {
            listMachine[i].readJson();
        }
    }


}
