/// <summary>
/// The feed mill (building 108).
/// </summary>
public class FeedMill : BaseProduceHouse {

	public static FeedMill instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 108;
	}
}
