/*
 * Drives a tractor and carries one mounted tool. The fixed update uses the same mode priority as
 * the harvester: automatic work, automatic moving, manual input for the current machine, otherwise
 * brakes. Each handled step also forwards steering and throttle to the tool, and work and idle
 * states follow to it. Loading parents the tool under a mount picked by its class; unloading
 * detaches it, and the destroy path also removes its object.
 */
using UnityEngine;

public class BaseTractor : AutoMachine {
    protected Transform trTool;
    protected Transform trCubeTool;

    public Transform trCubeSeeder;
    public Transform trCubeCultivator;
    public Transform trCubeSpreader;

    public Transform trWheel1;
    public Transform trWheel2;
    public Transform trWheel3;

    protected WheelColliderSource wheelCollider1;
    protected WheelColliderSource wheelCollider2;
    protected WheelColliderSource wheelCollider3;

    public Vector3 rigCenter;

    protected override void myawake() {
        base.myawake();
        setCubeCamera();
        initWheelCollider();
        rigCenter = rigidbody.centerOfMass;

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
        // Zero throttle plays idle even while working; nothing plays outside machine view or for
        // another tractor.
        if (Global.curCameraMode.Peek() != Cons.CameraMode.Machine || Machines.instance.getCurMachine() != this) {
            return;
        }
        if (curVValue == 0) {
            SoundManager.instance.PlayCarSound(SoundManager.CAR_SOUND.TRACTOR_IDLE);
        } else if (isWork) {
            SoundManager.instance.PlayCarSound(SoundManager.CAR_SOUND.TRACTOR_WORK);
        } else {
            SoundManager.instance.PlayCarSound(SoundManager.CAR_SOUND.TRACTOR_RUN);
        }
    }

    protected override void StartSound() {
        if (isWork) {
            SoundManager.instance.PlayCarStartSound(SoundManager.CAR_SOUND.TRACTOR_WORK_START);
        } else {
            SoundManager.instance.PlayCarStartSound(SoundManager.CAR_SOUND.TRACTOR_RUN_START);
        }
    }

    protected void initWheelCollider() {
        wheelCollider1 = trWheel1.gameObject.GetComponent<WheelColliderSource>();
        wheelCollider2 = trWheel2.gameObject.GetComponent<WheelColliderSource>();
        wheelCollider3 = trWheel3.gameObject.GetComponent<WheelColliderSource>();
    }

    public override void loadDevice(BaseTool tool, bool init) {
        base.loadDevice(tool, init);
        // Seeders and cultivators have their own mounts; any other tool goes on the spreader
        // mount.
        if (tool is Seeder) {
            trCubeTool = trCubeSeeder;
        } else if (tool is Cultivator) {
            trCubeTool = trCubeCultivator;
        } else {
            trCubeTool = trCubeSpreader;
        }
        trTool = tool.transform;
        // The tool snaps to the mount with zero local offset and rotation, and the tractor's
        // motion is cleared.
        trTool.parent = trCubeTool;
        trTool.localPosition = Vector3.zero;
        trTool.localEulerAngles = Vector3.zero;
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        // loadMachine runs only when the chosen mount field holds a transform.
        if (trCubeTool != null) {
            tool.loadMachine(this);
        }
    }

    public override void unloadDevice() {
        // The base call clears isLoadDevice, saves and idles the tool; only then are mount
        // children released and the tool reference dropped.
        base.unloadDevice();
        trCubeTool.DetachChildren();
        tool = null;
    }

    public override void unloadAndDestroyDevice() {
        // The base path reaches this class's unloadDevice, clearing tool, but trTool still holds
        // the transform destroyed here.
        base.unloadAndDestroyDevice();
        DestroyImmediate(trTool.gameObject);
    }

    public BaseTool getTool() {
        return tool;
    }

    public override void setIdle() {
        base.setIdle();
        if (isLoadDevice && tool != null) {
            tool.setIdle();
        }
    }

    public override void setWork() {
        base.setWork();
        if (isLoadDevice && tool != null) {
            tool.setWork();
        }
    }

    protected override Vector3 GetMachineTail() {
        // Needs a mounted tool; the tail point is the tool's.
        return getTool().GetTail();
    }

    protected override void machineHandle(float hValue, float vValue, MOVE_TYPE moveType) {
        base.machineHandle(hValue, vValue, moveType);
        if (tool != null) {
            tool.toolHandle(hValue, vValue);
        }
    }

    protected override void machineBrake() {
        base.machineBrake();
        // Only wheels 1 and 2 get torque here, so only they are braked.
        wheelCollider1.MotorTorque = 0;
        wheelCollider2.MotorTorque = 0;

        wheelCollider1.BrakeTorque = 1200;
        wheelCollider2.BrakeTorque = 1200;
    }

