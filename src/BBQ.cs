/// <summary>
/// The grill (building 110).
/// </summary>
public class BBQ : BaseProduceHouse {

	public static BBQ instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 110;
	}
}
