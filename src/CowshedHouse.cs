/// <summary>
/// The cattle ranch (building 104).
/// </summary>
public class CowshedHouse : BaseRanchHouse {

	public static CowshedHouse instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 104;
		productId = 205;
	}
}
