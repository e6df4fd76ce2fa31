/// <summary>
/// The hen model of the ranch screen.
/// </summary>
public class UIHen : UIRanch {

	public static UIHen instance;

	protected override void Awake() {
		base.Awake();
		instance = this;
	}
}
