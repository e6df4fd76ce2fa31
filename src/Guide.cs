/*
 * Drives the step-based tutorial. SendMessage records the current step in Global.curGuideStep,
 * saves it, locks UI input behind the guide, shows the guide panel for that step and creates or
 * destroys helper objects in the farm scene. Start resumes a saved step by mapping it to the first
 * step of its stage. SendGuideNotification forwards UI event codes from 1000 upward to
 * DialogGuide, and SendHint shows the panel for hint codes without changing the step. The helper
 * lines, arrows and colliders are prefabs from Resources/Guide whose transforms are kept in fields
 * so later steps can destroy them.
 */
using UnityEngine;

public class Guide : MonoBehaviour
{
    /// <summary>
    /// Step numbers group the stages: 1 to 19 first farm work, 51 to 58 missions, 101 to 119 cattle
    /// ranch, 201 to 213 milk mill, 401 to 411 train station and 501 to 506 farm; Start compares
    /// ranges of these, so new steps must keep each stage's numbers together.
    /// </summary>
    public const int GUIDE_STEP_1_INIT = 1;//没有任何操作的初始化步骤，默认使用
    public const int GUIDE_STEP_2_VSLIDER = 2;//点击虚拟摇杆，接触新手屋
    public const int GUIDE_STEP_3_STEEL = 3;//离开新手屋
    public const int GUIDE_STEP_4_WORK = 4;//开始播种
    public const int GUIDE_STEP_5_GO_TO_HARVEST = 5;//前往收获
    public const int GUIDE_STEP_6_HARVEST_ALL = 6;//全部收获
    public const int GUIDE_STEP_7_START_SEED = 7;//全图播种
    public const int GUIDE_STEP_8_SWITCH_MACHINE = 8;//切换新的机器
    public const int GUIDE_STEP_9_WORK = 9;//全图播种
    public const int GUIDE_STEP_10_CULTVATION_FINISH = 10;//播种完成
    public const int GUIDE_STEP_11_STORE = 11;//前往杂货店
    public const int GUIDE_STEP_12_CHOOSE_SEEDER = 12;//选择播种机
    public const int GUIDE_STEP_13_BUY_SEEDER = 13;//购买播种机
    public const int GUIDE_STEP_14_BUY_SEEDER_COMFIRM = 14;//确认购买播种机
    public const int GUIDE_STEP_15_LOAD_SEEDER = 15;//装载播种机
    public const int GUIDE_STEP_16_QUIT_STORE = 16;//离开商店
    public const int GUIDE_STEP_17_NEED_SEED = 17;//种子不足
    public const int GUIDE_STEP_18_WORK = 18;//开始播种
    public const int GUIDE_STEP_19_SEED_FINISH = 19;//播种完成
    public const int GUIDE_STEP_51_START_MISSION = 51;//前往任务建筑
    public const int GUIDE_STEP_52_MISSION = 52;//任务面板
    public const int GUIDE_STEP_53_MISSION_CHOOSE = 53;//选择第一个任务
    public const int GUIDE_STEP_54_MISSION_ACCEPT = 54;//接受任务
    public const int GUIDE_STEP_55_MISSION_UPGRADE = 55;//任务升级
    public const int GUIDE_STEP_56_MISSION_CLOSE = 56;//关闭任务对话框
    public const int GUIDE_STEP_57_SWITCH_TOOL = 57;//切换播种机
    public const int GUIDE_STEP_58_MISSION_FINISH = 58;//任务完成
    public const int GUIDE_STEP_101_CATTLE_RANCH_START = 101;//前往牛舍
    public const int GUIDE_STEP_102_CATTLE_RANCH_MAP = 102;//牛舍地图镜头
    public const int GUIDE_STEP_103_CATTLE_RANCH_MAP_CATTLE = 103;//牛舍建筑
    public const int GUIDE_STEP_104_CATTLE_RANCH_MAP_CATTLE_OVERVIEW = 104;//牛舍概述
    public const int GUIDE_STEP_105_CATTLE_RANCH_OVERVIEW = 105;//牛舍概述（进入牛舍内部）
    public const int GUIDE_STEP_106_CATTLE_RANCH_CONFIRM = 106;//点击确认
    public const int GUIDE_STEP_107_CATTLE_RANCH_NEED_COW = 107;//没有牛了，添加奶牛
    public const int GUIDE_STEP_108_CATTLE_RANCH_ADD_COW = 108;//添加奶牛
    public const int GUIDE_STEP_109_CATTLE_RANCH_COMFIRM_ADD = 109;//确认添加
    public const int GUIDE_STEP_110_CATTLE_RANCH_NEED_FEED = 110;//牛食物不足，需要喂牛
    public const int GUIDE_STEP_111_CATTLE_RANCH_DRAG_FEED = 111;//拖拽加速
    public const int GUIDE_STEP_112_CATTLE_RANCH_ACCELERATE = 112;//加速
    public const int GUIDE_STEP_113_CATTLE_RANCH_COMFIRM_ACCELERATE = 113;//加速牛产奶
    public const int GUIDE_STEP_114_CATTLE_RANCH_TAP_1 = 114;//点击牛舍
    public const int GUIDE_STEP_116_CATTLE_RANCH_UPGRADE = 116;//牛舍升级
    public const int GUIDE_STEP_117_CATTLE_RANCH_CLOSE = 117;//关闭牛舍界面
    public const int GUIDE_STEP_118_CATTLE_RANCH_QUIT = 118;//离开牛舍
    public const int GUIDE_STEP_119_CATTLE_RANCH_FINISH = 119;//牛舍引导结束
    public const int GUIDE_STEP_201_MILK_MILL_START = 201;//前往奶制品工厂
    public const int GUIDE_STEP_202_MILK_MILL_MAP = 202;//奶制品工厂地图
    public const int GUIDE_STEP_203_MILK_MILL_MAP_ICON = 203;//显示奶制品工厂图标
    public const int GUIDE_STEP_204_MILK_MILL_MAP_OVERVIEW = 204;//显示奶制品工厂概述
    public const int GUIDE_STEP_205_MILK_MILL_CLICK_BUILDING = 205;//点击进行生产
    public const int GUIDE_STEP_206_MILK_MILL_DRAG = 206;//拖拽进度条
    public const int GUIDE_STEP_207_MILK_MILL_ACC = 207;//点击确认
    public const int GUIDE_STEP_208_MILK_MILL_COMFIRM_ACC = 208;//点击确认
    public const int GUIDE_STEP_209_MILK_MILL_GAIN = 209;//领取生产回报
    public const int GUIDE_STEP_213_MILK_MILL_FINISH = 213;//结束加工
    public const int GUIDE_STEP_501_FARM_START = 501;//前往农庄
    public const int GUIDE_STEP_502_FARM_MAP = 502;//农庄地图
    public const int GUIDE_STEP_503_FARM_MAP_ICON = 503;//显示农庄图标
    public const int GUIDE_STEP_504_FARM_MAP_OVERVIEW = 504;//显示农庄概述
    public const int GUIDE_STEP_505_FARM_CLICK_BUILDING = 505;//点击农庄
    public const int GUIDE_STEP_506_FARM_FINISH = 506;//结束农庄

