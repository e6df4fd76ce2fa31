/// <summary>
/// The textile mill (building 112).
/// </summary>
public class Textile : BaseProduceHouse {

	public static Textile instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 112;
	}
}
