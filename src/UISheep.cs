/// <summary>
/// The sheep model of the ranch screen.
/// </summary>
public class UISheep : UIRanch {

	public static UISheep instance;

	protected override void Awake() {
		base.Awake();
		instance = this;
	}
}
