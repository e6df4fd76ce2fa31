/// <summary>
/// The dairy (building 102).
/// </summary>
public class MilkHouse : BaseProduceHouse {

	public static MilkHouse instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 102;
	}
}
