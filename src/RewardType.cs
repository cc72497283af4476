/// <summary>
/// Four reward kinds with explicit values 0 to 3, with Coin as the default 0.
/// </summary>
public enum RewardType
{
	Coin = 0,
	Skin = 1,
	Gun = 2,
	Diamond = 3
}
