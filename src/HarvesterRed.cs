/// <summary>
/// Red harvester, machine 108, with head parts 109 to 111 at indices 0 to 2, each using a red
/// potato knife. On wake it equips the head recorded in Global.dicHarvesterPartEquip and goes idle.
/// Every movement step from the base handler is followed by turning the knife's wheel with the
/// body's forward speed.
/// </summary>
public class HarvesterRed : BaseHarvester
{
    protected override void myawake()
    {
        machineID = 108;
        base.myawake();

        setCubeCamera();
        setFrontHeadLevel(Global.dicHarvesterPartEquip[machineID]);
    }

    protected override string GetHeadName(int level)
    {
        return "HeadRed" + (level + 1);
    }

    public override void setFrontHeadLevel(int id)
    {
        base.setFrontHeadLevel(id);

        scCurKnife = trCurKnife.GetComponent<FrontKnifeRed>();
        scCurKnife.setHarvester(this);
        setIdle();
    }

    protected override void machineHandle(float hValue, float vValue, MOVE_TYPE moveType)
    {
        // The cast holds because setFrontHeadLevel here always assigns a FrontKnifeRed.
        base.machineHandle(hValue, vValue, moveType);
        ((FrontKnifeRed)scCurKnife).updateWheel(rigidbody); 
    }

    protected override float getRotate2MoveLength()
    {
        int index = getPartIndex(getToolId());
        if (index == 0)
        {
            return 0.3f;
        }

        if (index == 1)
        {
            return 3.2f;
        }

        // Index 2 and any other index give 7.
        return 7;
    }

    protected override int getPartIndex(int id)
    {
        switch (id)
        {
            case 109: return 0;
            case 110: return 1;
            case 111: return 2;
            default: return base.getPartIndex(id);
        }
    }
}
