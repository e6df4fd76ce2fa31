/*
 * Shared state and behavior for driveable machines: work and automatic-mode flags, input reading,
 * waypoint driving, tool loading and saving pose to JSON. Subclasses call machineHandle each step
 * with steering and throttle; it tracks throttle changes for sound, marks the machine dirty and
 * calls their moveMachine. State changes and input set isNeedSave, and WriteJson clears it.
 * Automatic moving walks listTarget by index, and stopAutoMove destroys its waypoint objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using LitJson;

public class BaseMachine : BaseType {
    public int machineID;
    protected VehicleInfo vehicleInfo;
    protected bool isWork;

    public Transform trCubeCamera;

    protected bool isLoadDevice;
    public BaseTool tool;

    protected float rateY;
    protected float rateZ;

    protected bool isAutoWork;

    protected float lastEulerAngleY;

    public float dis;

    /// <summary>
    /// Waypoints visited in order by index; stopAutoMove destroys their GameObjects.
    /// </summary>
    protected List<Transform> listTarget = new List<Transform>();

    protected float lastDelAngle = 370f;
    protected float lastDistance = 1000f;

    Vector3 lastAutoPos = Vector3.zero;

    protected float maxSpeed;

    protected bool isNeedSave;

    protected float lastVValue;

    /// <summary>
    /// Throttle from the previous and current machineHandle call; their zero crossings pick the
    /// start or idle sound.
    /// </summary>
    protected float curVValue;

    protected bool isAutoMove;
    protected bool isRotateAngle;
    /// <summary>
    /// Set while backing away after a collision in automatic moving; autoMoveCollisionOri is where
    /// it began.
    /// </summary>
    protected bool isAutoMoveCollision;
    protected Vector3 autoMoveCollisionOri;

    protected float deltaAngle;
    protected float autoRotateTime;
    protected float restoreTime;
    protected float lastHVlaue;
    protected float maxHValue;
    protected int machineIndex = -1;
    private int index = 0;

    protected override void myawake() {
        base.myawake();
        maxSpeed = Info.getVehicleInfoById(machineID).speed;
        vehicleInfo = Info.getVehicleInfoById(machineID);
    }

    protected override void mystart() {
        base.mystart();
        // setIdle marks the machine dirty, so the flag is cleared again: the starting idle state
        // is not a change to save.
        setIdle();
        isNeedSave = false;
    }


    public virtual void checkSound() {

    }

    protected virtual void StartSound() {

    }

    public virtual void setIdle() {
        isNeedSave = true;
        isWork = false;
        checkSound();
    }

    public virtual void setWork() {
        isNeedSave = true;
        isWork = true;
        checkSound();
    }

    public virtual void startAutoWork() {
        // Auto work needs work mode, so the work button and state are switched on first when off.
        if (!isWork) {
            BtnWork.instance.setWorkState();
            setWork();
        }
        BtnAuto.instance.setAutoOnState();
        isAutoWork = true;
    }

    public virtual void stopAutoWork() {
        BtnAuto.instance.setAutoOffState();
        isAutoWork = false;
    }

    public virtual void unloadDevice() {
        isNeedSave = true;
        isLoadDevice = false;
        isAutoWork = false;
        setIdle();
        // Saves at once with isLoad false, which clears the isNeedSave set above; the tool is
        // idled after saving.
        WriteJson();
        if (tool != null) {
            tool.setIdle();
        }
    }

    public virtual void unloadAndDestroyDevice() {
        // Tools unloads the tool while this.tool still refers to it; unloadDevice runs afterwards.
        Tools.instance.UnloadTool(tool);
        unloadDevice();
    }

    public virtual void loadDevice(BaseTool tool, bool init) {
        // init marks a tool restored from saved data, which doesn't make the machine dirty; the
        // state is written either way.
        if (!init) {
            isNeedSave = true;
        }
        isLoadDevice = true;
        this.tool = tool;
        WriteJson();
    }

    public BaseTool GetTool() {
        return tool;
    }

    public bool isTractor() {
        if (machineID == 101 || machineID == 102 || machineID == 103) {
            return true;
        }
        return false;
    }

    public bool isHarvester() {
        if (machineID == 108 || machineID == 104 || machineID == 112) {
            return true;
        }
        return false;
    }

    public virtual bool IsMoveForward() {
        return (getVSliderValue() > 0);
    }

    public Transform getCubeCamera() {
        return trCubeCamera;
    }


    /// <summary>
    /// rateY and rateZ hold the direction of the local y-z offset: y 3, z 4 give length 5 and
    /// rates 0.6 and 0.8.
    /// </summary>
    protected void setCubeCamera() {
        trCubeCamera.gameObject.active = false;
        Vector3 po = transform.localPosition;
        float length = Mh.getLength(po.y, po.z);

        rateY = po.y / length;
        rateZ = po.z / length;
    }

    public void controlMove() {

    }

    public void controlRotate() {

    }

    public float getHSliderValue() {
        if (this != Machines.instance.getCurMachine()) {
            return 0;
        }
        float hValue = BaseSteel.instance.getValue();
        // A nonzero keyboard axis overrides the on-screen steering; machines other than the
        // current one read 0.
        float hValue1 = Input.GetAxis("Horizontal");
        if (Mathf.Abs(hValue1) > 0) {
            hValue = hValue1;
        }
        return hValue;
    }

    public float getVSliderValue() {
        if (this != Machines.instance.getCurMachine()) {
            return 0;
        }
        float vValue = MyVSlider.instance.getVSliderValue();
        float vValue1 = Input.GetAxis("Vertical");
        if (Mathf.Abs(vValue1) > 0) {
            vValue = vValue1;
        }
        return vValue;
    }

    public bool IsLoadDevice() {
        return isLoadDevice;
    }


    public bool IsWork() {
        return isWork;
    }

    public bool IsAutoWork() {
        return isAutoWork;
    }

    protected float getDeltaAngle(Transform trPos) {
        Vector3 vec3 = trPos.position - transform.position;
        float angle = Mh.atan2(vec3.x, vec3.z);
        return Mh.getAngle180(angle - transform.eulerAngles.y);
    }


    /// <summary>
    /// Starts automatic moving from the CubePos1 position best matching the current angle and
    /// distance, keeps its angle difference, resets the rotation timers and index, and loads
    /// CubePos1's shortest path to trTarget.
    /// </summary>
    public void autoMoveTo0(Transform trTarget) {
        isAutoMove = true;

        float deltaAngle = 0;
        Transform minAngleDistanceTransform = CubePos1.getMinAngleDisPos(transform, ref deltaAngle);
        this.deltaAngle = deltaAngle;

        isRotateAngle = true;
        autoRotateTime = 0;
        maxHValue = 0;
        restoreTime = 0;

        listTarget.Clear();
        listTarget.AddRange(CubePos1.getMinDisPath(minAngleDistanceTransform, trTarget));
        index = 0;
    }

    public void autoMoveTo(Transform trTarget) {
        isAutoMove = true;

        float deltaAngle = 0;
        Transform minAngleDistanceTransform = CubePos1.getMinAngleDisPos(transform, ref deltaAngle);
        this.deltaAngle = deltaAngle;

        isRotateAngle = true;
        autoRotateTime = 0;
        maxHValue = 0;
        restoreTime = 0;

        listTarget.Clear();
        // Same setup as autoMoveTo0, but CubeMove builds the path and lastAutoPos is set 2 units
        // behind the machine.
        listTarget.AddRange(CubeMove.getMovePath(transform, minAngleDistanceTransform, trTarget));
        index = 0;
        lastAutoPos = transform.position - transform.forward * 2;
    }

    protected virtual void machineHandle(float hValue, float vValue, MOVE_TYPE moveType) {
        lastVValue = curVValue;
        curVValue = vValue;
        // Throttle going from 0 to 0.5 plays the start sound; going from 0.5 to 0 rechecks the
        // running sound.
        if (lastVValue == 0 && curVValue != 0) {
            StartSound();
        } else if (lastVValue != 0 && curVValue == 0) {
            checkSound();
        }
        moveMachine(hValue, vValue, moveType);
        if (hValue != 0 || vValue != 0) {
            isNeedSave = true;
        }
    }

    protected virtual void machineBrake() {

    }

    protected virtual void moveMachine(float hValue, float vValue, MOVE_TYPE moveType) {

    }

    protected void autoMove2() {
        // After a collision the machine reverses at full throttle with no steering until it is
        // over 10 units from where the collision happened.
        if (isAutoMoveCollision) {
            machineHandle(0, -1, MOVE_TYPE.AUTOMOVE);
            if (Mh.getDis(autoMoveCollisionOri, transform.position) > 10) {
                isAutoMoveCollision = false;
            }
            return;
        }
        if (index >= listTarget.Count) {
            stopAutoMove();
            return;
        }
        float hValue = 0;
        float vValue = 1;

        listTarget[index].renderer.material.color = Color.red;

        Transform target = listTarget[index];
        Vector3 direction = target.position - transform.position;
        direction = direction.normalized;
        float targetOriAngle = Mh.atan2(direction.x, direction.z);
        float curOriAngle = transform.eulerAngles.y;
        float deltaAngle = Mh.getAngle180(targetOriAngle - curOriAngle);
        // Steering is proportional to heading error and saturates at 10 degrees: 5 gives 0.5, 30
        // gives 1; throttle stays full forward.
        hValue = Mathf.Clamp(deltaAngle * 0.1f, -1, 1);

        // Within dis the waypoint counts as reached; this step still steers at it, and an index
        // past the end stops moving on the next step.
        if (Vector3.Distance(transform.position, target.position) < dis) {
            index++;
        }

        machineHandle(hValue, vValue, MOVE_TYPE.AUTOMOVE);
    }


    protected virtual void finish() {

    }

    protected bool isSameDirect(float vValue) {
        // Speed about 0.1 or less matches any throttle, so forward and reverse checks both pass at
        // rest.
        if (rigidbody.velocity.sqrMagnitude <= 0.01f) {
            return true;
        }
        float tempValue = 1;
        // Velocity over 90 degrees from forward means backing up; the throttle matches when its
        // sign agrees, so zero throttle never matches while moving.
        if (Vector3.Angle(transform.forward, rigidbody.velocity) > 90) {
            tempValue = -1;
        } else {
            tempValue = 1;
        }
        if (vValue * tempValue > 0) {
            return true;
        } else {
            return false;
        }
    }

    public void stopAutoMove() {
        isAutoMove = false;

        for (int i = 0; i < listTarget.Count; i++) {
            Destroy(listTarget[i].gameObject);
        }
        listTarget.Clear();
    }

    public float getSpeed() {
        if (rigidbody == null) {
            return 0;
        } else {
            return rigidbody.velocity.magnitude;
        }
    }

    void OnCollisionEnter(Collision collisionInfo) {
        // During automatic moving the first collision starts the back-away phase and a second one
        // during it ends the phase.
        if (isAutoMove) {
            if (!isAutoMoveCollision) {
                isAutoMoveCollision = true;
                autoMoveCollisionOri = transform.position;
            } else {
                isAutoMoveCollision = false;
            }
        }
    }

    public bool NeedSave() {
        return isNeedSave;
    }

    public virtual string GetMachineName() {
        // Harvesters report the vehicle name even with a tool loaded.
        if (isHarvester()) {
            return vehicleInfo.name;
        } else if (isLoadDevice) {
            return tool.getName();
        } else {
            return vehicleInfo.name;
        }
    }

    protected override string getJson() {
        StringBuilder sb = new StringBuilder();
        sb.Append("{\n");
        sb.Append("position:").Append(Mh.vec3Str(transform.position)).Append(",\n");
        sb.Append("eulerAngles:").Append(Mh.vec3Str(transform.eulerAngles)).Append(",\n");

        // Keys are unquoted and tool appears only when one is loaded; readJsonData reads the same
        // keys.
        if (isLoadDevice && tool != null) {
            sb.Append("isLoad:").Append(true).Append(",\n");
            sb.Append("tool:").Append(tool.getToopType()).Append(",\n");
        } else {
            sb.Append("isLoad:").Append(false).Append(",\n");
        }
        sb.Append("}\n");
        return sb.ToString();
    }

    public override void WriteJson() {
        base.WriteJson();
        isNeedSave = false;
    }

    public override bool readJson() {
        bool isRead = base.readJson();
        // When nothing was read, machine 102 gets a default tool; the result is true either way.
        if (!isRead) {
            if (machineID == 102) {
                Tools.instance.LoadTool((int)Cons.PartType.Plough_Middle_Harrow, machineID, true);
            }
        }
        return true;
    }

    protected override void readJsonData(string strData) {
        JSONNode jsonData = JSONNode.Parse(strData);
        transform.position = Mh.strVec3(jsonData["position"].Value);
        transform.eulerAngles = Mh.strVec3(jsonData["eulerAngles"].Value);
        // Velocities are zeroed so the restored machine starts at rest; a saved tool reloads with
        // init true.
        transform.rigidbody.velocity = Vector3.zero;
        transform.rigidbody.angularVelocity = Vector3.zero;
        bool isLoad = jsonData["isLoad"].AsBool;
        if (isLoad) {
            int toolType = jsonData["tool"].AsInt;
            Tools.instance.LoadTool(toolType, machineID, true);
        }
    }

    /// <summary>
    /// Selects the speed cap moveMachine applies.
    /// </summary>
    protected enum MOVE_TYPE {
        MANUAL,
        AUTOMOVE,
        AUTOWORK,
    }
}
