/*
 * Implements a hint button that, when clicked in Machine camera mode, points the player at the
 * next farm job. The order is harvest, then seed, then cultivate. Each job is first tried with the
 * current machine and tool, and only afterwards by switching machine or loading a tool. Every
 * branch that fires stops auto-work, idles the machine, sends one Guide hint and returns, so a
 * click gives at most one hint.
 */
using UnityEngine;

public class Hint : MonoBehaviour {
	public static Hint instance = null;
	void Awake () {
        instance = this;
        UIEventListener.Get(gameObject).onClick = clickHandle;
		// This check happens only once, in Awake. Once TimeService.nowSec is more than 259200 past
		// Global.StartGameTime, the button stops blinking for this session.
		if(TimeService.nowSec > Global.StartGameTime + 259200){
			transform.GetComponent<TweenAlpha>().enabled = false;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void processHint(){
		BaseMachine cur = Machines.instance.getCurMachine();
		//先检查有没有成熟的，如果有成熟的，先去收割		
		bool hasYellow = false;
		for(int i = 0;i < FarmGroupZx.lsActiveFarm.Count; i++){
			FarmZx farm = FarmGroupZx.lsActiveFarm[i];
			if(farm.isAnyWheatYellow()){
				hasYellow = true;
				break;
			}
		}
		// The first stage uses only the current machine: a ripe field with a harvester already
		// active gives the hint without switching anything.
		if(hasYellow && cur.isHarvester()){
			cur.stopAutoWork();
			cur.setIdle();
			Guide.instance.SendHint(Guide.HINT_HARVEST_WORK);
			return;
		}
		//先检查有没有可以播种的
		bool hasSeed = false;
		// If no seed is available, the whole seeding check is skipped and hasSeed stays false, so
		// the switching stage below cannot choose seeding either.
		Cons.ProType seed = Info.GetNextAvailableSeed();
		if(seed != Cons.ProType.EMPTY){
			for(int i = 0;i < FarmGroupZx.lsActiveFarm.Count; i++){
				FarmZx farm = FarmGroupZx.lsActiveFarm[i];
				// In this code, a farm with any cultivated wheat counts as ready to sow.
				if(farm.isAnyWheatCultivated()){
					hasSeed = true;
					break;
				}
			}
			if(hasSeed && cur.isTractor()){
				BaseTool tool = cur.GetTool();
				// A tractor carrying a different tool falls through here and is handled in the
				// switching stage.
				if(tool != null && tool.isSeeder()){
					Global.forceToCrop(seed);
					// Show is called again only when the crop button is already visible, so it
					// picks up the crop just forced by forceToCrop.
					if(BtnChooseCrop.instance != null && BtnChooseCrop.instance.isShowing())
						BtnChooseCrop.instance.Show();
					cur.stopAutoWork();
					cur.setIdle();
					Guide.instance.SendHint(Guide.HINT_SEED_WORK);
					return;
				}
			}
		}
		
		//先检查有没有可以犁地的
		bool hasCanCultivate = false;
		for(int i = 0;i < FarmGroupZx.lsActiveFarm.Count; i++){
			FarmZx farm = FarmGroupZx.lsActiveFarm[i];
			if(farm.isAnyWheatCanCultivate()){
				hasCanCultivate = true;
				break;
			}
		}
		if(hasCanCultivate && cur.isTractor()){
			BaseTool tool = cur.GetTool();
			if(tool != null && tool.isCultivator()){
				cur.stopAutoWork();
				cur.setIdle();
				Guide.instance.SendHint(Guide.HINT_CULTIVATE_WORK);
				return;
			}
		}
		
		// Reached with ripe fields only when the current machine cannot harvest, so the code
		// switches to machine 104 and idles it.
		if(hasYellow){
			Machines.instance.SwitchToMachine(104);
			BaseMachine harvester = Machines.instance.getMachineById(104);
			harvester.stopAutoWork();
			harvester.setIdle();
			Guide.instance.SendHint(Guide.HINT_HARVEST_WORK);
			return;
		}
		//最后切换所有的到Tractor
		if(hasSeed){
			if(cur.isTractor()){
				Global.forceToCrop(seed);
				if(BtnChooseCrop.instance != null && BtnChooseCrop.instance.isShowing())
						BtnChooseCrop.instance.Show();
				Tools.instance.LoadTool(122, cur.machineID, false);
				cur.stopAutoWork();
				cur.setIdle();
				Guide.instance.SendHint(Guide.HINT_SEED_WORK);
				return;
			}else{
				Global.forceToCrop(seed);
				if(BtnChooseCrop.instance != null && BtnChooseCrop.instance.isShowing())
						BtnChooseCrop.instance.Show();
				Machines.instance.SwitchToMachine(102);
				Tools.instance.LoadTool(122, 102,false);
				BaseMachine tractor = Machines.instance.getMachineById(102);
				tractor.stopAutoWork();
				tractor.setIdle();
				Guide.instance.SendHint(Guide.HINT_SEED_WORK);
				return;
			}
		}
		if(hasCanCultivate){//最后检查犁地，要播种要切换的时候不能切换到犁地
			if(cur.isTractor()){
				// The same pattern as seeding, but with tool 128.
				Tools.instance.LoadTool(128, cur.machineID, false);
				cur.stopAutoWork();
				cur.setIdle();
				Guide.instance.SendHint(Guide.HINT_CULTIVATE_WORK);
				return;
			}else{
				Machines.instance.SwitchToMachine(102);
				Tools.instance.LoadTool(128, 102, false);
				BaseMachine tractor = Machines.instance.getMachineById(102);
				tractor.stopAutoWork();
				tractor.setIdle();
				Guide.instance.SendHint(Guide.HINT_CULTIVATE_WORK);
				return;
			}
		}
	}
	/// <summary>
	/// Any exception from the mode check or from processHint is swallowed. A hint that fails
	/// partway leaves any switch or tool load that already ran in place, with no message.
	/// </summary>
	void clickHandle(GameObject go){
		try{
			if(Global.curCameraMode.Peek() == Cons.CameraMode.Machine)//只有在Machine Mode的时候才能自动检测
                processHint();
        }catch (System.Exception){}
		
	}
	
}
