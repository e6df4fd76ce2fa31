/*
 * Knife head for wheat and peas that turns its wheel around the knife's right axis while isWorked
 * is set.
 */
using UnityEngine;

public class FrontKnifeYellow : BaseKnife
{
    private const float rotationSpeed = 5f; // 下拨轮速度， 度/秒

    public Transform wheel;

    void Awake()
    {
        AbleType = new Cons.ProType[] { Cons.ProType.Wheat, Cons.ProType.Pea };
    }

    void FixedUpdate()
    {
        if (isWorked)
        {
            // The degrees-per-second constant is converted to radians and scaled by frame time.
            wheel.RotateAround(knife.transform.right, rotationSpeed * Mathf.Deg2Rad * Time.deltaTime);
        }
    }
}
