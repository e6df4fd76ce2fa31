/// <summary>
/// Green harvester, machine 112, with head parts 113 to 121 mapped to indices 0 to 8. The index
/// picks the knife component: 0 to 2 corn knives, 3 to 5 wheat and pea knives, 6 to 8 potato
/// knives. On wake it sets its id, sets up the camera cube, and equips the head stored for it in
/// Global.dicHarvesterPartEquip. Every equip links the knife back to this harvester and puts the
/// machine idle.
/// </summary>
public class HarvesterGreen : BaseHarvester{

    protected override void myawake()
    {
        // Set before base.myawake and before the dictionary lookup below, which is keyed on it.
        machineID = 112;
        base.myawake();

        setCubeCamera();
        setFrontHeadLevel(Global.dicHarvesterPartEquip[machineID]);
    }

    protected override string GetHeadName(int level)
    {
        return "HeadGreen" + (level + 1);
    }

    public override void setFrontHeadLevel(int id)
    {
        base.setFrontHeadLevel(id);

        // For example, part 117 gives index 4, so the yellow knife component is used.
        int index = getPartIndex(id);
        if (index < 3)
        {
            scCurKnife = trCurKnife.GetComponent<FrontKnifeGreen>();
        }
        else if (index < 6)
        {
            scCurKnife = trCurKnife.GetComponent<FrontKnifeYellow>();
        }
        else
        {
            scCurKnife = trCurKnife.GetComponent<FrontKnifeRed>();
        }

        scCurKnife.setHarvester(this);
        setIdle();
    }

    protected override float getRotate2MoveLength()
    {
        int index = getPartIndex(getToolId());
        if (index == 0)
        {
            return 1.5f;
        }

        if (index == 1)
        {
            return 10;
        }

        if (index == 2)
        {
            return 16;
        }

        if (index == 3)
        {
            return 1;
        }

        if (index == 4)
        {
            return 9;
        }

        if (index == 5)
        {
            return 14;
        }

        if (index == 6)
        {
            return 0.2f;
        }

        if (index == 7)
        {
            return 4;
        }

        // Index 8, and any index base.getPartIndex returns for unlisted ids, falls through to 12.
        return 12;
    }

    protected override int getPartIndex(int id)
    {
        switch (id)
        {
            case 113: return 0;
            case 114: return 1;
            case 115: return 2;
            case 116: return 3;
            case 117: return 4;
            case 118: return 5;
            case 119: return 6;
            case 120: return 7;
            case 121: return 8;
            default: return base.getPartIndex(id);
        }
    }
 

}
