/// <summary>
/// Guide steps at which the order board buttons answer.
/// </summary>
public static class BtnClick
{
	public const int MISSION_TRUCK_CLICK = Guide.GUIDE_STEP_53_MISSION_CHOOSE;
	public const int MISSION_TRAIN_BOX = Guide.GUIDE_STEP_407_TRAIN_BOX1;
	public const int MISSION_TRAIN_GAIN = Guide.GUIDE_STEP_408_TRAIN_BOX1_GAIN;
	public const int MISSION_TRAIN_DELIVER = Guide.GUIDE_STEP_410_TRAIN_DELIVER;
}
