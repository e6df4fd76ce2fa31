/*
 * Blue tractor, machine 101, that scrolls its wheel texture with forward speed on every update.
 * getRotate2MoveLength returns a length for the attached tool type.
 */
using UnityEngine;

public class TractorBlue : BaseTractor{

    public Transform trWheel;


    protected override void myawake()
    {
        machineID = 101;

        base.myawake();
        
    }

    protected override void myupdate()
    {
        base.myupdate();

        wheelUV(trWheel);
    }

    private void wheelUV(Transform trWheel)
    {
        // Forward speed is divided by 50 and subtracted per second, so forward motion moves the
        // offset toward negative x.
        float speed = Vector3.Dot(rigidbody.velocity, transform.forward);
        speed /= 50;

        // With no wheel assigned, the texture is left alone.
        if (trWheel != null)
        {
            Vector2 offset = trWheel.renderer.materials[0].mainTextureOffset;
            offset.x -= speed * Time.deltaTime;

            // Both loops keep offset.x within -0.031 to 0 by wrapping in 0.031 steps, e.g. -0.035
            // becomes -0.004 and 0.01 becomes -0.021.
            while (offset.x < -0.031f)
            {
                offset.x += 0.031f;
            }

            while (offset.x > 0)
            {
                offset.x -= 0.031f;
            }

            trWheel.renderer.materials[0].mainTextureOffset = offset;
        }
    }

 
    /// <summary>
    /// Returns 0 without a tool, a fixed value for each listed part type, and 1 for any other type.
    /// </summary>
    protected override float getRotate2MoveLength()
    {
        if (tool == null)
        {
            return 0;
        }

        if (tool.getToopType() == (int)Cons.PartType.Sprayer_Rice)
        {
            return 0;
        }

        if (tool.getToopType() == (int)Cons.PartType.Sprayer_Pea)
        {
            return 0.5f;
        }

        if (tool.getToopType() == (int)Cons.PartType.Sprayer_Wheat)
        {
            return 3.2f;
        }

        if (tool.getToopType() == (int)Cons.PartType.Seeder_Corn)
        {
            return -0.1f;
        }

        if (tool.getToopType() == (int)Cons.PartType.Seeder_Pea)
        {
            return 1.5f;
        }

        if (tool.getToopType() == (int)Cons.PartType.Seeder_Potato)
        {
            return 8;
        }

        if (tool.getToopType() == (int)Cons.PartType.Plough_Middle_Harrow)
        {
            return -0.5f;
        }

        if (tool.getToopType() == (int)Cons.PartType.Plough_Rotate)
        {
            return 0.25f;
        }

        return 1;
    }
}
