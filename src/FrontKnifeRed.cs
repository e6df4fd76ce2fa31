/*
 * Potato knife head that also spins its wheel to match the body's forward speed.
 */
using UnityEngine;

public class FrontKnifeRed : BaseKnife
{

    private static float wheelRotationRatio = 0.05f;
    public Transform trWheel;

    void Awake()
    {
        AbleType = new Cons.ProType[] { Cons.ProType.Potato };
    }


    public void updateWheel(Rigidbody rigid)
    {
        // Only the velocity along forward counts, so reversing turns the wheel backward.
        // wheelRotationRatio scales that speed into the rotation amount.
        float speed = Vector3.Dot(rigid.transform.forward, rigid.velocity);
        trWheel.RotateAround(trWheel.right, speed * wheelRotationRatio);
    }
}