    public const int GUIDE_STEP_401_TRAIN_START = 401;//点击火车站
    public const int GUIDE_STEP_402_TRAIN_MAP = 402;//火车站地图
    public const int GUIDE_STEP_403_TRAIN_MAP_ICON = 403;//显示火车站图标
    public const int GUIDE_STEP_404_TRAIN_MAP_OVERVIEW = 404;//显示火车站概述
    public const int GUIDE_STEP_405_TRAIN_CLICK_BUILDING = 405;//点击火车站
    public const int GUIDE_STEP_406_TRAIN_DESC = 406;//显示火车站说明
    public const int GUIDE_STEP_407_TRAIN_BOX1 = 407;//点击运货的第一个箱子
    public const int GUIDE_STEP_408_TRAIN_BOX1_GAIN = 408;//领取运货报酬
    public const int GUIDE_STEP_409_TRAIN_DESC2 = 409;//显示火车站说明
    public const int GUIDE_STEP_410_TRAIN_DELIVER = 410;//点击发车
    public const int GUIDE_STEP_411_TRAIN_FINISH = 411;//火车站完成


    /// <summary>
    /// Hint codes, used with SendHint rather than SendMessage.
    /// </summary>
    public const int HINT_HARVEST_WORK = 10001;
    public const int HINT_CULTIVATE_WORK = 10002;
    public const int HINT_SEED_WORK = 10003;

