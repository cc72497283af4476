/// <summary>
/// Room entry modes valued 0 to 4, with None as the zero default.
/// </summary>
public enum RoomEntryMode
{
	None = 0,
	RoomRandom = 1,
	RoomVisitor = 2,
	RoomUpgrade = 3,
	RoomMoney = 4
}
