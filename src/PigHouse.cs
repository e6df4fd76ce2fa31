/// <summary>
/// The pig farm (building 106).
/// </summary>
public class PigHouse : BaseRanchHouse {

	public static PigHouse instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 106;
		productId = 207;
	}

	/// <summary>
	/// The day-7 sign-in pig (Global.SignPig) arrives once, free, in the first empty slot.
	/// </summary>
	public override void Init() {
		base.Init();
		for(int i = 0; Global.SignPig == 1 && i < MAX_COUNT; i++) {
			if(getController(i).GetStatus() == RanchController.RanchStatus.Empty) {
				getController(i).SetHungry();
				Global.SignPig = 0;
				WriteJson();
				PrefHandle.save();
			}
		}
	}
}
