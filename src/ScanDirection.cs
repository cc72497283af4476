/// <summary>
/// Two directions: right-to-left (0) and left-to-right (1).
/// </summary>
internal enum ScanDirection
{
	dRightToLeft,
	dLeftToRight
}
