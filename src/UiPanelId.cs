/// <summary>
/// Panel ids with None at -1 and the rest counting up from MainUI = 1 to RoomTimesWatchVideo = 8.
/// </summary>
public enum UiPanelId
{
	None = -1,
	MainUI = 1,
	Shop,
	GameOver,
	GameOverSaleBundle,
	Room,
	Skin,
	LaunchSaleBundle,
	RoomTimesWatchVideo
}
