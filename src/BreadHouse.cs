/// <summary>
/// The bakery (building 103).
/// </summary>
public class BreadHouse : BaseProduceHouse {

	public static BreadHouse instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 103;
	}
}
