/// <summary>
/// The windmill (building 109).
/// </summary>
public class WindMill : BaseProduceHouse {

	public static WindMill instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 109;
	}
}
