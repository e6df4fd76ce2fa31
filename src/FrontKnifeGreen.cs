/*
 * Knife head limited by AbleType to corn.
 */
using UnityEngine;

public class FrontKnifeGreen : BaseKnife{


    void Awake()
    {
        AbleType = new Cons.ProType[]{Cons.ProType.Corn};
    }
}
