/// <summary>
/// Game-wide enums and constants.
/// </summary>
public class Cons
{
	public enum SceneType
	{
		LOAD,
		MAIN,
		GAME
	}

	public enum CameraMode
	{
		Machine,
		House,
		Dialog,
		WareHouse,
		Train,
		Ship
	}

	/// <summary>
	/// Coin is another name for MONEY1, and both equal 0, so a switch cannot list both as cases.
	/// </summary>
	public enum PayType
	{
		MONEY1,
		MONEY2,
		Coin = MONEY1
	}

	/// <summary>
	/// EMPTY shares the value 4 with Undefined, while the four crops take 0 to 3.
	/// </summary>
	public enum ProType
	{
		Wheat,
		Corn,
		Pea,
		Potato,
		Undefined,
		EMPTY = Undefined
	}

	/// <summary>
	/// HouseFunc counts only Producing items when it gathers production reminders.
	/// </summary>
	public enum ProduceState
	{
		Waiting,
		Producing,
		Finished
	}

	/// <summary>
	/// TRAIN is an alias of Train (0), so Ship is the only other value.
	/// </summary>
	public enum MissionBigType
	{
		Train,
		Ship,
		TRAIN = Train
	}

	public enum RanchType
	{
		Cow,
		Hen,
		Pig,
		Sheep
	}

	// Tool ids, as BaseTool.getToopType() returns them (ToolSeeder1-3, ToolSpreader1-3, ToolCultivator1-2).
	public enum PartType
	{
		/// <summary>
		/// The values are the tool ids themselves, so casting an int id gives the part, and casting
		/// the part back gives the id.
		/// </summary>
		Seeder_Corn = 122,
		Seeder_Pea = 123,
		Seeder_Potato = 124,
		Sprayer_Rice = 125,
		Sprayer_Pea = 126,
		Sprayer_Wheat = 127,
		Plough_Middle_Harrow = 128,
		Plough_Rotate = 129
	}

	public enum Animal_Animation
	{
		hungry,
		full,
		eat1,
		eat2
	}

	// Guide notifications, as DialogGuide.SendNotification takes them.
	public static class GuideType
	{
		/// <summary>
		/// Each constant equals the Guide id, so either name sends the same notification.
		/// </summary>
		public const int ClickFastFinishTurn = Guide.GUIDE_NOTIFICATION_DIALOG_PRODUCE_ACC;
		public const int DelelteOpenDialog = Guide.GUIDE_SUPPLY_NOTIFICATION_DIALOG_CLOSE;
		public const int GetShopItemFinished = Guide.GUIDE_NOTIFICATION_CREAM_FINISH;
	}

	public static class ShowGuideType
	{
		public const int UpgradeDone = Guide.GUIDE_SUPPLY_NOTIFICATION_MISSION_UPGRADE;
	}

	// DialogPay packs: Money1 packs are goods 0-5, Money2 packs 6-11.
	public static int[] MONEY1_SELL_QUANTITY = { 1000, 3000, 6500, 14000, 38000, 80000 };
	/// <summary>
	/// Prices are display strings, paired by index with MONEY1_SELL_QUANTITY: pack 2 shows "$5.99"
	/// for 6500 Money1.
	/// </summary>
	public static string[] MONEY1_PRICE = { "$0.99", "$2.99", "$5.99", "$11.99", "$29.99", "$59.99" };
	public static int[] MONEY2_SELL_QUANTITY = { 10, 32, 68, 145, 390, 820 };
	/// <summary>
	/// Uses the same price steps as the Money1 packs; index 3 gives 145 Money2 for "$11.99".
	/// </summary>
	public static string[] MONEY2_PRICE = { "$0.99", "$2.99", "$5.99", "$11.99", "$29.99", "$59.99" };
}
