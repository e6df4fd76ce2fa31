/// <summary>
/// Guide notifications sent by the order boards.
/// </summary>
public static class GuideEvent
{
	public const int MA_NoteClicked = Guide.GUIDE_NOTIFICATION_MISSION_NOTE_CLICK;
	public const int MTrain_BoxOpended = Guide.GUIDE_NOTIFICATION_TRAIN_BOX_CLICK;
	public const int MTrain_Gained = Guide.GUIDE_NOTIFICATION_TRAIN_BOX_GAIN;
	public const int MTrain_Delivered = Guide.GUIDE_NOTIFICATION_TRAIN_BOX_DELIVER;
}
