/// <summary>
/// Three join styles numbered 0 to 2: square, round, miter.
/// </summary>
public enum JoinType
{
	jtSquare,
	jtRound,
	jtMiter
}
