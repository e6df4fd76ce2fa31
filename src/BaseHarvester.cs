/*
 * Drives a harvester each physics step and manages its swappable cutting head. The fixed update
 * picks one mode in priority order: automatic work, automatic waypoint driving, manual input when
 * this is the current machine, otherwise braking. The driving modes end in moveMachine, which sets
 * wheel speed caps, steering, torque and damping. setFrontHeadLevel rebuilds the head from a
 * Resources prefab, and setWork and setIdle pass the work state on to the head's knife so cutting
 * follows it.
 */
using UnityEngine;

public class BaseHarvester : AutoMachine {
    public Transform trWheel1;
    public Transform trWheel2;
    public Transform trWheel3;

    protected Transform trCurKnife;
    protected BaseKnife scCurKnife;
    private Transform trTail;

    protected WheelColliderSource wheelCollider1;
    protected WheelColliderSource wheelCollider2;
    protected WheelColliderSource wheelCollider3;

    protected int toolId = 1;

    protected override void myawake() {
        base.myawake();
        // Transform.Find returns null when no child is named Tail, and GetMachineTail reads this
        // transform.
        trTail = transform.Find("Tail");
        lastEulerAngleY = transform.localEulerAngles.y;

        initWheelCollider();
    }

    private void initWheelCollider() {
        wheelCollider1 = trWheel1.gameObject.GetComponent<WheelColliderSource>();
        wheelCollider2 = trWheel2.gameObject.GetComponent<WheelColliderSource>();
        wheelCollider3 = trWheel3.gameObject.GetComponent<WheelColliderSource>();
    }

    protected override void myfixedupdate() {
        base.myfixedupdate();
        if (isAutoWork) {
            autoWorkImpl();
        } else if (isAutoMove) {
            autoMove2();
        } else if (this == Machines.instance.getCurMachine()) {
            float vValue = getVSliderValue();
            float hValue = getHSliderValue();
            machineHandle(hValue, vValue, MOVE_TYPE.MANUAL);
            checkAutoValid();
        } else {
            machineBrake();
        }
    }

    public override void checkSound() {
        if (Global.curCameraMode.Peek() != Cons.CameraMode.Machine || Machines.instance.getCurMachine() != this) {
            return;
        }
        // curVValue is the throttle stored by machineHandle, so zero throttle plays the idle sound
        // even with work on.
        if (curVValue == 0) {
            SoundManager.instance.PlayCarSound(SoundManager.CAR_SOUND.HARVEST_IDLE);
        } else if (isWork) {
            SoundManager.instance.PlayCarSound(SoundManager.CAR_SOUND.HARVEST_WORK);
        } else {
            SoundManager.instance.PlayCarSound(SoundManager.CAR_SOUND.HARVEST_RUN);
        }
    }

    protected override void StartSound() {
        if (isWork) {
            SoundManager.instance.PlayCarStartSound(SoundManager.CAR_SOUND.HARVEST_WORK_START);
        } else {
            SoundManager.instance.PlayCarStartSound(SoundManager.CAR_SOUND.HARVEST_RUN_START);
        }
    }

    protected virtual string GetHeadName(int level) {
        return string.Empty;
    }

    /// <summary>
    /// The old head is destroyed immediately, then the prefab under HarvesterHead/ named by
    /// GetHeadName(getPartIndex(id)) is loaded; both lookups return fixed values here unless a
    /// subclass overrides them.
    /// </summary>
    public virtual void setFrontHeadLevel(int id) {
        toolId = id;
        int level = getPartIndex(id);
        if (trCurKnife != null) {
            DestroyImmediate(trCurKnife.gameObject);
        }
        Object obj = Resources.Load("HarvesterHead/" + GetHeadName(level), typeof(GameObject));
        GameObject go = Instantiate(obj) as GameObject;
        trCurKnife = go.transform;
        // The prefab's localPosition is reapplied after parenting so it acts as the offset from
        // the harvester, and the center of mass read beforehand is written back afterwards.
        Vector3 po = trCurKnife.localPosition;
        Vector3 vec3 = rigidbody.centerOfMass;
        trCurKnife.parent = transform;
        trCurKnife.localPosition = po;
        trCurKnife.localRotation = Quaternion.Euler(Vector3.zero);
        rigidbody.centerOfMass = vec3;
        obj = null;
    }

    protected int getToolId() {
        return toolId;
    }

    protected virtual int getPartIndex(int id) {
        return 0;
    }




    protected override Vector3 GetMachineTail() {
        return trTail.position;
    }

    protected override void machineBrake() {
        base.machineBrake();
        wheelCollider2.MotorTorque = 0;
        wheelCollider3.MotorTorque = 0;

        wheelCollider2.BrakeTorque = 1200;
        wheelCollider3.BrakeTorque = 1200;
    }

