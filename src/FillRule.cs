/// <summary>
/// Four fill rules numbered 0 to 3: even-odd, non-zero, positive, negative.
/// </summary>
public enum FillRule
{
	pftEvenOdd,
	pftNonZero,
	pftPositive,
	pftNegative
}
