/// <summary>
/// Yellow harvester, machine 104, with head parts 105 to 107 at indices 0 to 2, each using a yellow
/// knife. On wake it equips the head recorded in Global.dicHarvesterPartEquip and goes idle.
/// </summary>
public class HarvesterYellow : BaseHarvester
{
    protected override void myawake()
    {
        machineID = 104;
        base.myawake();

        setCubeCamera();
        setFrontHeadLevel(Global.dicHarvesterPartEquip[machineID]);
    }

    protected override string GetHeadName(int level)
    {
        return "HeadYellow" + (level + 1);
    }

    public override void setFrontHeadLevel(int id)
    {
        base.setFrontHeadLevel(id);

        scCurKnife = trCurKnife.GetComponent<FrontKnifeYellow>();
        scCurKnife.setHarvester(this);
        setIdle();
    }

    protected override float getRotate2MoveLength()
    {
        int index = getPartIndex(getToolId());
        if (index == 0)
        {
            return 1f;
        }

        if (index == 1)
        {
            return 9;
        }

        // Index 2 and any other index give 14.
        return 14;
    }

    protected override int getPartIndex(int id)
    {
        switch (id)
        {
            case 105: return 0;
            case 106: return 1;
            case 107: return 2;
            default: return base.getPartIndex(id);
        }
    }
}