    protected override void moveMachine(float hValue, float vValue, MOVE_TYPE moveType) {
        // Manual driving halves the cap while working, automatic moving uses maxSpeed and
        // automatic work caps at 5: maxSpeed 12 gives 6, 12 and 5.
        float curMaxSpeed = maxSpeed;
        switch (moveType) {
            case MOVE_TYPE.MANUAL:
                if (IsWork()) {
                    curMaxSpeed /= 2;
                }
                break;
            case MOVE_TYPE.AUTOMOVE:
                break;
            case MOVE_TYPE.AUTOWORK:
                curMaxSpeed = maxSpeed < 5f ? maxSpeed : 5f;
                break;
            default:
                break;
        }

        wheelCollider1.m_maxSpeed = curMaxSpeed;
        wheelCollider2.m_maxSpeed = curMaxSpeed;
        wheelCollider3.m_maxSpeed = curMaxSpeed;

        magnitude = rigidbody.velocity.magnitude;


        float MAX_ANGLE = 40;
        float MAX_ANGLE_FINAL = 10;

        float MAX_REVERSE_ANGLE = 50;
        float MAX_REVERSE_ANGLE_FINAL = 20;
        float curAngle = MAX_ANGLE;
        if (isSameDirect(vValue)) {
            // At rest both isSameDirect checks pass, so standstill takes this reverse branch with
            // a halved cap.
            if (isSameDirect(-1)) {
                curMaxSpeed /= 2;

                wheelCollider1.m_maxSpeed = (curMaxSpeed);
                wheelCollider2.m_maxSpeed = (curMaxSpeed);
                wheelCollider3.m_maxSpeed = (curMaxSpeed);

                // Reverse angle narrows from 50 to 20 as speed goes from 0 to 20, so speed 10
                // gives 35.
                curAngle = MAX_REVERSE_ANGLE - (MAX_REVERSE_ANGLE - MAX_REVERSE_ANGLE_FINAL) * magnitude / 20;
            } else {
                // Forward angle goes from 40 to 10 the same way, so speed 10 gives 25.
                curAngle = MAX_ANGLE - (MAX_ANGLE - MAX_ANGLE_FINAL) * magnitude / 20;
            }
        } else {
            curAngle = 0;
        }

        // Wheels 1 and 2 steer with the input's own sign; opposing throttle has already zeroed the
        // angle above.
        wheelCollider1.SteerAngle = hValue * curAngle;
        wheelCollider2.SteerAngle = hValue * curAngle;

        bool sameDirect = isSameDirect(vValue);

        if (Mathf.Abs(vValue) > 0.05f) {
            if (sameDirect) {
                // Torque rises then falls: with cap 8, speed under 1.6 gets 300 per unit of
                // throttle, under 2 gets 500, under 4 gets 700, under 6 gets 400, otherwise 100.
                if (magnitude < curMaxSpeed / 5) {
                    wheelCollider1.MotorTorque = vValue * 300;
                    wheelCollider2.MotorTorque = vValue * 300;
                } else if (magnitude < curMaxSpeed / 4) {
                    wheelCollider1.MotorTorque = vValue * 500;
                    wheelCollider2.MotorTorque = vValue * 500;
                } else if (magnitude < curMaxSpeed / 2) {
                    wheelCollider1.MotorTorque = vValue * 700;
                    wheelCollider2.MotorTorque = vValue * 700;
                } else if (magnitude < curMaxSpeed * 3 / 4) {
                    wheelCollider1.MotorTorque = vValue * 400;
                    wheelCollider2.MotorTorque = vValue * 400;
                } else {
                    wheelCollider1.MotorTorque = vValue * 100;
                    wheelCollider2.MotorTorque = vValue * 100;
                }

                wheelCollider1.BrakeTorque = 0;
                wheelCollider2.BrakeTorque = 0;
                rigidbody.AddForce(-1000 * rigidbody.velocity);
            } else {
                // Throttle against motion: 3000 torque, 1200 brake torque and a drag of 10000
                // times velocity.
                wheelCollider1.MotorTorque = vValue * 3000;
                wheelCollider2.MotorTorque = vValue * 3000;

                wheelCollider1.BrakeTorque = 1200;
                wheelCollider2.BrakeTorque = 1200;

                rigidbody.AddForce(-10000 * rigidbody.velocity);
            }
        } else {
            // Throttle within 0.05 of zero counts as released: no torque, brakes on.
            wheelCollider1.MotorTorque = 0;
            wheelCollider2.MotorTorque = 0;

            wheelCollider1.BrakeTorque = 1200;
            wheelCollider2.BrakeTorque = 1200;

            rigidbody.AddForce(-6000 * rigidbody.velocity);
        }

        // magnitude predates this step's forces; above the cap velocity scales by
        // curMaxSpeed/magnitude, e.g. 10 with cap 8 by 0.8, and manual driving scales spin by the
        // same ratio.
        if (magnitude != 0 && magnitude > curMaxSpeed) {
            rigidbody.velocity = rigidbody.velocity * curMaxSpeed / magnitude;
            if (moveType == MOVE_TYPE.MANUAL) {
                rigidbody.angularVelocity = rigidbody.angularVelocity * curMaxSpeed / magnitude;
            }
        }
        // Released throttle below speed 4 decays by 10% per step and stops under 0.5.
        if (Mathf.Abs(vValue) < 0.05f && magnitude < 4) {
            rigidbody.velocity *= 0.9f;
            if (magnitude < 0.5f) {
                rigidbody.velocity = Vector3.zero;
            }
        }
    }



}
