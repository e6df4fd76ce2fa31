/// <summary>
/// The storage building (building 117).
/// </summary>
public class Storage1 : BaseHouse {

	public static Storage1 instance;

	protected override void myawake() {
		base.myawake();
		instance = this;
		houseId = 117;
	}
}
