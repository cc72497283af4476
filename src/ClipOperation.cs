/// <summary>
/// Four boolean operation kinds, intersection, union, difference and xor, numbered 0 to 3.
/// </summary>
public enum ClipOperation
{
	ctIntersection,
	ctUnion,
	ctDifference,
	ctXor
}
