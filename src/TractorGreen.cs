/*
 * Green tractor, machine 102, whose getRotate2MoveLength gives a fixed length per attached tool
 * type, and 0 when no tool is attached.
 */
using UnityEngine;

public class TractorGreen : BaseTractor{

    protected override void myawake()
    {
        machineID = 102;

        base.myawake();
    }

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
            return 0.8f;
        }

        if (tool.getToopType() == (int)Cons.PartType.Sprayer_Wheat)
        {
            return 3.5f;
        }

        // The corn seeder returns 0 here, while the blue and red tractors use -0.1.
        if (tool.getToopType() == (int)Cons.PartType.Seeder_Corn)
        {
            return 0;
        }

        if (tool.getToopType() == (int)Cons.PartType.Seeder_Pea)
        {
            return 2f;
        }

        if (tool.getToopType() == (int)Cons.PartType.Seeder_Potato)
        {
            return 9;
        }

        if (tool.getToopType() == (int)Cons.PartType.Plough_Middle_Harrow)
        {
            // The middle harrow uses -0.1 here, against -0.5 on the blue tractor.
            return -0.1f;
        }

        if (tool.getToopType() == (int)Cons.PartType.Plough_Rotate)
        {
            return 0.25f;
        }

        // Unlisted tool types return 1.5.
        return 1.5f;
    }
}