    /* notification index from 1000 */
    public const int GUIDE_NOTIFICATION_VSLIDER = 1000;
    public const int GUIDE_NOTIFICATION_STEEL = 1001;
    public const int GUIDE_NOTIFICATION_WORK = 1002;
    public const int GUIDE_NOTIFICATION_HARVEST_ALL = 1003;
    public const int GUIDE_NOTIFICATION_MAP = 1004;
    public const int GUIDE_NOTIFICATION_MAP_CATTLE = 1005;
    public const int GUIDE_NOTIFICATION_MAP_OVERVIEW = 1006;
    public const int GUIDE_NOTIFICATION_CATTLE_RANCH_CLICK = 1007;
    public const int GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_OPEN = 1008;
    public const int GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_ADD_CLICK = 1009;
    public const int GUIDE_NOTIFICATION_COMFIRM = 1010;
    public const int GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_FEED = 1011;
    public const int GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_ACCELERATE = 1012;
    public const int GUIDE_NOTIFICATION_CATTLE_RANCH_TAP = 1013;
    public const int GUIDE_NOTIFICATION_SWITCH_MACHINE = 1014;
    public const int GUIDE_NOTIFICATION_CULTIVATE_ALL = 1016;
    public const int GUIDE_NOTIFICATION_STORE = 1017;
    public const int GUIDE_NOTIFICATION_STORE_CHOOSE_SEEDER = 1018;
    public const int GUIDE_NOTIFICATION_STORE_BUY_SEEDER = 1019;
    public const int GUIDE_NOTIFICATION_STORE_LOAD_SEEDER = 1020;
    public const int GUIDE_NOTIFICATION_STORE_QUIT = 1021;
    public const int GUIDE_NOTIFICATION_SEED_ALL = 1022;
    public const int GUIDE_NOTIFICATION_MISSION_CLICK = 1023;
    public const int GUIDE_NOTIFICATION_MISSION_NOTE_CLICK = 1024;
    public const int GUIDE_NOTIFICATION_MISSION_ACCEPT = 1025;
    public const int GUIDE_NOTIFICATION_MAP_MILK = 1026;
    public const int GUIDE_NOTIFICATION_DIALOG_PRODUCE_MILK_OPEN = 1027;
    public const int GUIDE_NOTIFICATION_DIALOG_PRODUCE_DRAG = 1028;
    public const int GUIDE_NOTIFICATION_DIALOG_PRODUCE_ACC = 1029;
    public const int GUIDE_NOTIFICATION_DIALOG_PRODUCE_GAIN = 1030;

    public const int GUIDE_NOTIFICATION_MAP_FARM = 1031;
    public const int GUIDE_NOTIFICATION_FARM_CLICK = 1032;

    public const int GUIDE_NOTIFICATION_MAP_TRAIN = 1033;
    public const int GUIDE_NOTIFICATION_TRAIN_CLICK = 1034;

    /// <summary>
    /// Supply notifications share the numbering from 1000 upward with the other notifications and
    /// go through SendGuideNotification the same way.
    /// </summary>
    public const int GUIDE_SUPPLY_NOTIFICATION_CATTLE_RANCH_DIALOG_ACCELERATE_FAIL = 1035;
    public const int GUIDE_SUPPLY_NOTIFICATION_MISSION_UPGRADE = 1036;
    public const int GUIDE_SUPPLY_NOTIFICATION_DIALOG_CLOSE = 1037;

