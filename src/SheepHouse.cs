/// <summary>
/// The sheep farm (building 107).
/// </summary>
public class SheepHouse : BaseRanchHouse {

	public static SheepHouse instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 107;
		productId = 208;
	}
}
