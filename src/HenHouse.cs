/// <summary>
/// The chicken coop (building 105).
/// </summary>
public class HenHouse : BaseRanchHouse {

	public static HenHouse instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 105;
		productId = 206;
	}
}
