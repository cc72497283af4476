/// <summary>
/// Five format style choices, Simple through PostChar, numbered 0 to 4.
/// </summary>
public enum FormatStyle
{
	Simple,
	PostMinus,
	LimitedPostString,
	UnLimitedPostString,
	PostChar
}
