/// <summary>
/// Five release channels with explicit values 0 to 4; International is the default 0.
/// </summary>
public enum ReleaseChannel
{
	International = 0,
	AppstoreCN = 1,
	ChineseAndroid = 2,
	ChineseAudit = 3,
	Development = 4
}
