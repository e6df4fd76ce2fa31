/// <summary>
/// The pig model of the ranch screen.
/// </summary>
public class UIPig : UIRanch {

	public static UIPig instance;

	protected override void Awake() {
		base.Awake();
		instance = this;
	}
}