    public const int GUIDE_NOTIFICATION_TRAIN_BOX_CLICK = 1038;
    public const int GUIDE_NOTIFICATION_TRAIN_BOX_GAIN = 1039;
    public const int GUIDE_NOTIFICATION_TRAIN_BOX_DELIVER = 1040;
    public const int GUIDE_NOTIFICATION_HOUSE_MODE_QUIT = 1041;
    public const int GUIDE_NOTIFICATION_SWITCH_TOOL = 1042;
    public const int GUIDE_NOTIFICATION_MISSION_SHOW_WOMAN = 1043;

    public const int GUIDE_NOTIFICATION_COW_FULL = 1044;
    public const int GUIDE_NOTIFICATION_CREAM_FINISH = 1045;

    /// <summary>
    /// Set in Awake; other components reach the guide through this static, for example the confirm
    /// dialog's OK button.
    /// </summary>
    public static Guide instance;

    /// <summary>
    /// Scene helpers created by the steps in SendMessage; a null field means that helper is not
    /// present. Destroyed objects compare equal to null under Unity's overloaded equality once
    /// destroyed, so the null checks before Destroy also skip helpers already removed.
    /// </summary>
    private Transform trFarmLine1, trFarmLine2, trFarmArrow1, trFarmArrow2, trFarmCollider1, trFarmCollider2;
    /// <summary>
    /// Public anchors that the farm arrows are parented to; nothing in this class assigns them.
    /// </summary>
    public Transform trFarmArrowCube1, trFarmArrowCube2;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        /* 从默认界面跳转的特殊处理 */
        if (Global.curGuideStep <= GUIDE_STEP_1_INIT)
        {
            // Resumes a saved tutorial by restarting its stage rather than the exact step: saved
            // steps 1 or lower restart at 1, 2 to 5 at 4, 6 to 9 at 7, 10 to 15 at 11, 16 to 18 at
            // 17, 19 to 54 at 51, 101 to 115 at 101, 116 to 209 at 201, 401 to 406 at 401 and 501
            // to 504 at 501. For example, a saved step 8 is below 10 and sends step 7. Any other
            // saved value, such as 58 or 411, sends nothing, so curGuideStep keeps its saved value
            // and no panel is shown.
            SendMessage(GUIDE_STEP_1_INIT);
        }
        else if(Global.curGuideStep < GUIDE_STEP_6_HARVEST_ALL)
        {
            SendMessage(GUIDE_STEP_4_WORK);
        }
        else if(Global.curGuideStep< GUIDE_STEP_10_CULTVATION_FINISH)
        {
            SendMessage(GUIDE_STEP_7_START_SEED);
        }
        else if (Global.curGuideStep < GUIDE_STEP_16_QUIT_STORE)
        {
            SendMessage(GUIDE_STEP_11_STORE);
        }
        else if (Global.curGuideStep < GUIDE_STEP_19_SEED_FINISH)
        {
            SendMessage(GUIDE_STEP_17_NEED_SEED);
        }
        else if (Global.curGuideStep < GUIDE_STEP_55_MISSION_UPGRADE)
        {
            // Saved step 19, the end of the seeding stage, lands here and starts the mission stage
            // at 51.
            SendMessage(GUIDE_STEP_51_START_MISSION);
        }
        else if (Global.curGuideStep >= GUIDE_STEP_101_CATTLE_RANCH_START && Global.curGuideStep<GUIDE_STEP_116_CATTLE_RANCH_UPGRADE)
        {
            SendMessage(GUIDE_STEP_101_CATTLE_RANCH_START);
        }
        /* 牛舍新手阶段关闭进入牛舍引导 */
        else if (Global.curGuideStep >= GUIDE_STEP_116_CATTLE_RANCH_UPGRADE && Global.curGuideStep <= GUIDE_STEP_209_MILK_MILL_GAIN)
        {
            // Steps 116 to 209 span the end of the cattle ranch stage and the whole milk mill
            // stage, and all restart at 201.
            SendMessage(GUIDE_STEP_201_MILK_MILL_START);
        }
        else if (Global.curGuideStep >= GUIDE_STEP_401_TRAIN_START && Global.curGuideStep < GUIDE_STEP_407_TRAIN_BOX1)
        {
            SendMessage(GUIDE_STEP_401_TRAIN_START);
        }
        else if (Global.curGuideStep >= GUIDE_STEP_501_FARM_START && Global.curGuideStep < GUIDE_STEP_505_FARM_CLICK_BUILDING)
        {
            SendMessage(GUIDE_STEP_501_FARM_START);
        }
	}

    public void SendHint(int hint)
    {
        // Reuses the step panel for a hint code without touching curGuideStep, the saved progress
        // or input locking.
        ShowGuidePanel(hint);
    }

    public void CloseHint()
    {
        // Does nothing when no guide panel exists yet.
        if (DialogGuide.instance != null)
        {
            DialogGuide.instance.CloseHint();
        }
    }

    public void SendMessage(int msg)
    {
        Debug.Log("guide sendmessage " + msg);
        // The step is stored and written to preferences before anything else, so Start resumes
        // from it on the next run even if a later line throws.
        Global.curGuideStep = msg;
        PrefHandle.WriteGuide();

        // Input stays locked to the guide for every step except the four stage-finish steps below,
        // which turn it back on.
        UIEventListener.isGuideEnable = false;

        ShowGuidePanel(msg);

        switch (msg)
        {
            case GUIDE_STEP_1_INIT:
                // Step 1 adds the first farm collider; step 5 destroys it when the route line and
                // arrow appear.
                CreateFarmCollider1();
                break;
            case GUIDE_STEP_5_GO_TO_HARVEST:
                CreateFarmLine1();
                CreateFarmArrow1();
                if (trFarmCollider1 != null)
                {
                    Destroy(trFarmCollider1.gameObject);
                }
                break;
            // Arriving at harvest-all removes the step 5 line and arrow; the null checks skip
            // anything already gone or never created.
            case GUIDE_STEP_6_HARVEST_ALL:
                if (trFarmLine1 != null)
                {
                    Destroy(trFarmLine1.gameObject);
                }
                if (trFarmArrow1 != null)
                {
                    Destroy(trFarmArrow1.gameObject);
                }
                break;
            // Steps 7, 11 and 17 all request the second collider, which stays until step 19
            // destroys it.
            case GUIDE_STEP_7_START_SEED:
            case GUIDE_STEP_11_STORE:
                CreateFarmCollider2();
                break;
            // Steps 9 and 18 add the second line and arrow, which steps 10 and 19 remove again.
            case GUIDE_STEP_9_WORK:
            case GUIDE_STEP_18_WORK:
                CreateFarmLine2();
                CreateFarmArrow2();
                break;
            case GUIDE_STEP_10_CULTVATION_FINISH:
                if (trFarmLine2 != null)
                {
                    Destroy(trFarmLine2.gameObject);
                }
                if (trFarmArrow2 != null)
                {
                    Destroy(trFarmArrow2.gameObject);
                }
                break;
            // Resuming the seed-shortage stage comes here from Start, so the collider and the
            // machine placement are redone on every resume.
            case GUIDE_STEP_17_NEED_SEED:
                /* 为了点击方便，挪动机器的地图位置 */
                CreateFarmCollider2();
                
                // The call returns machine 102, which is moved at once with no null check.
                BaseMachine machine = Machines.instance.getMachineById(102);
                machine.transform.localPosition = new Vector3(142, 0, -58.5f);

                break;
            // The end of the farm stage clears every second-stage helper, including the shared
            // collider.
            case GUIDE_STEP_19_SEED_FINISH:
                if (trFarmLine2 != null)
                {
                    Destroy(trFarmLine2.gameObject);
                }
                if (trFarmArrow2 != null)
                {
                    Destroy(trFarmArrow2.gameObject);
                }
                if (trFarmCollider2 != null)
                {
                    Destroy(trFarmCollider2.gameObject);
                }
                break;
            // Entering the cattle ranch or farm stage pulls in the small picture panel if it is
            // open.
            case GUIDE_STEP_101_CATTLE_RANCH_START:
            case GUIDE_STEP_501_FARM_START:
                if(SmallPic.instance.isOpened())
                {
                    SmallPic.instance.pullIn();
                }
                break;
            // Each stage's last step re-enables normal input; Start never resumes at these steps.
            case GUIDE_STEP_58_MISSION_FINISH://等待回报结束
            case GUIDE_STEP_213_MILK_MILL_FINISH:
            case GUIDE_STEP_411_TRAIN_FINISH:
            case GUIDE_STEP_506_FARM_FINISH:
                UIEventListener.isGuideEnable = true;
                break;
            default:
                break;
        }
    }

    public void SendGuideNotification(int note)
    {
        // Notifications are dropped when no guide panel exists, so UI code can send them at any
        // time, as the confirm dialog does on every OK.
        if (DialogGuide.instance != null)
        {
            DialogGuide.instance.SendNotification(note);
        }
    }

    private void ShowGuidePanel(int msg)
    {
        // The panel is created on first use from Resources/Guide/PanelGuide under MainContainer,
        // with zero local position and unit scale. Init is called on DialogGuide.instance straight
        // after Instantiate, so the prefab's DialogGuide must set that static while being
        // instantiated.
        if (DialogGuide.instance == null)
        {
            /* load main panel */
            Object prefab = Resources.Load("Guide/PanelGuide");
            GameObject guideObj = Instantiate(prefab) as GameObject;
            guideObj.transform.parent = MainContainer.instance.transform;
            guideObj.transform.localPosition = Vector3.zero;
            guideObj.transform.localScale = Vector3.one;
            DialogGuide.instance.Init(msg);
        }
        else
        {
            DialogGuide.instance.Init(msg);
        }
    }

    private void CreateFarmLine1()
    {
        // Lines and colliders are parented to the guide object, so they share its lifetime; each
        // call instantiates a new copy and overwrites the field.
        Object prefab = Resources.Load("Guide/FarmLine1");
        GameObject line = Instantiate(prefab) as GameObject;
        line.transform.parent = this.transform;
        trFarmLine1 = line.transform;
    }

    private void CreateFarmLine2()
    {
        Object prefab = Resources.Load("Guide/FarmLine2");
        GameObject line = Instantiate(prefab) as GameObject;
        line.transform.parent = this.transform;
        trFarmLine2 = line.transform;
    }

    private void CreateFarmArrow1()
    {
        // Both arrows use the same prefab and differ only in the anchor cube they are parented
        // under.
        Object prefab = Resources.Load("Guide/FarmArrow");
        GameObject arrow = Instantiate(prefab) as GameObject;
        arrow.transform.parent = trFarmArrowCube1;
        trFarmArrow1 = arrow.transform;
    }

    private void CreateFarmArrow2()
    {
        Object prefab = Resources.Load("Guide/FarmArrow");
        GameObject arrow = Instantiate(prefab) as GameObject;
        arrow.transform.parent = trFarmArrowCube2;
        trFarmArrow2 = arrow.transform;
    }

    private void CreateFarmCollider1()
    {
        Object prefab = Resources.Load("Guide/FarmCollider1");
        GameObject go = Instantiate(prefab) as GameObject;
        go.transform.parent = this.transform;
        trFarmCollider1 = go.transform;
    }

    private void CreateFarmCollider2()
    {
        // Only this create helper returns early when its object already exists, so repeated
        // requests keep a single collider.
        if (trFarmCollider2 == null)
        {
            Object prefab = Resources.Load("Guide/FarmCollider2");
            GameObject go = Instantiate(prefab) as GameObject;
            go.transform.parent = this.transform;
            trFarmCollider2 = go.transform;
        }
    }
}
