/*
 * Shows one pasture slot: a lock when empty, otherwise the animal sprite, a progress bar and an
 * accelerate button. Update polls the bound RanchController every frame, and redraws whenever the
 * controller's status differs from the one last shown. While the animal is eating, it plays
 * two-frame animation and scales the bar width by the controller's eat rate. The accelerate button
 * asks for money2 to end eating at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class RanchItem : MonoBehaviour {

	/// <summary>
	/// Each array holds four sprite names, read by Cons.Animal_Animation index in SetStatus and
	/// createAnimation, so its entries must line up with those indexes.
	/// </summary>
	private string[] animation_cow = new string[]{"UI_passture_hungry", "UI_passture_full", "UI_passture_eat1", "UI_passture_eat2"};
	private string[] animation_hen = new string[]{"UI_hen_hungry", "UI_hen_full", "UI_hen_eat1", "UI_hen_eat2"};
	private string[] animation_pig = new string[]{"UI_passture_hungry_pig", "UI_passture_full_pig", "UI_passture_eat1_pig", "UI_passture_eat2_pig"};
	private string[] animation_sheep = new string[]{"UI_passture_hungry_sheep", "UI_passture_full_sheep", "UI_passture_eat1_sheep", "UI_passture_eat2_sheep"};

	/// <summary>
	/// The status last drawn, compared with the controller each frame by CheckStatus.
	/// </summary>
	private RanchController.RanchStatus status;

	private Transform trAccelerate, trProgress, trProgressBg, trAnimal, trBg, trLock;
	private UISprite spriteBg;
	private int oriProWidth;
	private UISprite spriteProFront, spriteAnimal;

	private MyAnimation animation;

	private RanchController controller;
	private MissionRanch curRanch;
	private string[] curAnimation;

	private int cost;

	void Awake(){

		trAccelerate = transform.Find("SpriteAccelerate");
		trProgress = transform.Find("SpriteJindu");
		trProgressBg = transform.Find("SpriteJinduBg");
		trAnimal = transform.Find("SpriteAnimal");
		trBg = transform.Find("SpriteBg");
		trLock = transform.Find("SpriteLock");

		UIEventListener.Get(trAccelerate.gameObject, Guide.GUIDE_STEP_112_CATTLE_RANCH_ACCELERATE).onClick = accelerateClick;

		spriteBg = trBg.GetComponent<UISprite>();
		spriteAnimal = trAnimal.GetComponent<UISprite>();
		spriteProFront = trProgress.GetComponent<UISprite>();
		// The full bar width is captured once; setEatRate scales from this value, not from the
		// current width.
		oriProWidth = spriteProFront.width;

		// Starts as Empty before any controller is bound; this branch does not touch curAnimation,
		// which is still null here.
		SetStatus(RanchController.RanchStatus.Empty);
	}

	void Start(){
		setEatRate();
	}

	void Update(){
		CheckStatus();
		setEatRate();

		updateAnimation();
	}

	public void Init(MissionRanch curRanch, RanchController controller){
		this.curRanch = curRanch;
		switch(curRanch.GetCurType()){
		case Cons.RanchType.Cow:
			curAnimation = animation_cow;
			break;
		case Cons.RanchType.Hen:
			curAnimation = animation_hen;
			break;
		case Cons.RanchType.Pig:
			curAnimation = animation_pig;
			break;	
		case Cons.RanchType.Sheep:
			curAnimation = animation_sheep;
			break;
		}
		this.controller = controller;
		setNormal();
		// The animation must exist before SetStatus, because the Eating branch calls
		// animation.reset().
		createAnimation();
		SetStatus(controller.GetStatus());
	}

	private void updateAnimation(){
		if(status == RanchController.RanchStatus.Eating && animation != null){
			animation.update(Time.deltaTime);
		}
	}

	private void SetStatus(RanchController.RanchStatus status){
		this.status = status;
		if(status == RanchController.RanchStatus.Empty){
			trLock.gameObject.active = true;
			trAnimal.gameObject.active = false;
			// Turning off the collider makes an empty slot unclickable, so MissionRanch's item
			// click handler never selects it.
			collider.enabled = false;
			Mh.setInvisible(trAccelerate);
			Mh.setInvisible(trProgress);
			Mh.setInvisible(trProgressBg);
		}else{
			trLock.gameObject.active = false;
			trAnimal.gameObject.active = true;

			if(status == RanchController.RanchStatus.Hungry){
				spriteAnimal.spriteName = curAnimation[(int)Cons.Animal_Animation.hungry];
			}else if(status == RanchController.RanchStatus.Full){
				spriteAnimal.spriteName = curAnimation[(int)Cons.Animal_Animation.full];
			}else if(status == RanchController.RanchStatus.Eating){
				//README 初始化食物的时候需要重置动画
				animation.reset();
			}
			spriteAnimal.MakePixelPerfect();
			collider.enabled = true;
			Mh.setVisible(trAccelerate);
			Mh.setVisible(trProgress);
			Mh.setVisible(trProgressBg);
		}
	}

	//README 查看controller的状态是否改变，如果改变则刷新显示
	private void CheckStatus(){
		// Redraws only on a change, so the Eating branch resets the animation once, when eating
		// starts, not every frame.
		if(controller != null && status != controller.GetStatus()){
			SetStatus(controller.GetStatus());
		}
	}

	public RanchController.RanchStatus GetStatus(){
		if(controller != null){
			return controller.GetStatus();
		}
		// A slot with no bound controller reports Empty, which is what BuyAnimal and ShowMission
		// test for.
		return RanchController.RanchStatus.Empty;
	}

	private void createAnimation(){
		// Only the two eat frames go into the animation; hungry and full are still sprites set in
		// SetStatus.
		string[] strAnimation = new string[]{curAnimation[(int)Cons.Animal_Animation.eat1], curAnimation[(int)Cons.Animal_Animation.eat2]};
		List<string> lsAni = new List<string>(strAnimation);
		animation = new MyAnimation(spriteAnimal, lsAni, 0.35f);
	}

	public void setSelect(){
		spriteBg.spriteName = "UI_mostly1_connect_dark";
	}
	public void setNormal(){
		spriteBg.spriteName = "UI_mostly1";
	}

	public RanchController getController(){
		return controller;
	}

	private void setEatRate(){
		float rate = 0f;
		if(controller != null){
			rate = controller.getEatRate();
		}
		// The width is truncated to an int. For example, a full width of 200 and a rate of 0.37
		// give 74; with no controller the bar is 0 wide.
		spriteProFront.width = (int)(oriProWidth * rate);
	}

	private void accelerateClick(GameObject go){
		if(controller != null && controller.GetStatus() == RanchController.RanchStatus.Eating){
			//弹出确认对话框
			ItemBasicInfo itemInfo = Info.getItemBasicInfoById(curRanch.GetProductID());
			// For example, a remaining time of 1800 and an acceleratePrice of 10 give 1800*10/3600
			// = 5. Anything that works out below 1 is raised to a cost of 1.
			cost = (int)(controller.GetEatLeftTime() * itemInfo.acceleratePrice / 3600L);
			if(cost < 1){
				cost = 1;
			}
			MainContainer.instance.OpenDialog("DialogComfirm");
			// The cost is kept in a field because the confirm callback Accelerate takes no
			// arguments and reads it from there.
			DialogComfirm.instance.OpenDialog(DialogComfirm.COMFIRM_TYPE.PAYMONEY2, Accelerate, "Finish the digestion right now?", cost);

			//guide
			Guide.instance.SendGuideNotification(Guide.GUIDE_NOTIFICATION_CATTLE_RANCH_DIALOG_ACCELERATE);

		}else{
			//guide
			Guide.instance.SendGuideNotification(Guide.GUIDE_SUPPLY_NOTIFICATION_CATTLE_RANCH_DIALOG_ACCELERATE_FAIL);
		}
	}

	private void Accelerate(){
		// The balance is checked when the player confirms, not when the button was clicked.
		if(Global.money2 < cost){
			DialogInfo.instance.openDialog("Not enough gold.");
			Global.NotEnoughMoney(Cons.PayType.MONEY2);
		}else{
			Global.AddMoney2(-cost);
			// The controller is marked full and the house saved; the slot's sprite catches up on
			// the next CheckStatus.
			controller.setFull();
			curRanch.GetCurHouse().WriteJson();
		}
	}
}