    protected override void moveMachine(float hValue, float vValue, MOVE_TYPE moveType) {
        // Working caps speed at 5 in any mode; otherwise manual uses maxSpeed and both automatic
        // modes cap at 10, so maxSpeed 12 gives 5, 12 or 10.
        float curMaxSpeed = maxSpeed;
        if (IsWork()) {
            curMaxSpeed = maxSpeed < 5f ? maxSpeed : 5f;
        } else {
            switch (moveType) {
                case MOVE_TYPE.MANUAL:
                    curMaxSpeed = maxSpeed;
                    break;
                case MOVE_TYPE.AUTOMOVE:
                case MOVE_TYPE.AUTOWORK:
                    curMaxSpeed = maxSpeed < 10f ? maxSpeed : 10f;
                    break;
                default:
                    break;
            }
        }
        wheelCollider1.m_maxSpeed = curMaxSpeed;
        wheelCollider2.m_maxSpeed = curMaxSpeed;
        wheelCollider3.m_maxSpeed = curMaxSpeed;

        magnitude = rigidbody.velocity.magnitude;

        float MAX_ANGLE = 60;
        float MAX_ANGLE_FINAL = 30;

        float MAX_REVERSE_ANGLE = 60;
        float MAX_REVERSE_ANGLE_FINAL = 30;
        float curAngle = MAX_ANGLE;
        if (isSameDirect(vValue)) {
            // At rest both isSameDirect checks pass, so starting from standstill also takes this
            // halved-cap branch.
            if (isSameDirect(-1)) {
                curMaxSpeed /= 2;

                wheelCollider1.m_maxSpeed = (curMaxSpeed);
                wheelCollider2.m_maxSpeed = (curMaxSpeed);
                wheelCollider3.m_maxSpeed = (curMaxSpeed);

                curAngle = MAX_REVERSE_ANGLE - (MAX_REVERSE_ANGLE - MAX_REVERSE_ANGLE_FINAL) * magnitude / 20;
            } else {
                // Steering narrows with speed as 60 - 30 * speed / 20: speed 10 gives 45, speed 20
                // gives 30; the reverse branch uses the same numbers.
                curAngle = MAX_ANGLE - (MAX_ANGLE - MAX_ANGLE_FINAL) * magnitude / 20;
            }
        } else {
            curAngle = 0;
        }

        // Wheels 2 and 3 steer with the input negated, and opposing throttle has already zeroed
        // the angle above.
        wheelCollider2.SteerAngle = -hValue * curAngle;
        wheelCollider3.SteerAngle = -hValue * curAngle;

        bool sameDirect = isSameDirect(vValue);

        if (Mathf.Abs(vValue) > 0.05f) {
            if (sameDirect) {
                // Torque tapers against the cap: with cap 8, speed under 2 gets 1000 per unit of
                // throttle, under 6 gets 500, otherwise 100.
                if (magnitude < curMaxSpeed / 4) {
                    wheelCollider2.MotorTorque = vValue * 1000;
                    wheelCollider3.MotorTorque = vValue * 1000;

                } else if (magnitude < curMaxSpeed * 3 / 4) {
                    wheelCollider2.MotorTorque = vValue * 500;
                    wheelCollider3.MotorTorque = vValue * 500;
                } else {
                    wheelCollider2.MotorTorque = vValue * 100;
                    wheelCollider3.MotorTorque = vValue * 100;
                }

                wheelCollider2.BrakeTorque = 0;
                wheelCollider3.BrakeTorque = 0;
                rigidbody.AddForce(-1000 * rigidbody.velocity);
            } else {
                // Throttle against the motion brakes hard with torque, brake torque and a drag of
                // 6000 times velocity.
                wheelCollider2.MotorTorque = vValue * 3000;
                wheelCollider3.MotorTorque = vValue * 3000;

                wheelCollider2.BrakeTorque = 3000;
                wheelCollider3.BrakeTorque = 3000;

                rigidbody.AddForce(-6000 * rigidbody.velocity);
            }
        } else {
            // Throttle within 0.05 of zero counts as released.
            wheelCollider2.MotorTorque = 0;
            wheelCollider3.MotorTorque = 0;

            wheelCollider2.BrakeTorque = 1200;
            wheelCollider3.BrakeTorque = 1200;

            rigidbody.AddForce(-6000 * rigidbody.velocity);
        }

        // magnitude was read before this step's forces; above the cap the velocity is scaled down,
        // e.g. speed 12 with cap 10 by 10/12.
        if (magnitude > curMaxSpeed) {
            rigidbody.velocity = rigidbody.velocity * curMaxSpeed / magnitude;
        }
        // Released throttle below speed 4 decays the speed by 10% per step and zeroes it under
        // 0.5, so the harvester doesn't creep.
        if (Mathf.Abs(vValue) < 0.05f && magnitude < 4) {
            rigidbody.velocity *= 0.9f;
            if (magnitude < 0.5f) {
                rigidbody.velocity = Vector3.zero;
            }
        }
    }

    public override void setWork() {
        base.setWork();
        // In the guide's work step the knife starts after MyDelayAction's delay of 1; otherwise it
        // starts at once.
        if (Global.curGuideStep == Guide.GUIDE_STEP_4_WORK) {
            MyDelayAction.Add(gameObject, 1, () => scCurKnife.setWork());
        } else {
            scCurKnife.setWork();
        }
    }

    public override void setIdle() {
        base.setIdle();
        scCurKnife.setIdle();
    }

}
