using UnityEngine;

/// <summary>
/// The game's own wheel. No physics engine runs here, so each wheel moves its vehicle (the nearest
/// parent with a Rigidbody) by its share: motor torque speeds it up along its forward, brake torque
/// slows it, the speed is capped at m_maxSpeed, and SteerAngle turns it (a wheel behind the
/// vehicle's centre turns it the other way, and reversing turns it REVERSE_TURN times as sharply).
/// </summary>
public class WheelColliderSource : MonoBehaviour {

    /// <summary>
    /// Speed change per second for one unit of torque on a vehicle's only wheel.
    /// </summary>
    private const float TORQUE_ACC = 0.01f;

    private const float WHEEL_BASE = 3f;

    /// <summary>
    /// So auto-work's K-turn (AutoMachine: reverse quarter-turn, run-out, forward quarter-turn)
    /// steps sideways by about the run-out plus 3; a header's or tool's Knife (in its view) is a
    /// little wider than the step its run-out gives.
    /// </summary>
    private const float REVERSE_TURN = 2.5f;

    public float m_maxSpeed;

    private float m_motorTorque;
    private float m_brakeTorque;
    private float m_steerAngle;

    private Transform trBody;
    private float share;
    private float side;

    public float MotorTorque {
        get { return m_motorTorque; }
        set { m_motorTorque = value; }
    }

    public float BrakeTorque {
        get { return m_brakeTorque; }
        set { m_brakeTorque = value; }
    }

    public float SteerAngle {
        get { return m_steerAngle; }
        set { m_steerAngle = value; }
    }

    void Start() {
        trBody = transform.parent;
        while (trBody.GetComponents<Rigidbody>().Length == 0) {
            trBody = trBody.parent;
        }
        share = 1f / trBody.GetComponentsInChildren<WheelColliderSource>().Length;
        side = trBody.InverseTransformPoint(transform.position).z < 0 ? -1 : 1;
    }

    void FixedUpdate() {
        float dt = Time.fixedDeltaTime;
        Rigidbody body = trBody.rigidbody;
        float speed = Vector3.Dot(body.velocity, trBody.forward);

        speed += m_motorTorque * TORQUE_ACC * share * dt;
        float brake = m_brakeTorque * TORQUE_ACC * share * dt;
        if (Mathf.Abs(speed) <= brake) {
            speed = 0;
        } else {
            speed -= speed > 0 ? brake : -brake;
        }
        speed = Mathf.Clamp(speed, -m_maxSpeed, m_maxSpeed);

        float tan = Mh.sinDeg(m_steerAngle) / Mh.cosDeg(m_steerAngle);
        trBody.Rotate(0, side * speed * tan / WHEEL_BASE * (speed < 0 ? REVERSE_TURN : 1) * Mathf.Rad2Deg * share * dt, 0);

        body.velocity = trBody.forward * speed;
        trBody.position += body.velocity * share * dt;
    }
}
