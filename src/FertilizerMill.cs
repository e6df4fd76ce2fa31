/// <summary>
/// The fertilizer mill (building 111).
/// </summary>
public class FertilizerMill : BaseProduceHouse {

	public static FertilizerMill instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 111;
	}
}
