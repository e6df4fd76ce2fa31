/// <summary>
/// The cow model of the ranch screen.
/// </summary>
public class UICow : UIRanch {

	public static UICow instance;

	protected override void Awake() {
		base.Awake();
		instance = this;
	}
}
